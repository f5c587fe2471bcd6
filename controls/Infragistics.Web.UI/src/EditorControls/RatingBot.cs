/*
 * Connects a WebRating control to its client-side script. It registers the script files, writes
 * the control's settings as client-only properties, and on postback reads the client's state back.
 * A submitted rating change is parsed from a pipe-separated string, applied to the control's Value
 * at once and queued in EventList; RaisePostDataChangedEvent later replays that queue through
 * OnRated. The rating image's state travels in the client object list, so SaveClientObjects and
 * LoadClientObjects must keep the same order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.Drawing.Design;
using Infragistics.Web.UI.Framework;
using System.Web;


namespace Infragistics.Web.UI.EditorControls
{
	/// <summary>
	/// Integration bot for WebRating type clients
	/// </summary>
    public class RatingBot : RunBot
    {
        #region Member
        WebRating _webRating;
        #endregion Member

		/// <summary>
		/// RatingBot constructor.
		/// </summary>
		/// <param name="iControlMain">IControlMain</param>
        public RatingBot(IControlMain iControlMain)
            : base(iControlMain)
        {
			// The as cast gives null when the main control is not a WebRating. Every later member
			// dereferences _webRating, so this bot works only with WebRating owners.
			_webRating = iControlMain as WebRating;
        }

		/// <summary>
		/// Poulates the script descriptor.
		/// </summary>
		/// <param name="descriptor"></param>
        protected internal override void PopulateScriptDescriptor(System.Web.UI.ScriptBehaviorDescriptor descriptor)
        {
            base.PopulateScriptDescriptor(descriptor);
            // These values are set after the base call, so they replace whatever the base put in
            // Name and Type.
            descriptor.Name = this.Control.ID;
            descriptor.Type = "Infragistics.Web.UI.WebRating";
        }

		/// <summary>
		/// Registers the scripts.
		/// </summary>
		/// <param name="scriptReferences"></param>
        protected override void RegisterScripts(List<ScriptReference> scriptReferences)
        {
            scriptReferences.Add(ResolveScriptReference(
              "Infragistics.Web.UI.SharedScripts",
              "Infragistics.Web.UI.SharedScripts_obf",
              "igAnimation.js"));

            scriptReferences.Add(ResolveScriptReference(
              WebRatingAssemblyRef.WebRatingFolder,
              WebRatingAssemblyRef.WebRatingFolder_release,
              WebRatingAssemblyRef.WebRating));

            // The extension script is added only when HTML5 rendering resolves to true. When it is
            // added, it comes after the shared and main rating scripts.
            if ( _webRating.EnableHtml5RenderingResolved ) {
                scriptReferences.Add(ResolveScriptReference(
                  WebRatingAssemblyRef.WebRatingFolder,
                  WebRatingAssemblyRef.WebRatingFolder_release,
                  WebRatingAssemblyRef.WebRatingEx));
            }
        }

		/// <summary>
		/// Saves the client properties.
		/// </summary>
        protected override void SaveClientProperties()
        {
            this.WriteClientOnlyProperty("wrmv", _webRating.MinimumValue);
            this.WriteClientOnlyProperty("wree", _webRating.Enabled);
            this.WriteClientOnlyProperty("wro", (int)_webRating.Orientation);
            // The same key holds the item count in both branches. Custom ratings use the number of
            // custom images instead of ItemCount.
            if (!_webRating.IsCustom)
            {
                this.WriteClientOnlyProperty("wrni", _webRating.ItemCount);
            }
            else
            {
                this.WriteClientOnlyProperty("wrni", _webRating.CustomImages.Count);
            }

            // The tooltip list is built from the custom images and depends on the fill direction.
            this.WriteClientOnlyProperty("writ", _webRating.CustomImages.ToolTips(_webRating.FillDirection));
            this.WriteClientOnlyProperty("wriv", _webRating.CustomImages.Values);
			this.WriteClientOnlyProperty("wrih", _webRating.ImageHeight);
			this.WriteClientOnlyProperty("wriw", _webRating.ImageWidth);
            this.WriteClientOnlyProperty("wrfd", _webRating.FillDirection);
            this.WriteClientOnlyProperty("wrt", _webRating.ToolTip);
            this.WriteClientOnlyProperty("wrtf", _webRating.RatingImage.ToolTipFormat);
            this.WriteClientOnlyProperty("wrf", StyleBot.GetStyleClassString(6));
			this.WriteClientOnlyProperty("wrea", _webRating.EnableAnimations);
            this.WriteClientOnlyProperty("wrti", _webRating.TabIndex);
            this.WriteClientOnlyProperty("wrfc", _webRating.EnableFocusOnClick);
            this.WriteClientOnlyProperty("wre", StyleBot.GetStyleClassString(7));

            this.WriteClientOnlyProperty("wrh5", _webRating.EnableHtml5RenderingResolved);

            // Orientation picks the style class. LeftToRight uses class 4, and every other
            // orientation uses class 5.
            if ( _webRating.EnableHtml5RenderingResolved ) {
                if ( _webRating.Orientation == Orientation.LeftToRight ) {
                    this.WriteClientOnlyProperty("wrsc", StyleBot.GetStyleClassString(4));
                } else {
                    this.WriteClientOnlyProperty("wrsc", StyleBot.GetStyleClassString(5));
                }

                // Custom CSS classes are written only for custom ratings that use HTML5 rendering.
                // The first two calls follow Enabled, but the third always passes false.
                if ( _webRating.IsCustom ) {
                    WriteClientOnlyProperty("wriic", _webRating.CustomImages.CssClasses( 0, _webRating.Enabled ));
                    WriteClientOnlyProperty("wrisc", _webRating.CustomImages.CssClasses( 1, _webRating.Enabled ));
                    WriteClientOnlyProperty("wrihc", _webRating.CustomImages.CssClasses( 2, false ));
                }
            }

            // The base properties are written after all the rating-specific ones.
            base.SaveClientProperties();
        }

		/// <summary>
		/// Saves the client objects.
		/// </summary>
		/// <param name="propertyObjectList">ArrayList</param>
        protected override void SaveClientObjects(ArrayList propertyObjectList)
        {
            // The base objects go first and RatingImage is appended after them. LoadClientObjects
            // expects RatingImage at exactly that next slot.
            base.SaveClientObjects(propertyObjectList);
            propertyObjectList.Add(_webRating.RatingImage);
        }

        protected override int PropCount
        {
            get { return 8; }
        }

		/// <summary>
		/// Loads the client objects.
		/// </summary>
		/// <param name="objects"></param>
		/// <returns></returns>
        protected override int LoadClientObjects(object[] objects)
        {
            // The base returns the index just past its own objects, and that slot holds
            // RatingImage's state. Returning nextIndex + 1 lets any further reader continue after
            // it.
            int nextIndex = base.LoadClientObjects(objects);
            ((IClientState)_webRating.RatingImage).LoadClientState(objects[nextIndex] as object[]);
            return nextIndex + 1;
        }

		/// <summary>
		/// Loads the transaction list.
		/// </summary>
		/// <param name="deferLoadPostDataProcessing"></param>
        protected override void LoadTransactionList(bool deferLoadPostDataProcessing)
        {          
            // The control's own transactions load first. RatingImage then loads its list with
            // false, whatever the caller passed.
            base.LoadTransactionList(deferLoadPostDataProcessing);
            ((IClientState)_webRating.RatingImage).LoadTransationList(false);
        }

 
		/// <summary>
		/// Loads the additional client state.
		/// </summary>
		/// <param name="state"></param>
        protected override void LoadAdditionalClientState(object state)
        {
            // Only string state is handled. Any other type, or null, leaves the value unchanged
            // and queues no event.
            string str = state is string ? (string)state : null;
            if (str == null) return;

            // The expected form is "value|changed". For example, "3.5|True" gives val 3.5 and
            // changed true. RemoveEmptyEntries drops empty parts, so input with fewer than two
            // non-empty parts makes ary[1] throw.
            string[] ary = str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            bool changed = bool.Parse(ary[1]);
            // The number is parsed with the invariant culture, so it needs a '.' decimal separator
            // whatever the server culture is.
            double val = double.Parse(ary[0], System.Globalization.CultureInfo.InvariantCulture);
            // The old value is captured before it is overwritten, so the event args can carry both
            // values.
            double oldVal = _webRating.Value;

            if (changed)
            {
                EventList.Add(new Pair("value", new RatingRatedEventArgs(oldVal, val)));
                // Value takes the submitted value here. Whatever changes it afterwards
                // goes through the queued RatingRatedEventArgs, which carries both the new and the
                // old value.
                _webRating.Value = val;
            }
        }

		/// <summary>
		/// Raises the PostDataChangedEvent.
		/// </summary>
        protected override void RaisePostDataChangedEvent()
        {
            // Only entries keyed "value" raise Rated, once per queued entry and in queue order. If
            // Second is not a RatingRatedEventArgs, the as cast passes null to OnRated.
            foreach (Pair pair in EventList) 
			{
                if ((string)pair.First == "value")
                {
                    _webRating.OnRated(pair.Second as RatingRatedEventArgs);
                }
            }
        }


		/// <summary>
		/// Returns the AppStyleInfo.
		/// </summary>
		/// <returns></returns>
        protected override Infragistics.Web.UI.Framework.AppStyling.AppStyleInfo AppStyleInfo()
        {
            // Role names for app styling. Only Control has 0 in the second argument; the rest use
            // -1. ControlFocus and ControlDisabled are the only roles with 1 in the last argument.
            var roleInfo = new Infragistics.Web.UI.Framework.AppStyling.RoleInfo[]
            {
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("Control", 0, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("EmptyContainer", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("SelectedContainer", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("HoveredContainer", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ImageSpan", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ImageSpanVert", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ControlFocus", -1, null, 1),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("EmptyImg", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("SelectedImg", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("HoveredImg", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("DisabledEmptyImg", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("DisabledSelectedImg", -1, null, 0),
            new Infragistics.Web.UI.Framework.AppStyling.RoleInfo("ControlDisabled", -1, null, 1)
            };

            // The style info names the control, its stylesheet file and the "igr_" class prefix.
            return new Infragistics.Web.UI.Framework.AppStyling.AppStyleInfo("WebRating", "ig_rating.css","igr_", roleInfo);
        }
    }
}
