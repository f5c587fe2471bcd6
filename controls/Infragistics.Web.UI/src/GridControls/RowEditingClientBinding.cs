using System;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Drawing.Design;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A client binding is used to override the default binding procedure and to provide a special binding procedure instead
	/// when working with the client row editing.
	/// </summary>
	public class RowEditingClientBinding : ObjectBase, ICollectionObject
	{
		private RowEditingClientBindingCollection _parentCollection;

		/// <summary>
		/// The indexes are slots in the ObjectBase property store and must stay in the range 0 to
		/// NumberOfProperties-1. Reordering them changes which saved values map to which property.
		/// </summary>
		private const int P_ColumnKey = 0;
		private const int P_ControlID = 1;
		private const int P_GetValueJavaScript = 2;
		private const int P_SetValueJavaScript = 3;
		private const int NumberOfProperties = 4;

		/// <summary>
		/// Name of the bound column
		/// </summary>
		[LocalizedDescription("LD_WDG_B_ERT_P_ColumnKey")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ColumnKey
		{
			get
			{
				return GetValue(P_ColumnKey, String.Empty);
			}
			set
			{
				SetValue(P_ColumnKey, value);
			}
		}

		/// <summary>
		/// ID of the custom bound control in the column template to synchronize new value with the cell value on client row editing.
		/// </summary>
		[LocalizedDescription("LD_WDG_B_ERT_P_ControlID")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string ControlID
		{
			get
			{
				return GetValue(P_ControlID, String.Empty);
			}
			set
			{
				SetValue(P_ControlID, value);
			}
		}

		/// <summary>
		/// JavaScript code that is used to get a value from a bound control.
		/// </summary>
		/// <remarks>
		/// JavaScript code is arbitrary. You can write for example next value: $get({ControlID}).value.
		/// </remarks>
		[LocalizedDescription("LD_WDG_B_ERT_P_GetValueJavaScript")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string GetValueJavaScript
		{
			get
			{
				return GetValue(P_GetValueJavaScript, String.Empty);
			}
			set
			{
				SetValue(P_GetValueJavaScript, value);
			}
		}

		/// <summary>
		/// JavaScript code that is used to set a new value to a bound control.
		/// </summary>
		/// <remarks>
		/// JavaScript code is arbitrary, but you must use client binding placeholder {value} to denote a value to set.
		/// For example $get({ControlID}).value={value}
		/// </remarks>
		[LocalizedDescription("LD_WDG_B_ERT_P_SetValueJavaScript")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string SetValueJavaScript
		{
			get
			{
				return GetValue(P_SetValueJavaScript, String.Empty);
			}
			set
			{
				SetValue(P_SetValueJavaScript, value);
			}
		}

		/// <summary>
		/// Number of properties in the object.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				return NumberOfProperties;
			}
		}

		/// <summary>
		/// Gets a fully qualified name of the object in the whole web page context.
		/// </summary>
		protected internal override string FullAddress
		{
			get
			{
				// The column key serves as the object's address, so two bindings with the same key
				// share one address.
				return ColumnKey;
			}
		}

		/// <summary>
		/// Saves the properties which must be saved anyway.
		/// </summary>
		protected override void SaveClientProperties()
		{
			// This needs the binding to have been added to a collection created with a
			// RowEditingTemplate. Otherwise _parentCollection or RowEditing is null and the lookup
			// throws.
			Control c = _parentCollection.RowEditing.FindControlInTemplate(ControlID);
			// When no control with ControlID is in the template, no cid or uid is written to the
			// client.
			if (c != null)
			{
				// The client-side script looks up the bound control by ClientID for $get or $find,
				// and by UniqueID for name-based lookups such as radio lists.
				WriteClientOnlyProperty("cid", c.ClientID);
				WriteClientOnlyProperty("uid", c.UniqueID);
			}

			base.SaveClientProperties();
		}

		string ICollectionObject.GetObjectType()
		{
			return "RowEditingClientBinding";
		}

		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
		{
			_parentCollection = null;
		}

		void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
		{
			_parentCollection = owner as RowEditingClientBindingCollection;
		}

		void ICollectionObject.SetDirty()
		{
		}

		int ICollectionObject.Index
		{
			get
			{
				if (_parentCollection != null)
				{
					// IndexOf is a linear search, so reading Index costs O(n).
					return _parentCollection.IndexOf(this);
				}

				return -1;
			}
		}
	}
}
