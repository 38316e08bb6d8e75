using System;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace Infragistics.Win.UltraWinChart
{
	/// <summary>
	/// Saves the layout of a component (its serializable properties, and the appearance objects
	/// it serializes by content) as XML, and loads it back onto a component.
	/// </summary>
	public sealed class XmlPersist
	{
		private XmlPersist() {}

		public static void Persist(object component, string filePath)
		{
			using (XmlTextWriter writer = new XmlTextWriter(filePath, System.Text.Encoding.UTF8))
				Persist(component, writer);
		}

		public static void Persist(object component, TextWriter textWriter)
		{
			XmlTextWriter writer = new XmlTextWriter(textWriter);
			Persist(component, writer);
			writer.Flush();
		}

		public static void Persist(object component, XmlTextWriter xmlW)
		{
			xmlW.Formatting = Formatting.Indented;
			xmlW.WriteStartDocument();
			xmlW.WriteStartElement(component.GetType().Name);
			WriteProperties(component, xmlW);
			xmlW.WriteEndElement();
			xmlW.WriteEndDocument();
			xmlW.Flush();
		}

		public static void UnPersist(object component, string filePath)
		{
			using (XmlTextReader reader = new XmlTextReader(filePath))
				UnPersist(component, reader);
		}

		public static void UnPersist(object component, StreamReader streamReader)
		{
			UnPersist(component, new XmlTextReader(streamReader));
		}

		public static void UnPersist(object component, XmlTextReader xmlW)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			xmlW.XmlResolver = null;
			doc.Load(xmlW);
			ReadProperties(component, doc.DocumentElement);
		}

		private static bool IsPersisted(PropertyDescriptor pd)
		{
			return pd.IsBrowsable && pd.SerializationVisibility != DesignerSerializationVisibility.Hidden;
		}

		private static void WriteProperties(object target, XmlTextWriter writer)
		{
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(target))
			{
				if (!IsPersisted(pd))
					continue;

				object value;
				try
				{
					value = pd.GetValue(target);
				}
				catch (Exception)
				{
					continue;
				}
				if (value == null)
					continue;

				if (pd.SerializationVisibility == DesignerSerializationVisibility.Content)
				{
					writer.WriteStartElement(pd.Name);
					WriteProperties(value, writer);
					writer.WriteEndElement();
				}
				else if (!pd.IsReadOnly && pd.Converter.CanConvertTo(typeof(string)) && pd.Converter.CanConvertFrom(typeof(string)))
				{
					writer.WriteElementString(pd.Name, pd.Converter.ConvertToInvariantString(value));
				}
			}
		}

		private static void ReadProperties(object target, XmlElement element)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(target);
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;

				PropertyDescriptor pd = properties[child.Name];
				if (pd == null || !IsPersisted(pd))
					continue;

				if (pd.SerializationVisibility == DesignerSerializationVisibility.Content)
				{
					object value = pd.GetValue(target);
					if (value != null)
						ReadProperties(value, child);
				}
				else if (!pd.IsReadOnly)
				{
					pd.SetValue(target, pd.Converter.ConvertFromInvariantString(child.InnerText));
				}
			}
		}
	}
}
