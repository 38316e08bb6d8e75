using System;
using System.IO;
using System.Xml.Serialization;
using EldaLio.Framework.Templates;
using EldaLio.Templates.BOLayer;

namespace EldaLio.Templates.AspNet
{
	/// <summary>
	/// The options of the Microsoft Ajax extension of a web project.
	/// </summary>
	[SymbolDataObject]
	[Group("Microsoft Ajax", ID = "6d0f7f3e-1b4b-4c0e-9f55-3a3c2a7e9a01")]
	public class MicrosoftAjaxTemplateSymbols : BOLayerSymbolsBase
	{
		private const string AjaxGroup = "6d0f7f3e-1b4b-4c0e-9f55-3a3c2a7e9a01";

		public MicrosoftAjaxTemplateSymbols()
		{
		}

		public MicrosoftAjaxTemplateSymbols(SymbolCollection pCollection, MicrosoftAjaxTemplate pTemplate)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_symbols = pCollection;
			Template = pTemplate;
			pTemplate.SymbolsObject = this;
		}

		[BooleanSymbol("EnableMicrosoftAjaxTemplate", AjaxGroup, Label = "Enable Microsoft Ajax", IsRequired = true)]
		public bool? EnableMicrosoftAjaxTemplate
		{
			get { return GetBool("EnableMicrosoftAjaxTemplate", true); }
			set { SetValue("EnableMicrosoftAjaxTemplate", value); }
		}

		[BooleanSymbol("AddMicrosoftAjaxToolkitControls", AjaxGroup, Label = "Add the Ajax Control Toolkit", ParentSymbol = "EnableMicrosoftAjaxTemplate")]
		public bool? AddMicrosoftAjaxToolkitControls
		{
			get { return GetBool("AddMicrosoftAjaxToolkitControls", true); }
			set { SetValue("AddMicrosoftAjaxToolkitControls", value); }
		}
	}

	/// <summary>
	/// The options of the Microsoft Ajax extension on one page (or web.config).
	/// </summary>
	[SymbolDataObject]
	[Group("Microsoft Ajax", ID = "6d0f7f3e-1b4b-4c0e-9f55-3a3c2a7e9a02")]
	public class MicrosoftAjaxItemTemplateSymbols : BOLayerSymbolsBase
	{
		public MicrosoftAjaxItemTemplateSymbols()
		{
		}

		public MicrosoftAjaxItemTemplateSymbols(SymbolCollection pCollection, MicrosoftAjaxItemTemplate pTemplate)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_symbols = pCollection;
			Template = pTemplate;
			pTemplate.SymbolsObject = this;
		}

		[BooleanSymbol("AutoCreateMaskedTemplates", "6d0f7f3e-1b4b-4c0e-9f55-3a3c2a7e9a02", Label = "Masked edit on the fields with a web mask", Help = "Adds a masked edit to every field whose column has a web mask validation.")]
		public bool AutoCreateMaskedTemplates
		{
			get { return GetBool("AutoCreateMaskedTemplates", true); }
			set { SetValue("AutoCreateMaskedTemplates", value); }
		}
	}

	/// <summary>
	/// The options of the ScriptManager and UpdatePanel of a page (none yet).
	/// </summary>
	[SymbolDataObject]
	public class MicrosoftAjaxControlTemplateSymbols : BOLayerSymbolsBase
	{
		public MicrosoftAjaxControlTemplateSymbols()
		{
		}

		public MicrosoftAjaxControlTemplateSymbols(SymbolCollection pCollection, MicrosoftAjaxControlTemplate pTemplate)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_symbols = pCollection;
			Template = pTemplate;
			pTemplate.SymbolsObject = this;
		}
	}

	/// <summary>
	/// The options of the masked edit of a field (the mask comes from the column's web mask validation).
	/// </summary>
	[SymbolDataObject]
	public class MaskedEditTemplateSymbols : BOLayerSymbolsBase
	{
		public MaskedEditTemplateSymbols()
		{
		}

		public MaskedEditTemplateSymbols(SymbolCollection pCollection, MaskedEditTemplate pTemplate)
		{
			if (pCollection == null)
			{
				throw new ArgumentNullException("pCollection");
			}
			if (pTemplate == null)
			{
				throw new ArgumentNullException("pTemplate");
			}
			_symbols = pCollection;
			Template = pTemplate;
			pTemplate.SymbolsObject = this;
		}
	}

	/// <summary>
	/// Where the Ajax Control Toolkit is (AjaxControlToolkit.dll), kept in Configuration/Microsoft Ajax.xml beside the program.
	/// </summary>
	[SymbolDataObject]
	[Group("Microsoft Ajax", ID = "6d0f7f3e-1b4b-4c0e-9f55-3a3c2a7e9a03")]
	public class MicrosoftAjaxTemplateConfig : BOLayerSymbolsBase, ISymbolConfiguration
	{
		private static MicrosoftAjaxTemplateConfig _current;

		internal MicrosoftAjaxTemplateConfig()
		{
			_symbols = new SymbolCollection();
			if (System.IO.File.Exists(GetFileName()))
			{
				Load();
			}
		}

		public static MicrosoftAjaxTemplateConfig Current
		{
			get
			{
				if (_current == null)
				{
					_current = new MicrosoftAjaxTemplateConfig();
				}
				return _current;
			}
		}

		public string Name
		{
			get { return "Microsoft Ajax"; }
		}

		public string GetFileName()
		{
			string path = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "Configuration");
			Directory.CreateDirectory(path);
			return Path.Combine(path, Name + ".xml");
		}

		public void Load()
		{
			using (FileStream stream = new FileStream(GetFileName(), FileMode.Open, FileAccess.Read))
			{
				try
				{
					_symbols = (SymbolCollection)new XmlSerializer(typeof(SymbolCollection)).Deserialize(stream);
				}
				catch (InvalidOperationException ex)
				{
					throw new Exception(string.Format("The Configuration file for '{0}' using XML File '{1}' is invalid or corrupted.", Name, GetFileName()), ex);
				}
			}
		}

		public void Save()
		{
			using (FileStream stream = new FileStream(GetFileName(), FileMode.Create))
			{
				new XmlSerializer(typeof(SymbolCollection)).Serialize(stream, _symbols);
			}
		}

		/// <summary>
		/// The folder of AjaxControlToolkit.dll; by default the program's folder, where the stand-in of the toolkit is built.
		/// </summary>
		[FileSymbol("AjaxPath", "6d0f7f3e-1b4b-4c0e-9f55-3a3c2a7e9a03", Label = "Ajax Control Toolkit folder", IsRequired = true, SelectDirectory = true)]
		public string AjaxPath
		{
			get { return GetString("AjaxPath", Path.GetDirectoryName(typeof(MicrosoftAjaxTemplateConfig).Assembly.Location)); }
			set { SetValue("AjaxPath", value); }
		}
	}
}
