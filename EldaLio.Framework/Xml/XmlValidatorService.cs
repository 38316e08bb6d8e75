using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace EldaLio.Framework.Xml
{
	/// <summary>
	/// Checks an XML text against a schema.
	/// </summary>
	public class XmlValidatorService
	{
		private readonly string _xml;
		private readonly string _xsd;
		private readonly string _targetNamespace;

		public XmlValidatorService(string pXml, string pXsd, string pTargetNamespace)
		{
			_xml = pXml;
			_xsd = pXsd;
			_targetNamespace = pTargetNamespace;
		}

		/// <summary>
		/// The errors found (none for a valid text).
		/// </summary>
		public string[] ValidateXML()
		{
			List<string> errors = new List<string>();
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ValidationType = ValidationType.Schema;
			settings.Schemas.Add(_targetNamespace, XmlReader.Create(new StringReader(_xsd)));
			settings.ValidationEventHandler += delegate(object sender, ValidationEventArgs e) { errors.Add(e.Message); };
			try
			{
				using (XmlReader reader = XmlReader.Create(new StringReader(_xml), settings))
				{
					while (reader.Read())
					{
					}
				}
			}
			catch (XmlException ex)
			{
				errors.Add(ex.Message);
			}
			return errors.ToArray();
		}
	}
}
