// The settings persistence the grid behaviors and collections implement (SaveSettings/LoadSettings): a control's
// saved settings (ControlData) hold the values of its persistable properties (PropertyData) and the settings of
// its child objects; PersistenceManager saves and loads them through the properties' descriptors. Only the grid
// code uses it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Infragistics.Web.UI.Framework.Persistence
{
	/// <summary>An object that saves and loads its settings.</summary>
	public interface ISupportPersistence
	{
		ControlData SaveSettings();
		void LoadSettings(ControlData data);
	}

	/// <summary>The saved value of one property.</summary>
	[Serializable]
	public class PropertyData
	{
		private string _name;
		private object _value;

		public PropertyData() { }

		public PropertyData(string name, object value)
		{
			_name = name;
			_value = value;
		}

		public string Name { get { return _name; } set { _name = value; } }
		public object Value { get { return _value; } set { _value = value; } }

		public override string ToString()
		{
			return _name + "=" + Convert.ToString(_value);
		}
	}

	/// <summary>The saved settings of a control or object: its properties and the settings of its children.</summary>
	[Serializable]
	public class ControlData
	{
		private string _controlId;
		private string _controlTypeName;
		private List<PropertyData> _properties = new List<PropertyData>();
		private List<ControlData> _childControls = new List<ControlData>();

		public string ControlId { get { return _controlId; } set { _controlId = value; } }
		public string ControlTypeName { get { return _controlTypeName; } set { _controlTypeName = value; } }
		public List<PropertyData> Properties { get { return _properties; } }
		public List<ControlData> ChildControls { get { return _childControls; } }

		public override string ToString()
		{
			return _controlId + " (" + _controlTypeName + ")";
		}
	}

	/// <summary>Saves and loads the persistable properties of objects.</summary>
	public class PersistenceManager
	{
		private static readonly PersistenceManager _instance = new PersistenceManager();

		protected PersistenceManager() { }

		public static PersistenceManager GetInstance()
		{
			return _instance;
		}

		/// <summary>Whether the property is saved: public, read-write, browsable, not ignored, of a simple type.</summary>
		protected virtual bool IsPersistable(PropertyDescriptor prop)
		{
			if (prop.IsReadOnly || !prop.IsBrowsable || prop.Attributes[typeof(PersistenceIgnoreAttribute)] != null)
			{
				return false;
			}
			DesignerSerializationVisibilityAttribute visibility = prop.Attributes[typeof(DesignerSerializationVisibilityAttribute)] as DesignerSerializationVisibilityAttribute;
			if (visibility != null && visibility.Visibility == DesignerSerializationVisibility.Hidden)
			{
				return false;
			}
			Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
				|| type == typeof(System.Web.UI.WebControls.Unit) || type == typeof(System.Drawing.Color);
		}

		/// <summary>The saved value of the property, or null when it is not saved or holds its default.</summary>
		public virtual PropertyData SaveProperty(object obj, PropertyDescriptor prop)
		{
			if (obj == null || prop == null || !this.IsPersistable(prop) || !prop.ShouldSerializeValue(obj))
			{
				return null;
			}
			return new PropertyData(prop.Name, prop.GetValue(obj));
		}

		/// <summary>The saved settings of an object: its persistable properties, under the id.</summary>
		public virtual ControlData SaveControl(object obj, string id)
		{
			if (obj == null)
			{
				return null;
			}
			ISupportPersistence custom = obj as ISupportPersistence;
			if (custom != null && !(obj is ObjectCollection))
			{
				ControlData own = custom.SaveSettings();
				if (own != null)
				{
					own.ControlId = own.ControlId ?? id;
					return own;
				}
			}
			return this.SaveControlByDefault(obj, id);
		}

		/// <summary>The saved settings of an object from its properties alone.</summary>
		public virtual ControlData SaveControlByDefault(object obj, string id)
		{
			ControlData data = new ControlData();
			data.ControlId = id;
			data.ControlTypeName = obj == null ? null : obj.GetType().AssemblyQualifiedName;
			if (obj == null)
			{
				return data;
			}
			foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(obj))
			{
				PropertyData p = this.SaveProperty(obj, prop);
				if (p != null)
				{
					data.Properties.Add(p);
				}
			}
			return data;
		}

		/// <summary>The saved settings of the items of a collection, one child per item.</summary>
		public virtual ControlData SaveCollectionProperty(IEnumerable collection, string propertyName)
		{
			ControlData data = new ControlData();
			data.ControlId = propertyName;
			data.ControlTypeName = collection == null ? null : collection.GetType().AssemblyQualifiedName;
			if (collection != null)
			{
				foreach (object item in collection)
				{
					ControlData child = this.SaveControlByDefault(item, null);
					if (child != null)
					{
						data.ChildControls.Add(child);
					}
				}
			}
			return data;
		}

		/// <summary>Puts the saved property values back on the object.</summary>
		public virtual void LoadControl(object obj, ControlData data)
		{
			if (obj == null || data == null)
			{
				return;
			}
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
			foreach (PropertyData p in data.Properties)
			{
				PropertyDescriptor prop = props[p.Name];
				if (prop == null || prop.IsReadOnly)
				{
					continue;
				}
				try
				{
					object value = p.Value;
					if (value != null && !prop.PropertyType.IsInstanceOfType(value))
					{
						TypeConverter converter = prop.Converter;
						value = converter != null && converter.CanConvertFrom(value.GetType())
							? converter.ConvertFrom(value)
							: Convert.ChangeType(value, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
					}
					prop.SetValue(obj, value);
				}
				catch (Exception ex)
				{
					if (ex is ArgumentException || ex is InvalidCastException || ex is FormatException || ex is NotSupportedException || ex is TargetInvocationException)
					{
						continue;
					}
					throw;
				}
			}
		}
	}
}
