using System;
using System.ComponentModel;
using Infragistics.Web.UI.EditorControls;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// A class wrapper around the <see cref="WebTextEditor"/> class. Used by the <see cref="UltraGridColumn"/> class.
	/// </summary>
	/// <seealso cref="UltraGridColumn.Editor"/>
	/// <seealso cref="UltraGridColumn.EditorID"/>
	public class TextEditorProvider : EditorProvider<WebTextEditor>
	{
		#region Constants

		/// <summary>
		/// Index into the PropertyValues collection; it must stay below PropCount.
		/// </summary>
		private const int ExitEditModeOnEnterPropertyId = 1;

		#endregion //Constants

		#region Constructor

		/// <summary>
		/// Creates a new instance of the TextEditorProvider.
		/// </summary>
		public TextEditorProvider()
		{
		}

		/// <summary>
		/// Creates a new instance of the TextEditorProvider.
		/// </summary>
		/// <param name="id"></param>
		public TextEditorProvider(string id)
		{
			// A null or empty id leaves ID unset rather than assigning an empty string.
			if (id != null && id.Length > 0)
			{
				this.ID = id;
			}
		}
		#endregion //Constructor


		#region Properties

		#region Overridden Base Class Methods
		/// <summary>
		/// Returns true if the editor is compatible with editing a column of the specified type.
		/// </summary>
		/// <param name="t">The type of the column being edited.</param>
		/// <returns></returns>
		protected override bool CanEditType( Type t )
		{
			// Matches on the full type name, so only System.String qualifies; a null type throws
			// here.
			System.String typeName = t.FullName;
			switch (typeName)
			{
				case "System.String":
					return true;
				default:
					return false;
			}
		}
		#endregion //#region Overridden Base Class Methods

		#region Base Class Overrides

		#region ClientObjectClassName

		/// <summary>
		/// Returns the name of the javascript type that the client-side component should use
		/// to create the client-side equivalent to this object when serialized over.
		/// </summary>
		protected override String ClientObjectClassName
		{
			get
			{
				return "Infragistics.Web.UI.TextEditorProvider";
			}
		}
		#endregion //ClientObjectClassName

		#region PropCount
		/// <summary>
		/// Number of properties managed in the PropertyValues collection.
		/// </summary>
		protected override int PropCount
		{
			get
			{
				// Sized to hold the slot at ExitEditModeOnEnterPropertyId; raising that index
				// requires raising this count.
				return 2;
			}
		}
		#endregion //PropCount

		#endregion //Base Class Overrides

		#region ExitEditModeOnEnter
		
		/// <summary>
		/// Gets/Sets whether the the cell is exited and its value committed when the 
		/// enter key is pressed while the cell is in edit mode.
		/// </summary>
		[DefaultValue(true)]		
		[NotifyParentProperty(true)]
        public Boolean ExitEditModeOnEnter
        {
            get
            {
                // True is returned while nothing has been stored, matching the DefaultValue
                // attribute.
                return GetValue(ExitEditModeOnEnterPropertyId, true);
            }
            set
            {
                SetValue(ExitEditModeOnEnterPropertyId, value);
            }
        }
		#endregion //ExitEditModeOnEnter
		
		#endregion //Properties

	}
}
