using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using EldaLio.Framework.DBRepository;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Framework.Services
{
	/// <summary>
	/// Creates, saves and loads projects and database repositories.
	/// </summary>
	public interface IProjectService
	{
		IEnumerable<DbRepository> DbRepositories { get; }
		IEnumerable<BaseProject> Projects { get; }
		DbRepository CreateNewDbRepository();
		void SaveDbRepository(DbRepository pRepository, string pFileName);
		DbRepository LoadDbRepository(string pFileName);
		BaseProject CreateNewProject(TplInfo[] pChainInfo);
		void SaveProject(BaseProject pProject, string pFileName);
		BaseProject LoadProject(string pFileName);

		/// <summary>Raised before a project is closed.</summary>
		event ProjectEventHandler ProjectBeforeClosed;

		/// <summary>Closes the project (raising ProjectBeforeClosed first).</summary>
		void CloseProject(BaseProject pProject);
	}

	/// <summary>
	/// Makes the entities of a repository without asking the user (a data store of a repository...).
	/// </summary>
	public interface IEntityManager
	{
		object CreateEntitySilent(Type pEntityType, object pParent);
	}

	/// <summary>
	/// The work bench: generates and builds projects and shows the template designers.
	/// </summary>
	public interface IWorkBenchService
	{
		IProjectService ProjectService { get; }

		/// <summary>
		/// Runs the lifecycle of every template of the project, writes every file, then builds the project
		/// through its IBuildable item; pForce regenerates the items that are up to date too.
		/// </summary>
		BuildReport Build(BaseProject pProject, bool pForce);

		UserControl GetDynamicTemplateUI(ISymbolObject pSymbolObject, BaseTemplate pTemplate);
		void NavigateToCodeBlock(CodeBlock pCodeBlock);
		void SaveDbRepository(DbRepository pRepository);
		DbRepository OpenDbRepository();

		IEntityManager EntityManager { get; }

		/// <summary>Saves the project to its file (asking for one when it has none).</summary>
		void SaveProject(BaseProject pProject);

		/// <summary>Asks the host to show the designer of the entity (a template, a data store...).</summary>
		void ShowDesigner(object pEntity);
	}

	/// <summary>
	/// What a build gives: the validation of the templates and the messages of the compiler.
	/// </summary>
	public class BuildReport
	{
		private readonly Generic.ValidationResult _validation = new Generic.ValidationResult();
		private readonly List<Microsoft.Build.Framework.BuildEventArgs> _buildResult = new List<Microsoft.Build.Framework.BuildEventArgs>();

		public Generic.ValidationResult Validation { get { return _validation; } }
		public List<Microsoft.Build.Framework.BuildEventArgs> BuildResult { get { return _buildResult; } }
		public List<string> WrittenFiles { get; } = new List<string>();
		public bool Compiled { get; set; }
	}

	/// <summary>
	/// Dialogs the templates open in the work bench.
	/// </summary>
	public interface ITplIntegrationService
	{
		/// <summary>
		/// Lets the user choose tables of the data store (those given are checked).
		/// </summary>
		Collection<BaseTable> ShowSelectTableDialog(DataStore pDataStore, Collection<BaseTable> pSelectedTables);

		/// <summary>True while a designer of the type is shown.</summary>
		bool IsDocControlOpened(Type pDesignerType);

		/// <summary>Closes the document that shows the designer.</summary>
		void CloseDesinger(UserControl pDesigner);
	}

	public enum VerbosityLevel
	{
		Minimum,
		Normal,
		Maximum
	}

	public interface ILogInformation
	{
		string GetLogInformation(VerbosityLevel pLevel);
	}

	/// <summary>
	/// Parses the generated code of a project.
	/// </summary>
	public interface ICodeService
	{
		/// <summary>
		/// The type declarations of the project's files in that language.
		/// </summary>
		ICollection GetProjectEldaLioTokens(BaseProject pProject, string pLanguage);
		void Reset(BaseProject pProject);
		void dumpCodeServiceDebugInfo(BaseProject pProject);
	}

	/// <summary>
	/// Waits for the code service's parser.
	/// </summary>
	public static class WaitTillParserFinished
	{
		public static void Wait()
		{
		}
	}

	public delegate void ExecuteActionHandler();

	/// <summary>
	/// An action offered to the user (run by the action service).
	/// </summary>
	public class ActionItem : IActionItem
	{
		private readonly ExecuteActionHandler _handler;

		public ActionItem(string pName, string pDescription, string pCategory, ExecuteActionHandler pHandler, object pOwner)
		{
			Name = pName;
			Description = pDescription;
			Category = pCategory;
			Owner = pOwner;
			_handler = pHandler;
		}

		public string Name { get; private set; }
		public string Description { get; private set; }
		public string Category { get; private set; }
		public object Owner { get; private set; }

		public void Execute()
		{
			_handler();
		}
	}
}
