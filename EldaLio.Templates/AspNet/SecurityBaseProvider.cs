/*
 * Base for generated ASP.NET security provider classes that depend on the project's Security
 * template. It lists that template as a reference, fails validation when the project lacks it, and
 * places the class in the web application's namespace plus ".Security". It also imports the
 * database project's namespace and, when valid, makes ApplicationName return the quoted project
 * name.
 */
using System.Data.SqlTypes;
using System.Xml.Schema;
using System.Xml.Serialization;

using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Templates;

namespace EldaLio.Templates.AspNet
{
	public abstract class SecurityBaseProvider : AspNetClass
	{
		public SecurityBaseProvider()
			: base()
		{ }

		public SecurityBaseProvider(BaseItem pItem)
			: base(pItem)
		{ }

		public SecurityTemplate SecurityTemplate
		{
			get
			{
				// The as cast yields null when the "Security" entry is of another type.
				return Project.Templates["Security"] as SecurityTemplate;
			}
		}

		public override ReferenceInfoCollection GetReferenced()
		{
			ReferenceInfoCollection res = base.GetReferenced();
			EntityReferenceInfo entInfo = new EntityReferenceInfo(this, SecurityTemplate, new ReferenceInfo(true));
			res.Add(entInfo);
			return res;
		}

		protected override void PreGenerate()
		{
			base.PreGenerate();
			// For example, a web application namespace Shop.Web gives Shop.Web.Security.
			ClassBuilder.NameSpace = ((this.Project.ProjectTemplate as WebApplication)).NameSpace + ".Security";
		}

		protected override void PostGenerate()
		{
			if (IsValid)
			{
				ClassProperty applicationNameProp = ClassBuilder.Properties["ApplicationName"];
				applicationNameProp.HasPrivateField = false;
				// The getter returns the project name as a literal, with no backing field.
				applicationNameProp.GetterCode = string.Format("return {0};", EldaLio.Framework.Utils.Quote(Project.Name));
			}
			base.PostGenerate();
		}

		protected override void Generate()
		{
			base.Generate();
            UIProject uiProject = (this.Project as UIProject);
            DbProject dbProject = uiProject.DbProject;
            string machineNamespace = ((BaseProjectTemplate)dbProject.ProjectTemplate).NameSpace;
            ClassBuilder.NameSpaces.Add(new NameSpace(machineNamespace));
		}

		public override ValidationResult Validate(bool pRecursive, bool pFullValidation)
		{
			ValidationResult res = base.Validate(pRecursive, pFullValidation);

			// Looks the template up by its type, not by the "Security" key.
			TplInfo tpl = TemplateFactory.Current.FindInfo(typeof(SecurityTemplate));

			if (Project.Templates.FindByTplType(tpl)==null)
				res.AddError(this, "The Security Extension should be present. Please remove this Project Item.");
			return res;
		}

	}
}
