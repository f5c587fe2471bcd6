using System;
using System.ComponentModel;
using System.Web.UI;
using System.Drawing;

namespace Infragistics.WebUI.WebCombo
{
	/// <summary>
	/// Settings of the effect shown when the dropdown opens.
	/// </summary>
	public class ExpandEffects : IStateManager
	{
		/// <summary>
		/// Holds whether tracking began before the StateBag was made, so a bag made later still
		/// tracks changes.
		/// </summary>
		private bool _isTrackingViewState;
		private StateBag _viewState;


		/// <summary>
		/// Creates an instance of the object
		/// </summary>
		public ExpandEffects()
		{
		}

        /// <summary>
        /// Gets or sets type of the effect. Valid values are: Fade, Slide
        /// </summary>
        [
        NotifyParentProperty(true),
        DefaultValue(ExpandEffectType.NotSet),
        LocalizedDescription("LD_ExpandEffects_P_Type")
        ]
        public ExpandEffectType Type
        {
            get
            {
                object o = ViewState["Type"];
                // A missing key means never set; NotSet is returned rather than throwing on the
                // cast.
                return (o == null) ? ExpandEffectType.NotSet : (ExpandEffectType)o;
            }
            set
            {
                ViewState["Type"] = value;
            }
        }


        /// <summary>
        /// Gets or sets duration of the effect. Measured in milliseconds.
        /// </summary>
        [
        NotifyParentProperty(true),
        DefaultValue(300),
        LocalizedDescription("LD_ExpandEffects_P_Duration")
        ]
        public int Duration
        {
            get
            {
                object o = ViewState["Duration"];
                // 300 ms is used until a value is stored, matching the DefaultValue attribute.
                return (o == null) ? 300 : (int)o;
            }
            set
            {
                ViewState["Duration"] = value;
            }
        }


        /// <summary>
        /// Gets or sets opacity of the effect. 100 - no transparency, 0 - invisible.
        /// </summary>
        [
        NotifyParentProperty(true),
        DefaultValue(100),
        LocalizedDescription("LD_ExpandEffects_P_Opacity")
        ]
        public int Opacity
        {
            get
            {
                object o = ViewState["Opacity"];
                // Range is 0 to 100; values outside it are stored as given.
                return (o == null) ? 100 : (int)o;
            }
            set
            {
                ViewState["Opacity"] = value;
            }
        }


        /// <summary>
        /// Gets or sets color of the shadow.
        /// </summary>
        [
        NotifyParentProperty(true),
        DefaultValue(""),
        LocalizedDescription("LD_ExpandEffects_P_ShadowColor")
        ]
        public Color ShadowColor
        {
            get
            {
                object o = ViewState["ShadowColor"];
                // Unset falls back to LightGray although the DefaultValue attribute is empty, so
                // the designer may show a set value as default.
                return (o == null) 
                    ? Color.LightGray
                    : (Color)o;
            }
            set
            {
                ViewState["ShadowColor"] = value;
            }
        }


        /// <summary>
        /// Gets or sets width of the shadow. Measured in pixels.
        /// </summary>
        [
        NotifyParentProperty(true),
        LocalizedDescription("LD_ExpandEffects_P_ShadowWidth"),
        DefaultValue(0),
        ]
        public int ShadowWidth
        {
            get
            {
                object o = ViewState["ShadowWidth"];
                // A width of 0 leaves no visible shadow.
                return (o == null) ? 0 : (int)o;
            }
            set
            {
                ViewState["ShadowWidth"] = value;
            }
        }


		#region overriden methods
		/// <summary>
		/// Returns empty string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "";
		}
		#endregion


		#region implementation of IStateManager
		/// <summary>
		/// Stores of the view state.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState
		{
			get
			{
				if (_viewState == null) 
				{
					// The bag is made on first use; a case-sensitive StateBag keeps "Type" and
					// "type" apart.
					_viewState = new StateBag(false);
					// If TrackViewState ran before the bag existed, start tracking now so later
					// changes are saved.
					if (_isTrackingViewState) 
					{
						((IStateManager) _viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this._isTrackingViewState;
			}
		}

		void IStateManager.LoadViewState(Object savedState)
		{
			// Null saved state leaves the defaults in place and does not make an empty bag.
			if (savedState != null) 
			{
				((IStateManager) ViewState).LoadViewState(savedState);
			}
		}

		Object IStateManager.SaveViewState()
		{
			// Returning null when nothing was ever set keeps this object out of the page's view
			// state.
			if (_viewState != null) 
			{
				return ((IStateManager) _viewState).SaveViewState();
			}
			return null;
		}

		void IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;
			// A bag made later picks up tracking from the flag in the ViewState getter.
			if (_viewState != null) 
			{
				((IStateManager)_viewState).TrackViewState();
			}
		}
		#endregion // IStateManager implementation
    }
}
