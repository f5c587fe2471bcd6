/*
 * Keeps the settings of a client-side object in a state bag keyed by short string ids. The bag is
 * created on first access and persisted through the IStateManager members. Typed GetValue
 * overloads read an entry and fall back to the caller's default when it is missing or of another
 * type, and SetValue writes it and raises the OnPropertyChange hook. The explicit interface
 * members forward to protected virtuals, so a subclass can wrap the saved state with extra parts.
 * ToOption renders the object for client script and is empty unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Collections;
using System.Drawing;
using System.ComponentModel;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>
	/// Class that represents objects that relate to control's client behavior.
	/// </summary>
	public class ClientObjectBase : System.Web.UI.IStateManager, IJQueryOption
	{
		/// <summary>
		/// Null until first accessed through ViewState; HasViewState and IsDataPossible tell
		/// whether it exists.
		/// </summary>
		private StateBag _viewState;
		internal ClientControlMain _control;
		internal ClientObjectCollection _owner;

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsEmpty
		{
			get
			{
				// True when no bag exists or it holds no entries; a property explicitly set to its
				// default value still counts as data, since SetValue stores it.
				return !this.IsDataPossible;
			}
		}

		/// <summary>
		/// Encodes a value for a single- or double-quoted script string: quotes, backslashes,
		/// control characters, markup characters and the line and paragraph separators become
		/// \u escapes.
		/// </summary>
		protected static string EncodeJsString(string value)
		{
			if (String.IsNullOrEmpty(value))
				return value;

			System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (c < ' ' || c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' ||
					c == '&' || c == '\u2028' || c == '\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		public ClientObjectBase() { }

		/// <summary>
		/// Initializes a new instance of the ClientObjectBase class.
		/// </summary>
		public ClientObjectBase(bool trackViewState)
		{
			// Starting tracking here creates the bag at once, so HasViewState is true before any
			// value is set.
			if (trackViewState) { this.TrackViewState(); }
		}

		/// <summary>
		/// Gets the state bag for ClientObjectBase.
		/// </summary>
		protected StateBag ViewState
		{
			get
			{
				// Any read, including a GetValue call or the IsTrackingViewState query, creates
				// the bag, after which HasViewState reports true.
				if (this._viewState == null)
				{
					this._viewState = new StateBag();
				}
				return this._viewState;
			}
		}

		protected bool HasViewState
		{
			get
			{
				return this._viewState != null;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
                return ((IStateManager)ViewState).IsTrackingViewState;
			}
		}

		internal ClientObjectCollection OwnerCollection
		{
			get
			{
				return this._owner;
			}
			set
			{
				this._owner = value;
			}
		}

		internal ClientControlMain Control
		{
			get
			{
				return this._control;
			}
			set
			{
				this._control = value;
			}
		}

		#region State Management

		/// <summary>
		/// Loads the state of a ClientObjectBase for representation in the ClientObjectBase class.
		/// </summary>        
		/// <param name="savedState">The saved state of the controls in a ClientObjectBase</param>
		protected virtual void LoadViewState(object savedState) { ((IStateManager)this.ViewState).LoadViewState(savedState); }

		void IStateManager.LoadViewState(object savedState) { this.LoadViewState(savedState); }

		/// <summary>
		/// Saves the state of a ClientObjectBase.
		/// </summary>
		/// <returns>Returns the state of the controls in ClientObjectBase to be saved to ViewState</returns>
		protected virtual object SaveViewState() { return ((IStateManager)this.ViewState).SaveViewState(); }

		object IStateManager.SaveViewState() { return this.SaveViewState(); }

		/// <summary>
		/// Tracks changes to the state of a ClientObjectBase.
		/// </summary>
		protected virtual void TrackViewState() { ((IStateManager)this.ViewState).TrackViewState(); }

		void IStateManager.TrackViewState() { this.TrackViewState(); }

		#endregion //State Management


		#region ViewState utility methods

		protected internal virtual bool HasValue(string id)
		{
			return this.ViewState[id] != null;
		}


		// Called as GetValue<T>(id, default) by the upload and video player objects.
		protected internal T GetValue<T>(string id, T def)
		{
		    // Routes through the object overload, so a missing entry yields def, and a stored
		    // value of another type yields def as well.
		    object val = GetValue(id, (object)def);
		    return val is T ? (T)val : def;
		}

		protected internal virtual object GetValue(string id, object def)
		{
			object val = this.ViewState[id];

			if (val == null) return def;

			return val;
		}


        protected internal virtual string GetValue(string id, string def)
        {
            object val = this.ViewState[id];

            if (!(val is string)) return def;

            return (string)val;
        }


        protected internal virtual int GetValue(string id, int def)
        {
            object val = def;

            try
            {
                object o = this.ViewState[id];

                if (o != null)
                {
                    // Unboxing needs a boxed int exactly; a stored long or string throws
                    // InvalidCastException, which is caught so the default is returned.
                    val = (int)o;
                }

            }
            catch (System.InvalidCastException)
            {
            }

            return (int)val;
        }

		protected internal virtual double GetValue(string id, double def)
		{
			object val = this.ViewState[id];

			if (!(val is double)) return def;

			return (double)val;
		}

		protected internal virtual bool GetValue(string id, bool def)
		{
			object val = this.ViewState[id];

			if (!(val is bool)) return def;

			return (bool)val;
		}

		protected internal virtual DateTime GetValue(string id, DateTime def)
		{
			object val = this.ViewState[id];

			if (!(val is DateTime)) return def;

			return (DateTime)val;
		}

		protected internal virtual TimeSpan GetValue(string id, TimeSpan def)
		{
			object val = this.ViewState[id];

			if (!(val is TimeSpan)) return def;

			return (TimeSpan)val;
		}

		protected internal virtual Color GetValue(string id, Color def)
		{
			object val = this.ViewState[id];

			if (!(val is Color)) return def;

			return (Color)val;
		}

        protected internal virtual Guid GetValue(string id, Guid def)
        {
            object val = this.ViewState[id];

            if (!(val is Guid)) return def;

            return (Guid)val;
        }

		protected internal virtual System.Web.UI.WebControls.Unit GetValue(string id, System.Web.UI.WebControls.Unit def)
		{
			object val = this.ViewState[id];

			if (!(val is System.Web.UI.WebControls.Unit)) return def;

			return (System.Web.UI.WebControls.Unit)val;
		}

		/// <summary>
		/// Stores the value even when it equals the default, which makes IsDataPossible true, and
		/// notifies on every call.
		/// </summary>
		protected virtual void SetValue(string id, object value)
		{
			this.ViewState[id] = value;
			this.OnPropertyChange(id, value);
		}

		protected virtual void SetValue(string id, object value, object defaultValue)
		{
			object originalValue = this.ViewState[id];

			this.ViewState[id] = value;

			// Notifies only on a real change: against the stored value if there is one, otherwise
			// against defaultValue. Example: nothing stored, default 1000, value 1000 gives no
			// call; value 500 gives one.
			if ((originalValue != null && !originalValue.Equals(value)) ||
				(originalValue == null && (defaultValue == null ? value != null : !defaultValue.Equals(value))))
			{
				this.OnPropertyChange(id, value);
			}
		}

		/// <summary>
		/// Does nothing here; subclasses override it to react to changes, and Reset calls it with a
		/// null id and value.
		/// </summary>
		protected virtual void OnPropertyChange(string id, object value)
        {
		}

        protected virtual void OnPropertyChange(int index, object value)
        {
        }
		#endregion

		#region Data Related

        internal bool IsDataPossible
		{
			get
			{
				return this.HasViewState && this.ViewState.Count > 0;
			}
		}

		internal virtual void Reset()
		{
			// Nothing is cleared or signalled when no data is stored.
			if( this.IsDataPossible )
			{
				this._viewState.Clear();
                this.OnPropertyChange(null, null);	// set default
			}
		}

		internal void SetDirty()
		{
			if (this.HasViewState)
			{
				// Marking every key dirty makes the bag save entries that were set before tracking
				// began; collections call this after tracking an added item and before a full
				// save.
				System.Collections.ICollection list = this._viewState.Keys;

				foreach (string item in list)
				{
					this._viewState.SetItemDirty(item, true);
				}
			}

		}

		#endregion //Data Related


		protected virtual string ToOption()
        {
            // Subclasses override this to build a script object literal.
            return string.Empty;
        }

		string IJQueryOption.ToOption()
		{
			return this.ToOption();
		}

	}
}
