/*
 * Builds a code-generation template for one NHibernate action on an entity, emitting C# text that
 * can wrap the action in try/catch/finally with transaction begin, commit, rollback and
 * session-close calls. Flags are set first, because the CodeBlock getter runs Generate on its
 * first read and later flag changes are ignored unless Generate runs again or CodeBlock is set
 * back to null. Callers add their own code into named sections through the At* accessors, and each
 * accessor reads CodeBlock, so it triggers generation. The BO declaration goes into the Start
 * section and the BO return goes into the End section.
 */
using System;
using EldaLio.Framework.Templates ;
using EldaLio.Templates.Utils;

namespace EldaLio.Templates.BOLayer
{
    internal class NHibernateAction
       
    {
        CodeBlock _codeBlock;
        string _actionName = string.Empty;
        string _entityName = string.Empty;
        bool _BODeclare;
        bool _BOReturn;
        bool _BOReturnExceptionIfNull;
        bool _catchExceptions = true;
        bool _useTransaction = true;
        bool _closeSession = true;
        bool _newSession;
        public bool NewSession 
        {
            get { return _newSession; }
            set { _newSession = value; }
        }

        /// <summary>
        /// Both names are required because they are written into the generated description, the
        /// name and the "_bo" declaration; a null or empty value throws ArgumentNullException.
        /// </summary>
        public NHibernateAction (string pEntityName , string pActionName)
        {
            if (string.IsNullOrEmpty(pEntityName)) { throw new ArgumentNullException("pEntityName"); }
            if (string.IsNullOrEmpty(pActionName)) { throw new ArgumentNullException("pActionName"); }
            _actionName = pActionName;
            _entityName = pEntityName;
        }
        public bool BODeclare
        {
            get { return _BODeclare; }
            set { _BODeclare = value; }
        }
        /// <summary>
        /// Setting this, even to false, also turns BODeclare on, because the emitted "return _bo;"
        /// needs the local that GenBODeclare declares.
        /// </summary>
        public bool BOReturn
        {
            get { return _BOReturn; }
            set 
            {
                if (!_BODeclare)
                {
                    _BODeclare = true;
                }
                _BOReturn = value; 
            }
        }
        /// <summary>
        /// Order matters: BOReturn must already be true, or any assignment, including false,
        /// throws.
        /// </summary>
        public bool BOReturnExceptionIfNull
        {
            get { return _BOReturnExceptionIfNull; }
            set 
            {
                if (!_BOReturn)
                {
                    throw new Exception("You can only use the BOReturnExceptionIfNull Property if you have already configured the BOReturn = true");
                }
                _BOReturnExceptionIfNull = value; 
            }
        }

        /// <summary>
        /// Generation is lazy, so the first read fixes the output according to the flag values at
        /// that moment.
        /// </summary>
        public CodeBlock CodeBlock
        {
            get
            {
                if (_codeBlock == null)
                {
                    Generate();
                }
                return _codeBlock;
            }
            set
            {
                _codeBlock = value;
            }
        }
        public bool CatchExceptions
        {
            get { return _catchExceptions; }
            set { _catchExceptions = value; }
        }
        public bool UseTransaction
        {
            get { return _useTransaction; }
            set { _useTransaction = value; }
        }
        public bool CloseSession
        {
            get { return _closeSession; }
            set { _closeSession = value; }
        }
        public CodeBlock AtAction
        {
            get { return CodeBlock["Action"]; }
        }
        /// <summary>
        /// Both InsideTry accessors throw when CatchExceptions is false, because Generate creates
        /// these sections only inside the try branch.
        /// </summary>
        public CodeBlock AtInsideTryEnd
        {
            get
            {
                if (!CatchExceptions)
                {
                    throw new Exception("You can not use InsideTry CodeBlock if the action has been configured not to support Exception Handling.");
                }
                return CodeBlock["InsideTryEnd"];
            }
        }
        public CodeBlock AtInsideTry
        {
            get
            {
                if (!CatchExceptions)
                {
                    throw new Exception("You can not use InsideTry CodeBlock if the action has been configured not to support Exception Handling.");
                }
                return CodeBlock["InsideTry"];
            }
        }

        public CodeBlock AtStart
        {
            get { return CodeBlock["Start"]; }
        }
        public CodeBlock AtEnd
        {
            get { return CodeBlock["End"]; }
        }
        /// <summary>
        /// With the defaults, the output order is: Start, try {, InsideTry,
        /// BeginTransaction(false);, Action, Commit(false);, InsideTryEnd, }, CatchCustom, catch {
        /// RollBack(); throw; }, finally { Finally, CloseSession(false); }, End. With
        /// CatchExceptions false, only Start, Action and End are emitted, so UseTransaction and
        /// CloseSession have no effect.
        /// </summary>
        public void Generate()
        {
            _codeBlock = new Framework.Templates.CodeBlock("NHibernate Action", "NHibernate Action CodeBlock");
            _codeBlock.Description = string.Format("Action {0} for the Object {1}", _actionName, _entityName);
            _codeBlock.Name = string.Format("NHibernate Basic {0} Action", _actionName);
            _codeBlock.AddUser("Start", "Start of NHibernate Action");
            // This call must come after _codeBlock is assigned and Start is added. AtStart goes
            // through the CodeBlock getter, which would otherwise call Generate again or fail to
            // find the section.
            GenBODeclare();
            if(CatchExceptions)
            {
                _codeBlock .Add("try ");
                 _codeBlock.OpenBracket();
                 _codeBlock.AddUser("InsideTry", "Inside Try - Start of Action");
                if (UseTransaction)
                {
                    _codeBlock.Add("BeginTransaction(false);");
                }
            }
            _codeBlock.AddUser ("Action" , "Before Specific " + _codeBlock.Description);
            // The commit is emitted only inside the try, after the Action section, so a failure in
            // the action code reaches the catch and its rollback.
            if (UseTransaction && CatchExceptions)
            {
                _codeBlock.Add("Commit(false);");
            }
            if (CatchExceptions)
            {
                _codeBlock.AddUser("InsideTryEnd", "End of Action " + _codeBlock.Description);
                _codeBlock.CloseBracket();
                _codeBlock.AddUser("CatchCustom", "For Custom Catch code");
                _codeBlock.Add("catch ( Exception ex ) ");
                 _codeBlock.OpenBracket();
                if (UseTransaction)
                {
                    _codeBlock.Add("RollBack();");
                }
                _codeBlock.Add("string _msg = ex.Message; ");
                // A bare rethrow passes the original exception to the caller after the rollback,
                // and the finally section still closes the session.
                _codeBlock.Add("throw; ");
                _codeBlock.CloseBracket();
                _codeBlock.Add("finally");
                 _codeBlock.OpenBracket();
                _codeBlock.AddUser ("Finally" , "Inside Finally Section");
                if (CloseSession)
                {
                    _codeBlock.Add("CloseSession(false);");
                }
                _codeBlock.CloseBracket();
            }
            _codeBlock.AddItem("End", "At the End for the " + _codeBlock.Description );
            // GenBOReturn runs last because it adds into the End section created just above.
            GenBOReturn();
        }
        void GenBODeclare()
        {
            if (!BODeclare) { return; }
            CodeBlock blk = AtStart.AddItem(100, "CreateBO", "Creating BO Object");
            blk.Add ("{0} _bo = null ;" , _entityName);
        }
        
        void GenBOReturn()
        {
            if (!BOReturn) { return; }
            CodeBlock blk = AtEnd.AddItem(8000, "ReturnBO" , "Validate and Return the BO just Fetched");
            if (BOReturnExceptionIfNull)
            {
                // When enabled, the generated code throws before the "Before Returning" slot if
                // _bo is still null, so callers never receive a null BO.
                blk.Add("if ( _bo == null ) { throw new Exception({0}); }" , EldaLio.Framework.Utils.Quote("Error: The Bussiness Object retrieval had failed (without any specific reason/explanation detected)"));
            }
            blk.AddUser("Before Returning", "Just Before Returning");
            blk.Add("return _bo;");
        }
    }
}
