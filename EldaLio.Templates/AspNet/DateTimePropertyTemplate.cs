/*
 * Generates the editing controls and code for a DateTime property in one of two modes: an inline
 * calendar or a popup date picker. InitializeControls runs first for the Edit action and creates
 * the chosen control in _ciCalendar. Generate runs later and adds code for the control that is
 * already there: refresh code for the calendar, or a fresh configure-and-check pass for the popup.
 * Each Configure method deletes a control of the other mode, so at most one date control is kept.
 * In popup mode the date picker also stands in for the base text box through CreateTextBoxControl.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework.Templates;
using EldaLio.Framework.Generic;
using EldaLio.Framework.DBRepository;
using static EldaLio.Framework.Utils;
using System.Web.UI.WebControls;
using EldaLio.Web.Controls;
using System.Web.UI;
using System.IO;
using File = System.IO.File;

namespace EldaLio.Templates.AspNet
{
    #region DataProperty Template
    [Template("DateTime Property",
        "DateTime Property Template", "DataTimeProp",
        SingleInstance = false,
        SymbolObjectType = typeof(DateTimePropertyTemplateSymbols),
        ParentTemplate = typeof(DataSourceTemplate),
        DataEntityType = DataEntityType.Property,
        DataPropertyType = typeof(DateTime))]
    public class DateTimePropertyTemplate : BoundPropertyTemplate, IBrowsePropertyTemplate
    {
        #region Constructor
        public DateTimePropertyTemplate()
        {
        }

        public DateTimePropertyTemplate(BaseTemplate pParentTemplate)
            : base(pParentTemplate)
        {
        }
        #endregion

        #region Local Variables
        /// <summary>
        /// Holds the date control created for the current mode and is shared by the Configure
        /// methods, GenerateCalendar and GeneratePopup. It is null until the Edit controls have
        /// been initialized, or when no date picker could be created.
        /// </summary>
        private ControlInfo _ciCalendar;
        #endregion

        protected override ISymbolObject CreateSymbolObject()
        {
            return new DateTimePropertyTemplateSymbols(Symbols, this);
        }

        /// <summary>
        /// The cast yields null when SymbolsObject is not a DateTimePropertyTemplateSymbols, so
        /// every member that reads Options depends on CreateSymbolObject having supplied one.
        /// </summary>
        public DateTimePropertyTemplateSymbols Options
        {
            get { return SymbolsObject as DateTimePropertyTemplateSymbols; }
        }

        public override List<FileInfo> GetRequiredAssemblies()
        {
            List<FileInfo> files = base.GetRequiredAssemblies();
            // The date picker assembly is needed only in popup mode. If its file is not on disk,
            // an error is shown and the list is returned without it, without throwing.
            if (Options.Technique == DateTimePropertyTemplateSymbols.TechniqueEnum.PopupCalendar)
            {
                if (File.Exists(GetDatePickerFile().FullName))
                files.Add(GetDatePickerFile());
                else MsgService.ShowError("The Datepicker dll can not be found:" + GetDatePickerFile().FullName, "DataProperty Error");
            }

            return files;
        }

        private FileInfo GetDatePickerFile()
        {
            // Points at the file of the loaded assembly that defines the date picker control type.
            return new FileInfo(typeof(GrayMatterSoft.GMDatePicker).Assembly.Location);
        }

        protected override void Generate()
        {
            // The base output is generated before the mode-specific code is added to it.
            base.Generate();
            switch (Options.Technique)
            {
                case DateTimePropertyTemplateSymbols.TechniqueEnum.Calendar:
                    GenerateCalendar();
                    break;
                // The popup already draws its own text box. An auto-calculated IncludeTextbox is
                // therefore forced to false, while one set to true explicitly stops generation
                // with an exception.
                case DateTimePropertyTemplateSymbols.TechniqueEnum.PopupCalendar:
                    //reset the Include textbox symbol to false if it is calculated
                    if (Options.IncludeTextboxIsAutoCalculated)
                        Options.IncludeTextbox = false;
                    else if (Options.IncludeTextbox)
                        throw new Exception("The Popup Calendar already includes a TextBox and therefore the base Textbox should not be included");
                    GeneratePopup();
                    break;
                // Any mode other than the two handled ones stops generation here.
                default:
                    throw new Exception("Unknown Value for LookupType : " + Options.Technique.ToString());
            }
        }

        protected virtual void GenerateCalendar()
        {
            // Nothing is added unless _ciCalendar exists, meaning ConfigureCalendar has run. For a
            // data source named "Customer", the line "Customer_Refresh();" is appended to the
            // SelectionChanged handler that ConfigureCalendar enabled.
            if (Options.Refresh && DataSourceTemplate is FormTemplate) // a browse has no Refresh() of its own
            {
                if (_ciCalendar != null)
                {
                    Method mSelectionChanged = _ciCalendar.GetEvent("SelectionChanged");
                    mSelectionChanged.MethodSource.LineBreak();
                    mSelectionChanged.MethodSource.AddComment("Refresh Template Option is turned ON");
                    mSelectionChanged.MethodSource.Add("{0}_Refresh();", DataSourceTemplate.Name);
                    mSelectionChanged.MethodSource.LineBreak();
                }
            }
        }

        protected override void InitializeControls(PropertyAction pAction, Column pColumn, bool pShowPrompt)
        {
            base.InitializeControls(pAction, pColumn, pShowPrompt);
            // Only the Edit action gets a date control. For other actions the controls from the
            // base class are left as they are.
            if ( pAction == PropertyAction.Edit)
            {
                switch (Options.Technique)
                {
                    case DateTimePropertyTemplateSymbols.TechniqueEnum.Calendar:
                        ConfigureCalendar();
                        break;
                    case DateTimePropertyTemplateSymbols.TechniqueEnum.PopupCalendar:
                        ConfigurePopup();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Removes a leftover popup picker and creates the calendar at the edit position. It also
        /// enables SelectionChanged, the event that GenerateCalendar later fills, and binds
        /// NullableSelectedDate. The default order of 40 is applied only while Order is still -1,
        /// so an order that was already set is kept; the popup uses 20 instead.
        /// </summary>
        private void ConfigureCalendar()
        {
            if (_ciCalendar != null && _ciCalendar.InnerControl is GrayMatterSoft.GMDatePicker)
                _ciCalendar.Delete();

            _ciCalendar = CreateControl(typeof(EldaLio.Web.Controls.Calendar), "Calendar", "Calendar", GetDotNetTemplatePosition(PropertyAction.Edit).ToString());
            _ciCalendar.SetEventEnabled("SelectionChanged", true);
            SetDataBinding("NullableSelectedDate", _ciCalendar.InnerControl, true);

            if (_ciCalendar.Order == -1)
            {
                _ciCalendar.Order = 40;
            }
        }

        /// <summary>
        /// Mirrors ConfigureCalendar for popup mode. It removes a leftover calendar and skips all
        /// configuration when CreateDatePicker returns null.
        /// </summary>
        private void ConfigurePopup()
        {
            if (_ciCalendar != null && _ciCalendar.InnerControl is EldaLio.Web.Controls.Calendar)
                _ciCalendar.Delete();

            _ciCalendar = CreateDatePicker();
            if (_ciCalendar != null)
            {
                ConfigureDatePicker(_ciCalendar.InnerControl as GrayMatterSoft.GMDatePicker);
                if (_ciCalendar.Order == -1)
                {
                    _ciCalendar.Order = 20;
                }
            }
        }

        protected virtual ControlInfo CreateDatePicker()
        {
            // Returns null when no edit template is being generated. Callers must handle this, and
            // CreateTextBoxControl passes the null on as its result.
            if (!GenEditTemplate)
                return null;

            ControlInfo ciDatePicker = null;
            ciDatePicker =  CreateControl(typeof(GrayMatterSoft.GMDatePicker), "CalendarPopup",
                "Value", GetDotNetTemplatePosition(PropertyAction.Edit).ToString(), true);

            return ciDatePicker;
        }

        protected virtual void GeneratePopup()
        {
            // ConfigurePopup is run again so that a calendar created while the mode was still
            // Calendar is removed. If a calendar is still present afterwards, generation is
            // stopped.
            ConfigurePopup();
            if (_ciCalendar != null && _ciCalendar.InnerControl is EldaLio.Web.Controls.Calendar)
                throw new Exception("Error in the Init Controls. Since the Calendar was not deleted");
        }

        protected virtual void ConfigureDatePicker(GrayMatterSoft.GMDatePicker pDatePicker)
        {
            if (pDatePicker == null) throw new ArgumentNullException("pDatePicker");
            SetDataBinding("DateString", pDatePicker, true);

            // For a foreign-key column, or when today is not wanted as the default, the picker
            // starts blank. Otherwise it shows the current date, with Date cleared to
            // DateTime.MinValue.
            if (DataProperty.Column.IsForeign || (!Options.UseTodayAsDefault))
            {
                pDatePicker.InitialText = string.Empty;
                pDatePicker.InitialValueMode = GrayMatterSoft.InitialValueMode.Blank;
            }
            else
            {
                pDatePicker.InitialText = string.Empty;
                pDatePicker.Date = DateTime.MinValue;
                pDatePicker.InitialValueMode = GrayMatterSoft.InitialValueMode.CurrentDate;
            }
        }

        protected override string EvalExpression(Control pControl, bool pTwoWayBinding, bool pIgnoreFormatMask)
        {
            string sResult = base.EvalExpression(pControl, pTwoWayBinding, pIgnoreFormatMask);
            // For any control other than the ASP.NET calendar, with the date part shown, every
            // occurrence of Name in the expression is replaced. For example, with Name
            // "BirthDate", Eval("BirthDate") becomes Eval("BirthDate_Date").
            if (!(pControl is System.Web.UI.WebControls.Calendar))
            {
                if (Options.ShowDatePart)
                    sResult = sResult.Replace(Name, Name + "_Date");
            }
            return sResult;
        }

        public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
        {
            ValidationResult res = base.Validate(pRecursive, pFullValidation);
            // At least one of the date part and the time part must be shown. The error is added to
            // the result from the base class, and that result is still returned.
            if (!Options.ShowDatePart && !Options.ShowTimePart)
                res.AddError(this, "Invalid Template Options: The Date Part or the Time part (or both) must be selected");
            return res;
        }

        protected override ControlInfo CreateTextBoxControl(Column pColumn, bool pIsEditable, PropertyAction pAction)
        {
            if (pColumn == null) throw new ArgumentNullException("pColumn");

            // In Calendar mode the text box is created only when IncludeTextbox is set; otherwise
            // null means there is no text box. In popup mode the date picker is returned in place
            // of the text box and can be null. Any other mode throws.
            if (Options.Technique == DateTimePropertyTemplateSymbols.TechniqueEnum.Calendar)
            {
                if (!Options.IncludeTextbox && (Options.Technique == DateTimePropertyTemplateSymbols.TechniqueEnum.Calendar))
                    return null;

                return base.CreateTextBoxControl(pColumn, pIsEditable, pAction);
            }
            else if (Options.Technique == DateTimePropertyTemplateSymbols.TechniqueEnum.PopupCalendar)
            {
                return CreateDatePicker();
            }
            else
                throw new Exception("Unknow Entry Mode = " + Options.Technique.ToString());
        }
    }

    #endregion
}
