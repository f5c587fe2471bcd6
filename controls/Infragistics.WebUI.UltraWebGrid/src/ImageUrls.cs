using System;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.UltraWebGrid
{
	/// <summary>
	/// Encapsulate the Image property of a UWG
	/// </summary>
	public class ImageUrls : IStateManager
	{
		/// <summary>
		/// The image directory defaults to null, while every image URL defaults to an empty string.
		/// The designer compares against these values when it decides whether to write a property
		/// into markup.
		/// </summary>
		internal const string imageDirectoryDefault = null;
		/// <summary>
		/// These are the built-in file names passed as fallbacks by the Resolved properties.
		/// Renaming one changes which embedded image is used when no URL is set.
		/// </summary>
		internal const string IMG_blankImage				= "ig_tblBlank.gif";
		internal const string IMG_fixedHeaderOffImage		= "ig_tblFixedOff.gif";
		internal const string IMG_fixedHeaderOnImage		= "ig_tblFixedOn.gif";
		internal const string IMG_groupByImage				= "ig_tblGroupBy.gif";
		internal const string IMG_collapseImage			= "ig_tblMinus.gif";
		internal const string IMG_newRowImage				= "ig_tblNewrow.gif";
		internal const string IMG_groupDownArrow			= "ig_tblPimgDn.gif";
		internal const string IMG_groupUpArrow				= "ig_tblPimgUp.gif";
		internal const string IMG_expandImage				= "ig_tblPlus.gif";
		internal const string IMG_sortAscending			= "ig_tblSortAsc.gif";
		internal const string IMG_sortDescending			= "ig_tblSortDesc.gif";
		internal const string IMG_currentRowImage			= "ig_tblTri.gif";
		internal const string IMG_currentEditRowImage		= "ig_tblTriEdit.gif";
		internal const string IMG_unGroupByImage			= "ig_tblUnGroupBy.gif";
		internal const string IMG_filterImage				= "ig_tblFilter.gif";
		internal const string IMG_filterAppliedImage		= "ig_tblFilterApplied.gif";
		internal const string IMG_filterEqualsImage		= "ig_tblFilterEquals.gif";
		/// <summary>
		/// An empty default means no custom URL is set, so the matching IMG_ file is used when the
		/// image is resolved.
		/// </summary>
		internal const string blankImageDefault			= "";
		internal const string fixedHeaderOffImageDefault	= "";
		internal const string fixedHeaderOnImageDefault	= "";
		internal const string groupByImageDefault			= "";
		internal const string collapseImageDefault			= "";
		internal const string newRowImageDefault			= "";
		internal const string groupDownArrowDefault		= "";
		internal const string groupUpArrowDefault			= "";
		internal const string expandImageDefault			= "";
		internal const string sortAscendingDefault			= "";
		internal const string sortDescendingDefault		= "";
		internal const string currentRowImageDefault		= "";
		internal const string currentEditRowImageDefault	= "";
		internal const string unGroupByImageDefault		= "";
		/// <summary>
		/// This is the resource name prefix for the built-in images. It is joined with one of the
		/// IMG_ file names above.
		/// </summary>
		internal const string IMG_Path						= "Infragistics.WebUI.UltraWebGrid.img.";
		internal const string filterAppliedImageDefault	= "";
		internal const string filterImageDefault			= "";
		internal const string filterEqualsImageDefault	= "";
		/// <summary>
		/// All values live in this one inner object, and every public property is only a
		/// pass-through to it.
		/// </summary>
		internal ImageUrlsEx innerImpl;
		internal UltraWebGrid grid
		{
			get
			{
				// This reads from innerImpl, so innerImpl must exist; the constructor always
				// creates it.
				return innerImpl.grid;
			}
			set
			{
				innerImpl.grid = value;
			}
		}
		/// <summary>
		/// Constructs a new instance of ImageUrls
		/// </summary>
		public ImageUrls()
		{
			// The inner object is created on construction and never replaced, so the grid and
			// ImageDirectory accessors can rely on it.
			innerImpl = new ImageUrlsEx();
		}

		/// <summary>
		/// Returns an empty string, so no summary text is shown for this object.
		/// </summary>
		public override string ToString()
		{
			return "";
		}
		/// <summary>
		/// Gets or sets the Image Directory to use
		/// </summary>
		[LocalizedDescription("LD_ImageUrls_P_ImageDirectory")]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(imageDirectoryDefault)]
		[NotifyParentProperty(true)]
		[UrlProperty()]
		public string ImageDirectory
		{
			get
			{
				return innerImpl.ImageDirectory;
			}
			set
			{
				innerImpl.ImageDirectory = value;
			}
		}
		/// <summary>
		/// Gets or sets the image displayed for a collapsed branch in a hierarchical UltraWebGrid.
		/// </summary>
		[LocalizedDescription("LD_ImageUrls_P_CollapseImage")]
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[DefaultValue(collapseImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string CollapseImage
		{
			get
			{
				return innerImpl.CollapseImage.Url;
			}
			set
			{
				innerImpl.CollapseImage.Url = value;
			}
		}
		/// <summary>
		/// Gets or sets the image to display when a filter is applied to a column in the band.
		/// </summary>
		[LocalizedDescription("LD_ImageUrls_P_FilterAppliedImage")]
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[DefaultValue(filterAppliedImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string FilterAppliedImage
		{
			get
			{
				return innerImpl.FilterAppliedImage.Url;
			}
			set
			{
				innerImpl.FilterAppliedImage.Url = value;
			}
		}
		internal string FilterAppliedImageResolved
		{
			get
			{
				// The filter-applied image resolves against its own built-in file, separate from
				// the plain filter image.
				return LocalImgPath(FilterAppliedImage,IMG_filterAppliedImage);
			}
		}
		/// <summary>
		/// Gets or sets the image to display for filtering a column.
		/// </summary>
		[LocalizedDescription("LD_ImageUrls_P_FilterImage")]
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[DefaultValue(filterImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string FilterImage
		{
			get
			{
				return innerImpl.FilterImage.Url;
			}
			set
			{
				innerImpl.FilterImage.Url= value;
			}
		}
		internal string FilterImageResolved
		{
			get
			{
				return LocalImgPath(FilterImage,IMG_filterImage);
			}
		}

		/// <summary>
		/// Every Resolved property calls this with the value the caller set and the built-in file
		/// name used as a fallback. All resolution is delegated to innerImpl.
		/// </summary>
		internal string LocalImgPath(string img, string defImg)
		{
			return innerImpl.LocalImgPath(img, defImg);
		}
		internal string CollapseImageResolved
		{
			get
			{
				return LocalImgPath(CollapseImage,IMG_collapseImage);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed for an expanded branch in a hierarchical UltraWebGrid.
		/// </summary>
		[LocalizedDescription("LD_ImageUrls_P_ExpandImage")]
		[UrlProperty()]
		[NotifyParentProperty(true)]
		[DefaultValue(expandImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string ExpandImage
		{
			get
			{
				return innerImpl.ExpandImage.Url;
			}
			set
			{
				innerImpl.ExpandImage.Url = value;
			}
		}
		internal string ExpandImageResolved
		{
			get
			{
				return LocalImgPath(ExpandImage,IMG_expandImage);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed in the current row
		/// </summary>
		[UrlProperty()]
		[NotifyParentProperty(true)]
		[DefaultValue(currentRowImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_CurrentRowImage")]
		public string CurrentRowImage
		{
			get
			{
				return innerImpl.CurrentRowImage.Url;
			}
			set
			{
				innerImpl.CurrentRowImage.Url = value;
			}
		}
		internal string CurrentRowImageResolved
		{
			get
			{
				return LocalImgPath(CurrentRowImage,IMG_currentRowImage);
			}
		}

		/// <summary>
		/// Gets or sets the image displayed in the current edit row.  <b>Note</b>: AllowUpdate must be set 
		/// to RowLevel for this property to have any effect.
		/// </summary>
		[DefaultValue(currentEditRowImageDefault)]
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_CurrentEditRowImage")]
		public string CurrentEditRowImage
		{
			get
			{
				return innerImpl.CurrentEditRowImage.Url;
			}
			set
			{
				innerImpl.CurrentEditRowImage.Url = value;
			}
		}
		internal string CurrentEditRowImageResolved
		{
			get
			{
				return LocalImgPath(CurrentEditRowImage,IMG_currentEditRowImage);
			}
		}

		/// <summary>
		/// Gets or sets the image displayed in the newrow (Add New Row)
		/// </summary>
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[DefaultValue(newRowImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_NewRowImage")]
		public string NewRowImage
		{
			get
			{
				return innerImpl.NewRowImage.Url;
			}
			set
			{
				innerImpl.NewRowImage.Url = value;
			}
		}
		internal string NewRowImageResolved
		{
			get
			{
				return LocalImgPath(NewRowImage,IMG_newRowImage);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed next to a column which is expanded.
		/// </summary>
		[UrlProperty()]
		[NotifyParentProperty(true)]
		[DefaultValue(groupByImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_GroupByImage")]
		public string GroupByImage
		{
			get
			{
				return innerImpl.GroupByImage.Url;
			}
			set
			{
				innerImpl.GroupByImage.Url = value;
			}
		}
		internal string GroupByImageResolved
		{
			get
			{
				return LocalImgPath(GroupByImage,IMG_groupByImage);
			}
		}
		/// <summary>
		/// Gets or sets the Image displayed next to a column which is collapsed.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(unGroupByImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_UnGroupByImage")]
		[UrlProperty()]
		public string UnGroupByImage
		{
			get
			{
				return innerImpl.UnGroupByImage.Url;
			}
			set
			{
				innerImpl.UnGroupByImage.Url = value;
			}
		}
		internal string UnGroupByImageResolved
		{
			get
			{
				return LocalImgPath(UnGroupByImage,IMG_unGroupByImage);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed in the Groups collection when the column header is clicked to sort descending.
		/// </summary>
		[UrlProperty()]
		[NotifyParentProperty(true)]
		[DefaultValue(groupDownArrowDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_GroupDownArrow")]
		public string GroupDownArrow
		{
			get
			{
				// GroupDownArrow maps to GroupDownArrowImage in innerImpl. The public and inner
				// names differ, so keep both in step when renaming.
				return innerImpl.GroupDownArrowImage.Url;
			}
			set
			{
				innerImpl.GroupDownArrowImage.Url = value;
			}
		}
		internal string GroupDownArrowResolved
		{
			get
			{
				return LocalImgPath(GroupDownArrow,IMG_groupDownArrow);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed in the Groups provider when the column header is clicked to sort ascending.
		/// </summary>
		[UrlProperty()]
		[NotifyParentProperty(true)]
		[DefaultValue(groupUpArrowDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_GroupUpArrow")]
		public string GroupUpArrow
		{
			get
			{
				return innerImpl.GroupUpArrowImage.Url;
			}
			set
			{
				innerImpl.GroupUpArrowImage.Url = value;
			}
		}
		internal string GroupUpArrowResolved
		{
			get
			{
				return LocalImgPath(GroupUpArrow,IMG_groupUpArrow);
			}
		}
		/// <summary>
		/// Gets or sets the image to display in the
		/// Filter row in the FilterOptions Equals button.
		/// </summary>
		[UrlProperty()]
		[NotifyParentProperty(true)]
		[DefaultValue(filterEqualsImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_FilterEqualsImage")]
		public string FilterEquals
		{
			get
			{
				return innerImpl.FilterEqualsImage.Url;
			}
			set
			{
				innerImpl.FilterEqualsImage.Url = value;
			}
		}
		internal string FilterEqualsResolved
		{
			get
			{
				// The public property is named FilterEquals, but it is stored in innerImpl as
				// FilterEqualsImage.
				return LocalImgPath(FilterEquals,IMG_filterEqualsImage);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed next to a column with sort ascending.
		/// </summary>
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[DefaultValue(sortAscendingDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_SortAscending")]
		public string SortAscending
		{
			get
			{
				// SortAscending is stored as SortAscendingImage. The public name has no Image
				// suffix.
				return innerImpl.SortAscendingImage.Url;
			}
			set
			{
				innerImpl.SortAscendingImage.Url = value;
			}
		}
		internal string SortAscendingResolved
		{
			get
			{
				return LocalImgPath(SortAscending,IMG_sortAscending);
			}
		}
		/// <summary>
		/// Gets or sets the image displayed next to a column with sort descending.
		/// </summary>
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[DefaultValue(sortDescendingDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_SortDescending")]
		public string SortDescending
		{
			get
			{
				return innerImpl.SortDescendingImage.Url;
			}
			set
			{
				innerImpl.SortDescendingImage.Url = value;
			}
		}
		internal string SortDescendingResolved
		{
			get
			{
				return LocalImgPath(SortDescending,IMG_sortDescending);
			}
		}
		/// <summary>
		/// Gets or sets the image used to display "blank" (or empty) areas within the UltraWebGrid skin.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(blankImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[UrlProperty()]
		[LocalizedDescription("LD_ImageUrls_P_BlankImage")]
		public string BlankImage
		{
			get
			{
				return innerImpl.BlankImage.Url;
			}
			set
			{
				innerImpl.BlankImage.Url = value;
			}
		}
		internal string BlankImageResolved
		{
			get
			{
				return LocalImgPath(BlankImage,IMG_blankImage);
			}
		}
		/// <summary>
		/// Gets or sets the image used to draw the row label blank cells under the row label header cell.
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_ImageUrls_P_RowLabelBlankImage")]
		[DefaultValue(blankImageDefault)]
		[UrlProperty()]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string RowLabelBlankImage
		{
			get
			{
				return innerImpl.RowLabelBlankImage.Url;
			}
			set
			{
				innerImpl.RowLabelBlankImage.Url = value;
			}
		}
		/// <summary>
		/// Paired with RowLabelBlankImage, which reuses blankImageDefault as its designer default.
		/// </summary>
		internal string RowLabelBlankImageResolved
		{
			get
			{
				// Row label blank cells have no image of their own and share the blank image file
				// as their fallback.
				return LocalImgPath(RowLabelBlankImage,IMG_blankImage);
			}
		}
		/// <summary>
		/// Gets or sets the imgage (in the upper left hand corner) of the UltraWebGrid.
		/// </summary>
		[DefaultValue(blankImageDefault)]
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[LocalizedDescription("LD_ImageUrls_P_GridCornerImage")]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		public string GridCornerImage
		{
			get
			{
				return innerImpl.GridCornerImage.Url;
			}
			set
			{
				innerImpl.GridCornerImage.Url = value;
			}
		}
		internal string GridCornerImageResolved
		{
			get
			{
				// The grid corner also falls back to the shared blank image file.
				return LocalImgPath(GridCornerImage,IMG_blankImage);
			}
		}

		/// <summary>
		/// Gets or sets the image displayed when Fixed Headers is off.
		/// </summary>
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[DefaultValue(fixedHeaderOffImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_FixedHeaderOffImage")]
		public string FixedHeaderOffImage
		{
			get
			{
				return innerImpl.FixedHeaderOffImage.Url;
			}
			set
			{
				innerImpl.FixedHeaderOffImage.Url= value;
			}
		}
		internal string FixedHeaderOffImageResolved
		{
			get
			{
				return LocalImgPath(FixedHeaderOffImage,IMG_fixedHeaderOffImage);
			}
		}

		/// <summary>
		/// Gets or sets the image displayed on Fixed Headers.
		/// </summary>
		[NotifyParentProperty(true)]
		[UrlProperty()]
		[DefaultValue(fixedHeaderOnImageDefault)]
		[Editor("Infragistics.WebUI.Design.FilePathUIEditor, Infragistics.WebUI.Design.v11.1, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ImageUrls_P_FixedHeaderOnImage")]
		public string FixedHeaderOnImage
		{
			get
			{
				return innerImpl.FixedHeaderOnImage.Url;
			}
			set
			{
				innerImpl.FixedHeaderOnImage.Url = value;
			}
		}
		internal string FixedHeaderOnImageResolved
		{
			get
			{
				// The on and off fixed-header images each fall back to their own file.
				return LocalImgPath(FixedHeaderOnImage,IMG_fixedHeaderOnImage);
			}
		}

		private void RaiseComponentChanged()
		{
			// This needs grid to be set first, or the call fails with a null reference.
			grid.RaiseComponentChanged();
		}

		/// <summary>
		/// Returns the UltraWebGrid ImageUrls object to its default state.
		/// </summary>
		public void Reset()
		{
			// The local StateBag is dropped before innerImpl resets. The next read of ViewState
			// then builds a fresh bag, and it tracks only if tracking was already switched on.
			_viewState = null;
			innerImpl.Reset();
		}

		/// <summary>
		/// Returns a copy of this ImageUrls object.
		/// </summary>
		/// <returns>ImageUrls</returns>
		public ImageUrls Clone()
		{
			// The new instance gets its own innerImpl from the constructor. The grid link is not
			// set here or in CopyFrom, so a clone has no grid until one is assigned.
			ImageUrls ret = new ImageUrls();
			ret.CopyFrom(this);
			return ret;
		}
		/// <summary>
		/// Copies the image settings of another ImageUrls object into this one.
		/// </summary>
		/// <returns>ImageUrls</returns>
		public ImageUrls CopyFrom(ImageUrls passin)
		{
			// Copying from itself returns at once. The setters below go through innerImpl, so a
			// self-copy would only write each value back onto itself.
			if(passin == this)
				return this;
			// Each assignment goes through the public setter, so the values land in innerImpl
			// exactly as if a caller had set them. A new image property must also be added to this
			// list, or Clone and CopyFrom will drop it.
			CollapseImage = passin.CollapseImage;
			ExpandImage = passin.ExpandImage;
			// The raw stored values are copied, never the resolved paths, so the copy resolves its
			// fallbacks again against its own settings.
			ImageDirectory = passin.ImageDirectory;
			NewRowImage = passin.NewRowImage;
			CurrentRowImage = passin.CurrentRowImage;
			GroupByImage = passin.GroupByImage;
			UnGroupByImage = passin.UnGroupByImage;
			GroupDownArrow = passin.GroupDownArrow;
			GroupUpArrow = passin.GroupUpArrow;
			SortAscending = passin.SortAscending;
			SortDescending = passin.SortDescending;
			BlankImage = passin.BlankImage;
			RowLabelBlankImage = passin.RowLabelBlankImage;
			GridCornerImage = passin.GridCornerImage;
			CurrentEditRowImage = passin.CurrentEditRowImage;
			FixedHeaderOffImage = passin.FixedHeaderOffImage;
			FixedHeaderOnImage = passin.FixedHeaderOnImage;
			FilterImage = passin.FilterImage;
			FilterAppliedImage = passin.FilterAppliedImage;
			FilterEquals = passin.FilterEquals;
			// Returning this lets a call be chained, as Clone does.
			return this;
		}

		/// <summary>
		/// The bag is hidden from the property grid and is not written by the designer.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				// The bag is created lazily. If tracking began before this first read, the new bag
				// is put into tracking at once so later changes to it count as dirty.
				if(_viewState == null)
				{
					// The false argument makes the StateBag keys case-sensitive.
					_viewState = new StateBag(false);
					if(_isTrackingViewState)
						((IStateManager)_viewState).TrackViewState();
				}
				return _viewState;
			}
		}

		bool _isTrackingViewState = false;
		StateBag _viewState = null;

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get 
			{
				// Tracking is reported from innerImpl, not from _isTrackingViewState.
				return ((IStateManager)innerImpl).IsTrackingViewState;
			}
		}

		/// <summary>
		/// Postback state is loaded into and saved from innerImpl, so the image settings persist
		/// there and not in the local StateBag.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			((IStateManager)innerImpl).LoadViewState(savedState);
		}

		object IStateManager.SaveViewState()
		{
			// Whatever innerImpl returns is handed to the page as this object's saved state. It
			// must match what LoadViewState later passes back.
			return ((IStateManager)innerImpl).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			((IStateManager)innerImpl).TrackViewState();
			// The flag is set only after innerImpl starts tracking. It affects only a StateBag
			// created later through ViewState; innerImpl keeps its own tracking state, which
			// IsTrackingViewState reports.
			_isTrackingViewState = true;
		}

		#endregion
	}
}
