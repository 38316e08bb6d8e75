/*
 * Declares the contract for a helper that configures a web form control, builds its fields,
 * accepts template fields and runs a step after generation.
 */
using System.Web.UI.WebControls;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
    public interface IFormHelper
    {
        void ConfigureForm();
        ControlInfo CreateFormControl();
        WebControl FormControl { get; }
        FormTemplateSymbols.FormTypeEnum FormType { get; }
        void CreateFormFields();
        bool ShowPrompt { get; }
        void AddTemplateField(TemplateField pTemplateField);
        void PostGenerate();
    }
}
