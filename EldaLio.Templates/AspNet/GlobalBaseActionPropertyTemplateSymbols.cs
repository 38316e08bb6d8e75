/*
 * Holds global UI settings for action properties: the control type of action columns, their
 * default place in a browse, whether the action text is used as the column title, and the message
 * shown when no row is selected. Every property is stored as a string in _symbols. The getters
 * return a default when the stored text is empty and parse it otherwise. The setters write the
 * text form and raise PropertyChanged only when that text changes. SetValueRequired marks three
 * symbols as required and the message as optional.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;

namespace EldaLio.Templates.AspNet
{
    [SymbolDataObject]
    [Group("UI",ID = "d726c99f-689a-4122-89e4-84856e90c8d1")]
    public class GlobalBaseActionPropertyTemplateSymbols : GlobalPropertyTemplateSymbols
    {

        public enum ActionColumnTypeEnum
        {
            Hyperlink,
            Image,
            Button,
        }


        public enum LocationUI_BrowseEnum
        {
            InLine,
            Above,
            Below,
        }


        public override System.Collections.IList GetDataSource(PropertyInfo pProperty)
        {
            if (pProperty == null)
                throw new ArgumentNullException("pProperty");

            // Only a non-null property gets this far, and for each one the call throws, so no
            // symbol here offers a list of values.
            throw new NotSupportedException();
        }

        public override void SetGlobalSymbol(ISymbolObject pGlobalSymbolObject)
        {
            base.SetGlobalSymbol(pGlobalSymbolObject);
        }


        public override ValidationResult Validate()
        {
            ValidationResult results = base.Validate();

            return results;
        }

        /// <summary>
        /// Runs the base rules first, then marks the three choice symbols as required. The message
        /// is not required because its getter supplies a default text.
        /// </summary>
        public override void SetValueRequired()
        {
            base.SetValueRequired();
            GetSymbol("UseActionTextAsTitleForBrowse").ValueRequired = true;
            GetSymbol("ActionColumnType").ValueRequired = true;
            GetSymbol("LocationUI_Browse").ValueRequired = true;
            GetSymbol("MsgNotSelected").ValueRequired = false;
        }

        #region Constructors
        public GlobalBaseActionPropertyTemplateSymbols()
            : base()
        {
        }

        /// <summary>
        /// The base constructor runs before the null check. After it, the collection is also stored
        /// in _symbols, which every property reads.
        /// </summary>
        public GlobalBaseActionPropertyTemplateSymbols(SymbolCollection pCollection)
            : base(pCollection)
        {
            if (pCollection == null) throw new ArgumentNullException("pCollection");
            _symbols = pCollection;
        }
        #endregion


        #region Custom Template Symbols
        [BooleanSymbol("UseActionTextAsTitleForBrowse", "d726c99f-689a-4122-89e4-84856e90c8d1",
            Help = "The text of the action will be put in the browser header of the action column when you enable this option.",
            Label = "Should the Action Text be used in the Browse Header?", IsRequired = true)]
        public bool UseActionTextAsTitleForBrowse
        {
            get
            {
                // Null or empty text reads as false. Any other text goes to bool.Parse, which
                // accepts only "True" or "False" (in any case) and throws otherwise.
                if (String.IsNullOrEmpty(_symbols["UseActionTextAsTitleForBrowse"].Value))
                    return false;

                return bool.Parse(_symbols["UseActionTextAsTitleForBrowse"].Value);
            }
            set
            {
                // The compare uses bool.ToString(), which gives "True" or "False". A stored "true"
                // therefore differs from true.ToString(), so it is rewritten as "True" and the
                // event is raised.
                if (_symbols["UseActionTextAsTitleForBrowse"].Value != value.ToString())
                {
                    _symbols["UseActionTextAsTitleForBrowse"].Value = value.ToString();
                    OnPropertyChanged("UseActionTextAsTitleForBrowse");
                }
            }
        }


        [EnumSymbol("ActionColumnType", "d726c99f-689a-4122-89e4-84856e90c8d1", typeof(ActionColumnTypeEnum),
            Help = "This option allows you to configure the type of link for actions (insert,update,delete,view and select). It gives 3 options (a) Hyperlink (b) Image (c) Button . ",
            Label = "UI Control Type", IsRequired = true)]
        public ActionColumnTypeEnum ActionColumnType
        {
            get
            {
                // Empty text defaults to Image. Enum.Parse here is case-sensitive and throws for a
                // name that is not in the enum.
                if (String.IsNullOrEmpty(_symbols["ActionColumnType"].Value))
                    return ActionColumnTypeEnum.Image;

                ActionColumnTypeEnum result =
                (ActionColumnTypeEnum)Enum.Parse(typeof(ActionColumnTypeEnum), _symbols["ActionColumnType"].Value);
                return result;
            }
            set
            {
                // The enum name is stored, so Button is saved as "Button" and read back by the
                // Enum.Parse in the getter.
                string name = Enum.GetName(typeof(ActionColumnTypeEnum), value);

                if (_symbols["ActionColumnType"].Value != name)
                {
                    _symbols["ActionColumnType"].Value = name;
                    OnPropertyChanged("ActionColumnType");
                }
            }
        }


        [EnumSymbol("LocationUI_Browse", "d726c99f-689a-4122-89e4-84856e90c8d1", typeof(LocationUI_BrowseEnum),
            Help = "What should be the default location when this Template is located inside a Browse Template?",
            Label = "UI Location", IsRequired = true)]
        public LocationUI_BrowseEnum LocationUI_Browse
        {
            get
            {
                // Empty text defaults to InLine, placing the action in the row itself.
                if (String.IsNullOrEmpty(_symbols["LocationUI_Browse"].Value))
                    return LocationUI_BrowseEnum.InLine;

                LocationUI_BrowseEnum result =
                (LocationUI_BrowseEnum)Enum.Parse(typeof(LocationUI_BrowseEnum), _symbols["LocationUI_Browse"].Value);
                return result;
            }
            set
            {
                string name = Enum.GetName(typeof(LocationUI_BrowseEnum), value);

                if (_symbols["LocationUI_Browse"].Value != name)
                {
                    _symbols["LocationUI_Browse"].Value = name;
                    OnPropertyChanged("LocationUI_Browse");
                }
            }
        }

        [StringSymbol("MsgNotSelected",
            "d726c99f-689a-4122-89e4-84856e90c8d1", HasDefaultValue = true,
            Help = "Configure the message to display if the required row was not selected when trying to execute an action. Example: pressing CHANGE when no row was selected.",
            Label = "Error Msg [Not Selected]")]
        public string MsgNotSelected
        {
            get
            {
                // Only null gives the default message. An empty string is returned as it is,
                // unlike the other getters here, which treat empty as unset.
                if (_symbols["MsgNotSelected"].Value == null)
                    return "Please select the object/row before executing this action.";

                return _symbols["MsgNotSelected"].Value;
            }
            set
            {
                if (value != null && value.Length > Int32.MaxValue)
                    throw new ArgumentException("The value is greater than the maximum allowed size = " + Int32.MaxValue.ToString());

                // The event is raised only when the value really changes, including changes to or
                // from null.
                if (_symbols["MsgNotSelected"].Value != value)
                {
                    _symbols["MsgNotSelected"].Value = value;
                    OnPropertyChanged("MsgNotSelected");
                }
            }
        }

        #endregion
    }
}
