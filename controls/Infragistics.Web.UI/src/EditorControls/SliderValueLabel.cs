using System;
using Infragistics.Collections;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;
namespace Infragistics.Web.UI.EditorControls
{
    /// <summary>
	///	<p class="body">A class that defines the properties of the SliderValueLabel UIElement objects.
	/// They determine how an SliderValueLabel element displays within an Slider at run time.
	///	</p>
	/// </summary>
	public class SliderValueLabel : ObjectBase
	{
		#region Member Properties
		/// <summary>
		/// These one-letter keys name each value in the stored state; each must stay unique, and
		/// renaming one makes state saved under the old key unreadable.
		/// </summary>
		private const String CssClassID = "A";
		private const String FormatID = "B";
		private const String LocationID = "C";
        private const String FloatHoverCssClassID = "D";
        private const String FloatCssClassID = "E";
		private const SliderValueLabelLocation DefaultLocation = SliderValueLabelLocation.Hidden;
#endregion Member Properties

		

#region Constructor

		/// <summary>
		/// The caller chooses whether the base starts tracking view state. When IsDataPossible is
		/// false, IsEmpty reports true whatever the properties hold.
		/// </summary>
		internal SliderValueLabel	(bool trackViewState) : base(trackViewState)
		{ }

#endregion Construction


#region Public Properties

#region CssClass

		/// <summary>
		/// <p class="body">Specifies the Style on which the editor is based. </p>
		/// </summary>
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderValueLabel_P_CssClass")]
		[DefaultValue("")]
		public string CssClass
		{
			get
			{
				// An unset class reads back as an empty string, which is what IsEmpty compares by
				// length.
				return this.GetValue<string>(CssClassID, string.Empty);
			}
			set
			{
				this.SetValue(CssClassID, value);
			}
		}

#endregion CssClass

#region FloatCssClass

		[DefaultValue("")]
		[NotifyParentProperty(true)]
		[LocalizedDescription("LD_SliderValueLabel_P_FloatCssClass")]
		public string FloatCssClass
		{
			get
			{
				return this.GetValue<string>(FloatCssClassID, string.Empty);
			}
			set
			{
				this.SetValue(FloatCssClassID, value);
			}
		}

#endregion FloatCssClass

#region FloatHoverCssClass

		[LocalizedDescription("LD_SliderValueLabel_P_FloatHoverCssClass")]
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		public string FloatHoverCssClass
		{
			get
			{
				return this.GetValue<string>(FloatHoverCssClassID, string.Empty);
			}
			set
			{
				this.SetValue(FloatHoverCssClassID, value);
			}
		}

#endregion FloatHoverCssClass

#region Format

		/// <summary>
		/// <p class="body">Specifies the format of the value label. </p>
		/// </summary>
		[Localizable(true)]
		[LocalizedDescription("LD_SliderValueLabel_P_Format")]
		[DefaultValue("")]
		[NotifyParentProperty(true)]
		public string Format
		{
			get
			{
				return this.GetValue<String>(FormatID, string.Empty);
			}
			set
			{
				this.SetValue(FormatID, value);
			}
		}

#endregion Format

#region Location

		/// <summary>
		/// <p class="body">Sets the ValueLabel's Location property to one of the predefined locations.</p>
		/// <p class="body">
		/// <UL TYPE="square">
		/// <LI><B>Hidden - Default</B></LI>
		/// </UL>
		/// </p>
		/// </summary>
		[LocalizedDescription("LD_SliderValueLabel_P_Location")]
		[NotifyParentProperty(true)]
		[DefaultValue(SliderValueLabelLocation.Hidden)]
		public SliderValueLabelLocation Location
		{
			get
			{
				// Location is stored as an int. An unset entry reads back as whichever enum member
				// has the value 0, not as DefaultLocation.
				return (SliderValueLabelLocation)this.GetValue<int>(LocationID, 0);
			}
			set
			{
				this.SetValue(LocationID, (int)value);
			}
		}

#endregion Location

#endregion Public Properties

#region Public Methods

		/// <summary>
		/// Indicates if the SliderValueLabel is empty
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEmpty
		{
			get
			{
				// If we're not tracking view state, then our data is going to be empty.
				// We need to return true in that case
				if (this.IsDataPossible == false)
					return true;

				// FloatCssClass takes no part in this test, so setting only that class still
				// reports the label as empty.
				return (this.CssClass.Length == 0						&&
						this.Format.Length == 0							&&
						this.FloatHoverCssClass.Length == 0				&&
						this.Location == SliderValueLabelLocation.Hidden);
			}
		}
		/// <summary>
		/// Returns a string representation of the SliderValueLabel
		/// </summary>
		/// <returns>A string value</returns>
		public override string ToString()
		{
			// An empty label shows as a blank string, so a designer can tell a set label from an
			// unset one.
			if (this.IsEmpty)
				return string.Empty;

			string returnValue = SR.GetString("LD_HasData");
			// The localized text is used only when the resource lookup gives a non-empty string.
			// Otherwise the fixed English text below is returned.
			if (returnValue != null && returnValue.Length > 0)
				return returnValue;

			return "(Has Data)";
		}

#endregion Public Methods
	}
	//	END CLASS DEFINITION

}
