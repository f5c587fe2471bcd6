using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;
using System.ComponentModel.Design.Serialization;


namespace Infragistics.Web.UI.EditorControls
{

	/// <summary>
	/// Class <see cref="RatingBaseImage"/> is the base class for <see cref="RatingImageItem"/> class and contains the common functionality.
	/// </summary>
    public class RatingBaseImage : ObjectBase
    {
        private const string ToolTipFormatID = "RI0";
        /// <summary>
        /// The default is localized, so it depends on the culture that is current when the object
        /// is created.
        /// </summary>
        private string DefaultToolTipFormat = SR.GetString("LD_WR_P_ToolTipFormatString");
        
		/// <summary>
		/// Initializes a new instance of the <see cref="RatingBaseImage"/> class.
		/// </summary>
        public RatingBaseImage()
        {
        }

        #region Base Class Overrides

		/// <summary>
		/// Specifies the number of the properties.
		/// </summary>
		protected override int PropCount
		{
			get 
			{ 
				return 5; 
			}
		}
        #endregion  // Base Class Overrides


        #region Member Functions
        /// <summary>
        /// Gets string that represents a image url.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns empty only when the three image classes are empty and the tooltip format is
            // still the default. The disabled classes are not checked here.
            if (this.ImageCssClass.Length == 0 && this.SelectedImageCssClass.Length == 0 && this.HoveredImageCssClass.Length == 0
                && this.ToolTipFormat == DefaultToolTipFormat )
            {
                return String.Empty;
            }
            else
            {
                string hasData = SR.GetString("LD_HasData");
                return (hasData != null && hasData.Length > 0 ? hasData : "(Has Data)");
            }
        }
        #endregion  // Member Functions

        #region Properties Public

        /// <summary>
        /// Gets or sets image Url CSS class that represents the empty image CSS class.
        /// </summary>
		[LocalizedDescription("LD_WR_P_EmptyImageUrl")]
		[NotifyParentProperty(true)]
        [DefaultValue("")]
        public string ImageCssClass
        {
			get { return this.GetValue( (int)ImagePropertyIds.Base_ImageCssClass, "" ); }
			set { this.SetValue( (int)ImagePropertyIds.Base_ImageCssClass, value ); }
        }

        /// <summary>
        /// Gets or sets image Url CSS class that represents the Selected image CSS class.
        /// </summary>
		[LocalizedDescription("LD_WR_P_SelectedImageUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string SelectedImageCssClass
        {
			get { return this.GetValue( (int)ImagePropertyIds.Base_SelectedImageCssClass, "" ); }
            set { this.SetValue( (int)ImagePropertyIds.Base_SelectedImageCssClass, value ); }
        }

        /// <summary>
        /// Gets or sets image Url CSS class that represents the disabled empty image CSS class.
        /// </summary>
		[LocalizedDescription("LD_WR_P_EmptyImageUrl")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string DisabledImageCssClass
        {
			get { return this.GetValue( (int)ImagePropertyIds.Base_DisabledImageCssClass, "" ); }
            set { this.SetValue( (int)ImagePropertyIds.Base_DisabledImageCssClass, value ); }
        }

        /// <summary>
        /// Gets or sets image Url CSS class that represents the disabled selected image CSS class.
        /// </summary>
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WR_P_SelectedImageUrl")]
        public string DisabledSelectedImageCssClass
        {
			get { return this.GetValue( (int)ImagePropertyIds.Base_DisabledSelectedImageCssClass, "" ); }
            set { this.SetValue( (int)ImagePropertyIds.Base_DisabledSelectedImageCssClass, value ); }
        }

        /// <summary>
        /// Gets or sets image Url CSS class that represents the hovered image CSS class.
        /// </summary>
		[LocalizedDescription("LD_WR_P_HoveredImageUrl")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string HoveredImageCssClass
        {
            get { return this.GetValue((int)ImagePropertyIds.Base_HoveredImageCssClass, ""); }
            set { this.SetValue((int)ImagePropertyIds.Base_HoveredImageCssClass, value); }
        }

        /// <summary>
		/// Gets or sets Tooltip Format.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizedDescription("LD_WR_P_ToolTipFormat")]
		[LocalizedDefaultValue("LD_WR_P_ToolTipFormatString")]
        public virtual string ToolTipFormat
        {
            get
            {
                // An unset format falls back to the localized default, which ToString compares
                // against to decide whether the object is empty.
                return this.GetValue(RatingBaseImage.ToolTipFormatID,
            this.DefaultToolTipFormat);
            }
            set
            {
                this.SetValue(RatingBaseImage.ToolTipFormatID, value);
            }
			
        }
        #endregion  // Properties Public
    }

	/// <summary>
	/// Class <see cref="RatingImageItem"/> holds the information of the Image Url.
	/// </summary>
    public class RatingImageItem : RatingBaseImage, ICollectionObject
    {
        private const string ValueID = "RI1";
		private WebRatingImageCollection _ownerCollection;

        /// <summary>
        /// Gets a value
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public double CalculatedValue
        {
            get
            {
                // An item that is in no collection simply reports its stored Value, which may be
                // NaN.
                if (null != _ownerCollection)
                {
                    int index = Index;
                    double dVal = Value;
                    // A NaN value is filled in from the items around it: it starts from the
                    // previous item's calculated value, or from MinimumValue for the first item.
                    if (double.IsNaN(dVal))
                    {
                        // For the first item the owner is cast to WebRating, so the collection's
                        // owner must be a WebRating.
                        double minVal = (0 == index)
                            ? ((WebRating)_ownerCollection.Owner).MinimumValue
							: _ownerCollection[index - 1].CalculatedValue;

                        double maxVal = double.NaN;
                        double nMax = -1;
                        // Looks ahead for the nearest later item that has its own value.
                        for (int i = index + 1; i < _ownerCollection.Count; i++)
                        {
                            if (!double.IsNaN(_ownerCollection[i].Value))
                            {
                                maxVal = _ownerCollection[i].Value;
                                nMax = i;
                                break;
                            }
                        }

                        // If no later item has a value, each item steps up by 1. For example, with
                        // MinimumValue 0 and no values set, the items become 1, 2, 3 and so on.
                        if (double.IsNaN(maxVal))
                        {
                            return minVal + 1;
                        }

                        // Spreads the range evenly up to the next explicit value. For example,
                        // with MinimumValue 0 and the item at index 3 set to 8, item 0 becomes 8/4
                        // + 0 = 2, item 1 becomes (8-2)/3 + 2 = 4, and item 2 becomes 6.
                        double diff = nMax - (index - 1);
                        return (maxVal - minVal) / diff + minVal;

                    }
                }
                return Value;
            }
        }

        /// <summary>
        /// Gets or sets a value.
        /// </summary>
        [LocalizedDescription("LD_WR_P_CustomValue")]
		[NotifyParentProperty(true)]
        [DefaultValue(double.NaN)]
        public double Value
        {
            get
            {
                double val = double.NaN;
				// NaN means the value is unset, which makes CalculatedValue derive it instead.
				return (double)this.GetValue(ValueID, val);
            }
            set
            {
				this.SetValue(ValueID, value);
            }
        }

		/// <summary>
		/// Returns a string represemtation of the object.
		/// </summary>
		/// <returns></returns>
        public override string ToString()
        {
            return SR.GetString("LD_WR_RatingImageItem");
        }

        #region Members ICollectionObject

        string ICollectionObject.GetObjectType()
        {
            // The dots are replaced so the full type name can serve as a single token.
            return this.GetType().FullName.Replace( '.', '~' );
        }

        void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
        {
            // The owner is cleared only when the item leaves the collection it is linked to.
            if (this._ownerCollection == owner)
                this._ownerCollection = null;
        }

        void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
        {
            // The first collection an item is added to stays its owner, so it keeps that link even
            // if it is added to another.
            if (null == this._ownerCollection)
            {
                this._ownerCollection = (owner as WebRatingImageCollection);
            }

            // If the collection already tracks view state, all keys are marked dirty so values set
            // before tracking are saved too.
            if (((System.Web.UI.IStateManager)owner).IsTrackingViewState)
            {
                this.TrackViewState();
                ((ICollectionObject)this).SetDirty(); 
            }
        }

        void ICollectionObject.SetDirty()
        {
            ICollection keys = this.ViewState.Keys;
            foreach (string oKey in keys)
                this.ViewState.SetItemDirty(oKey, true);
        }

        #endregion

        private int Index
        {
            get
            {
                if (null != this._ownerCollection)
                {
                    // IndexOf runs on every call, so the index follows the item as the collection
                    // changes.
                    return _ownerCollection.IndexOf(this);
                }

                return -1;
            }
        }

        int ICollectionObject.Index 
        {
            get
            {
                if (null != this._ownerCollection)
                {
                    return _ownerCollection.IndexOf(this);
                }

                return -1;
            }
        }
    }

}
