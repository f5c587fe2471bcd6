// Saves and loads a control's presets: its serializable property values (those the designer would persist)
// written as xml and applied back on load.
namespace Infragistics.WebUI.WebCombo
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Text;
	using System.Xml;

	/// <summary>
	/// A preset is one "Preset" element with Name, Description and Type attributes. Simple
	/// properties are its attributes, and Content properties are nested child elements.
	/// </summary>
	internal static class Serializer
	{
		internal static void SavePreset(object target, string filePath, string name, string desc, PresetType presetType)
		{
			// Overwrites any existing file (append is false). The using block disposes the writer
			// and closes the file.
			using (StreamWriter w = new StreamWriter(filePath, false, Encoding.UTF8))
				SavePreset(target, w, name, desc, presetType);
		}

		internal static void SavePreset(object target, Stream stream, string name, string desc, PresetType presetType)
		{
			// The writer is only flushed, not disposed, so the caller's stream is left open.
			StreamWriter w = new StreamWriter(stream, Encoding.UTF8);
			SavePreset(target, w, name, desc, presetType);
			w.Flush();
		}

		internal static void SavePreset(object target, TextWriter writer, string name, string desc, PresetType presetType)
		{
			XmlTextWriter x = new XmlTextWriter(writer);
			x.Formatting = Formatting.Indented;
			x.WriteStartElement("Preset");
			x.WriteAttributeString("Name", name ?? string.Empty);
			x.WriteAttributeString("Description", desc ?? string.Empty);
			x.WriteAttributeString("Type", presetType.ToString());
			WriteObject(x, target, presetType, 0);
			x.WriteEndElement();
			x.Flush();
		}

		private static void WriteObject(XmlTextWriter x, object obj, PresetType type, int depth)
		{
			foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(obj))
			{
				// A property without the visibility attribute counts as Visible. Non-browsable and
				// Hidden properties are never written.
				DesignerSerializationVisibilityAttribute vis = (DesignerSerializationVisibilityAttribute)pd.Attributes[typeof(DesignerSerializationVisibilityAttribute)];
				DesignerSerializationVisibility visibility = vis == null ? DesignerSerializationVisibility.Visible : vis.Visibility;
				if (!pd.IsBrowsable || visibility == DesignerSerializationVisibility.Hidden)
					continue;
				// An Appearance preset keeps only Appearance-category properties, and a Behavior
				// preset keeps all the others. Any other preset type keeps everything.
				bool appearance = pd.Category == "Appearance" || pd.Category == CategoryAttribute.Appearance.Category;
				if ((type == PresetType.Appearance && !appearance) || (type == PresetType.Behavior && appearance))
					continue;
				object value;
				// A property whose getter throws is skipped instead of aborting the whole save.
				try { value = pd.GetValue(obj); } catch (Exception) { continue; }
				if (value == null)
					continue;
				// Content objects are written as child elements and recursed into. Recursion
				// happens only while depth is below 3, so children go at most three levels under
				// the root. Collections are not recursed; they fall to the simple-value branch.
				if (visibility == DesignerSerializationVisibility.Content && depth < 3 && !(value is System.Collections.ICollection))
				{
					x.WriteStartElement(pd.Name);
					WriteObject(x, value, type, depth + 1);
					x.WriteEndElement();
				}
				else if (!pd.IsReadOnly && pd.ShouldSerializeValue(obj) && pd.Converter.CanConvertTo(typeof(string)) && pd.Converter.CanConvertFrom(typeof(string)))
					x.WriteAttributeString(pd.Name, pd.Converter.ConvertToInvariantString(value));
			}
		}

		internal static void LoadPreset(object target, string filePath, bool reset)
		{
			using (StreamReader r = new StreamReader(filePath))
				LoadPreset(target, r, reset);
		}

		internal static void LoadPreset(object target, Stream stream, bool reset)
		{
			LoadPreset(target, new StreamReader(stream), reset);
		}

		internal static void LoadPreset(object target, TextReader reader, bool reset)
		{
			XmlDocument doc = new XmlDocument();
			// XmlDocument.Load throws on malformed xml, and nothing is applied in that case.
			doc.Load(reader);
			if (doc.DocumentElement == null)
				return;
			// Resetting first sends properties the preset leaves out back to their defaults
			// instead of keeping current values. Only the target's top-level properties are reset.
			if (reset)
				foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(target))
					if (!pd.IsReadOnly && pd.CanResetValue(target))
						pd.ResetValue(target);
			ReadObject(doc.DocumentElement, target, true);
		}

		private static void ReadObject(XmlElement e, object obj, bool root)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
			foreach (XmlAttribute a in e.Attributes)
			{
				// The root's own Name, Description and Type attributes are preset metadata, so a
				// target property with one of those names is never loaded.
				if (root && (a.Name == "Name" || a.Name == "Description" || a.Name == "Type"))
					continue;
				// Attributes that name no property, or a read-only one, are ignored.
				PropertyDescriptor pd = props[a.Name];
				if (pd != null && !pd.IsReadOnly)
					pd.SetValue(obj, pd.Converter.ConvertFromInvariantString(a.Value));
			}
			foreach (XmlNode n in e.ChildNodes)
			{
				XmlElement child = n as XmlElement;
				// Child elements are applied to the object the property already returns, which is
				// never replaced. Unknown names and null values are skipped.
				PropertyDescriptor pd = child == null ? null : props[child.Name];
				object value = pd == null ? null : pd.GetValue(obj);
				if (value != null)
					ReadObject(child, value, false);
			}
		}
	}
}
