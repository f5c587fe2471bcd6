using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
using System.Xml.Schema;
using System.Collections;
using System.Web.UI;
using System.Web.UI.Design;
using System.Drawing.Design;

namespace Infragistics.Web.UI.GridControls
{
	#region SummarySettings Conllection Classes

	#region SummarySetting Class
	/// <summary>
	/// Defines a summary setting of a column
	/// </summary>
	public class SummarySetting : ObjectBase, ICollectionObject
	{
		#region Constants
		/// <summary>
		/// These keys are the view state identity of each property and must stay stable across
		/// postbacks.
		/// </summary>
		private const string SUMMARYTYPE = "P0";
		private const string FORMATSTRING = "P1";
		private const string SUMMARYNAME = "P2";
		private const string CSSCLASS = "P3";
		private const string SHOWOPTIONINDROPDOWN = "P4";
		/// <summary>
		/// {0} and {1} are filled by the formatter; with the summary label and the value 5 this
		/// gives a result like "Sum = 5".
		/// </summary>
		internal const string DefaultFormatString = "{0} = {1}";
		#endregion // Constants

		#region Membervariables
		private SummarySettings _ownerCollection;
		#endregion Membervariables

		#region Constructors
		/// <summary>
		/// Initializes a new summary setting.
		/// </summary>
		public SummarySetting() { }

		/// <summary>
		/// Initializes a new summary setting with a specific <see cref="SummaryType"/>.
		/// </summary>
		/// <param name="summaryType"></param>
		public SummarySetting(SummaryType summaryType)
		{
			SummaryType = summaryType;
		}

		/// <summary>
		/// Initializes a new summary setting with a specific <see cref="SummaryType"/> and <see cref="CustomSummaryName"/>.
		/// </summary>
		/// <param name="summaryType"></param>
		/// <param name="customSummaryName"></param>
		public SummarySetting(SummaryType summaryType, string customSummaryName)
		{
			SummaryType = summaryType;
			CustomSummaryName = customSummaryName;
		}
		#endregion Constructors

		#region SummaryType

		/// <summary>
		/// Gets or sets the summary type. Applicable only for built-in summary types and not for <see cref="SummaryType.Custom"/> summary type.
		/// For custom summaries, set the <see cref="CustomSummaryName"/>.
		/// </summary>
		[LocalizedDescription("LD_P_SummaryType")]
		[DefaultValue(typeof(SummaryType), "Count")]
		public SummaryType SummaryType
		{
			// Stored boxed, so a missing value falls back to Count.
			get { return (SummaryType)GetValue(SUMMARYTYPE, (object)SummaryType.Count); }
			set { SetValue(SUMMARYTYPE, value); }
		}
		#endregion //SummaryType

		#region FormatString

		/// <summary>
		/// Gets or sets a value that determines the format string of the summary function. The format string will be applied on the summary value.
		/// </summary>
		[DefaultValue(DefaultFormatString)]
		[LocalizedDescription("LD_FSSumSet_FormatString")]
		[LocalizedCategory("LC_Appearance")]
		public string FormatString
		{
			get { return GetValue(FORMATSTRING, DefaultFormatString); }
			set { SetValue(FORMATSTRING, value); }
		} 
		#endregion //FormatString

		#region CustomSummaryName
		/// <summary>
		/// Gets or sets the name of the summary. For built in summaries, this property will be ignored and  <see cref="SummaryType"/> will be used.
		/// This is applicable only for <see cref="SummaryType.Custom"/> summary type.
		/// </summary>
		[DefaultValue("")]
		[LocalizedDescription("LD_P_CustomSummaryName")]
		public string CustomSummaryName
		{
			get { return GetValue(SUMMARYNAME, string.Empty); }
			set { SetValue(SUMMARYNAME, value); }
		} 
		#endregion //CustomSummaryName

		#region CssClass

		/// <summary>
		/// Gets or sets the css class for the summary cell used to display the summary value.
		/// </summary>
		[DefaultValue("")]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_FSSumSet_CssClass")]
		public string CssClass
		{
			get { return GetValue(CSSCLASS, string.Empty); }
			set { SetValue(CSSCLASS, value); }
		} 
		#endregion //CssClass

		#region ShowOptionInDropDown

		/// <summary>
		/// Determines if the summary option is shown in the dropdown.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_FSSumSet_ShowOptionInDropDown")]
		[DefaultValue(true)]
		public bool ShowOptionInDropDown
		{
			get { return GetValue(SHOWOPTIONINDROPDOWN, true); }
			set { SetValue(SHOWOPTIONINDROPDOWN, value); }
		} 
		#endregion //ShowOptionInDropDown

		#region OwnerCollection

		private SummarySettings OwnerCollection
		{
			get { return _ownerCollection; }
		}
		#endregion //OwnerCollection

		#region ICollectionObject members

		#region GetObjectType(Both Inherited from ICollecitonObject )
		string ICollectionObject.GetObjectType()
		{
			return "SummarySetting";
		}
		#endregion //GetObjectType(Both Inherited from ICollecitonObject )

		#region OnRemovedFromCollection (Inherited from ICollecitonObject)
		void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
		{
			// Clearing the owner makes Index report -1 once the item is removed.
			_ownerCollection = null;
		}
		#endregion //OnRemovedFromCollection (Inherited from ICollecitonObject)

		#region OnAddedToCollection (Inherited from ICollecitonObject)
		void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
		{
			// Owner is null if the collection is not a SummarySettings.
			_ownerCollection =  owner as SummarySettings;

			// An item added to a tracking collection must track too and mark every key dirty, or
			// its values set before the add would not be saved.
			if(((IStateManager)owner).IsTrackingViewState)
			{
				this.TrackViewState();
				((ICollectionObject)this).SetDirty();
			}
		}
		#endregion //OnAddedToCollection (Inherited from ICollecitonObject)

		#region SetDirty (Inherited from ICollecitonObject)
		void ICollectionObject.SetDirty()
		{
			// Only keys already present are marked; properties still at their defaults store
			// nothing.
			ICollection keys = ViewState.Keys;

			foreach (string key in keys)
			{
				ViewState.SetItemDirty(key, true);
			}
		}
		#endregion //SetDirty(Inherited from ICollecitonObject)

		#region Index (Inherited from ICollecitonObject)
		int ICollectionObject.Index
		{
			get 
			{
				if (OwnerCollection != null)
				{
					// Linear lookup on each read; this is -1 if the owner no longer holds the
					// item.
					return OwnerCollection.IndexOf(this);
				}
				else
				{
					return -1;
				}
			}
		}
		#endregion //Index (Inherited from ICollecitonObject)

		#endregion //ICollectionObject members
	}
	#endregion // SummarySetting Class

	#region SummarySettings Class
	/// <summary>
	/// Collection of <see cref="SummarySetting"/> objects
	/// </summary>
	public class SummarySettings : ObjectCollection
	{
		#region Add

		/// <summary>
		/// Adds a new summary setting for a <see cref="SummaryType"/>.
		/// </summary>
		/// <param name="summaryType"></param>
		public void Add(SummaryType summaryType)
		{
			// None of the Add overloads check for duplicates; two settings of the same type can
			// coexist.
			InternalAdd(new SummarySetting(summaryType));
		}

		/// <summary>
		/// Adds a new custom summary
		/// </summary>
		/// <param name="summaryType">Custom summary type.</param>
		/// <param name="customSummaryByName">Name of the custom summary defined in the grid.</param>
		public void Add(SummaryType summaryType, string customSummaryByName)
		{
			InternalAdd(new SummarySetting(summaryType, customSummaryByName));
		}

		/// <summary>
		/// Adds a new summary setting.
		/// </summary>
		/// <param name="summarySetting"></param>
		public void Add(SummarySetting summarySetting)
		{
			InternalAdd(summarySetting);
		}
		#endregion Add

		#region CreateCollectionObject

		/// <summary>
		/// Return a new SummarySetting object
		/// </summary>
		/// <param name="objectType"></param>
		internal protected override ICollectionObject CreateCollectionObject(string objectType)
		{
			return new SummarySetting();
		}

		#endregion //CreateCollectionObject

		/// <summary>
		/// Indexer for access to typeSafe SummarySetting object
		/// </summary>
		public new SummarySetting this[int index]
		{
			get
			{
				return (SummarySetting)this.InnerList[index];
			}
			set
			{
				// The setter writes to InnerList directly, so the owner and tracking hooks are not
				// run for the new item.
				this.InnerList[index] = value;
			}
		}


		/// <summary>
		/// Object indexer on summary type
		/// </summary>
		public SummarySetting this[SummaryType summaryType]
		{
			get
			{
				// Returns the first setting with a matching type; with several custom summaries
				// only the first Custom entry is reachable here.
				foreach (SummarySetting item in this.InnerList)
				{
					if (item.SummaryType == summaryType) return item;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the <see cref="SummarySetting"/> for a specific custom summary using the custom summary name.
		/// </summary>
		/// <param name="name">Name of the custom summary.</param>
		/// <returns>The <see cref="SummarySetting"/> for a specific custom summary using the custom summary name.</returns>
		public SummarySetting CustomSummaryByName(string name)
		{
			foreach (SummarySetting item in this.InnerList)
			{
				// Ordinal, case-sensitive match, unlike the column-key lookup.
				if (item.SummaryType == SummaryType.Custom && item.CustomSummaryName == name) return item;
			}
			return null;
		}


		#region Constructor
		/// <summary>
		/// Initializes an empty collection.
		/// </summary>
		public SummarySettings()
		{

		}
		#endregion //Constructor
	}
	#endregion // SummarySettings Class
	#endregion //SummarySettings Class
}
