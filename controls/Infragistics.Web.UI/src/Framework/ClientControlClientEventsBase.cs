namespace Infragistics.Web.UI.Framework {
    using System;
    using System.Reflection;
    using System.Collections;
    using System.Web.UI;

    /// <summary>
    /// Serves as a base class for client event classes.
    /// </summary>
    public abstract class ClientControlClientEventsBase : ClientObjectBase {

        #region Member Variables

        /// <summary>
        /// Number of client event properties defined by the base class.
        /// </summary>
        protected const int NumberOfProperties = 0;

        /// <summary>
        /// Handler values are emitted raw as "name:value", so these characters are rejected. They
        /// would split the option list or start an inline expression, which means only plain
        /// function names such as "onEnded" are accepted.
        /// </summary>
        private static char[] _illegalChars = new char[] { ' ', ',', ';', ':', '\'', '"', '(', '[' };
        /// <summary>
        /// Event names in index order. The integer ids passed to GetProperty and SetProperty are
        /// positions in this list, so names must be added in the same order as the derived class's
        /// id constants.
        /// </summary>
        private ArrayList _nameList = new ArrayList();

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Represents an instance of <see cref="ClientControlClientEventsBase"/>.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="trackViewState"></param>
        protected ClientControlClientEventsBase(ClientControlMain owner, 
                                                bool trackViewState) : base(trackViewState) {
            // _control is declared in the base class.
            this._control = owner;
        }

        #endregion //Constructor

        #region Protected Methods

        /// <summary>
        /// Adds names of properties to the list.
        /// </summary>
        /// <param name="propNames"></param>
        protected void AddNames(string[] propNames) {

            for (int i = 0; i < propNames.Length; i++) {
                this._nameList.Add(propNames[i]);
            }
        }

        /// <summary>
        /// Returns list of names of client events within the instance of <see cref="ClientControlClientEventsBase"/>
        /// </summary>
        /// <returns></returns>
        protected virtual ArrayList GetClientEventNameList() {
            return this._nameList;
        }

        /// <summary>
        /// Overridable method used to return the client event options
        /// which should be sent to client initialization script.
        /// </summary>
        /// <returns></returns>
        protected override string ToOption() {
            // Returns nothing at all when no handler is set, so the client gets no empty events
            // object.
            if (this.IsEmpty) {
                 return string.Empty;
            } 
            
            Type t = this.GetType();
            string result = string.Empty;
            

            foreach (string propName in GetClientEventNameList()) {

                // Reflection reads the public property named after each event, so every name in
                // the list must have a matching public property. Otherwise GetProperty returns
                // null and this line throws.
                string value = t.GetProperty(propName).GetValue(this, null).ToString();

                if (!string.IsNullOrEmpty(value)) {

                    if (result.Length > 0) {
                        result += ",";
                    }

                    // CDDelegate methods on the client are camel-cased.
                    result += string.Format(
                        "{0}:{1}", (propName[0].ToString().ToLower() + propName.Substring(1)), value);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the string from the entry in ViewState at the specified index.
        /// </summary>
        /// <param name="id">The zero-based index of the property to return.</param>
        /// <returns></returns>
        protected string GetProperty(int id) {

            ArrayList nameList = GetClientEventNameList();

            // The id is the position in the name list. Anything outside 0 to Count-1 throws
            // instead of reading a wrong key.
            if (id >= nameList.Count || id < 0)
                throw new ArgumentException(
                    String.Format(SR.GetString("LE_CE_GetProperty"), id));


            // The event name itself is the view-state key, and an unset event reads as an empty
            // string.
            return GetValue((string)nameList[id], string.Empty);
        }

        /// <summary>
        /// Sets the string in state bag at specified index.
        /// </summary>
        /// <param name="id">The zero-based index of the property to set.</param>
        /// <param name="value"></param>
        protected void SetProperty(int id, string value) {

            ArrayList nameList = GetClientEventNameList();

            if (id >= nameList.Count || id < 0)
                throw new ArgumentException(
                    String.Format(SR.GetString("LE_CE_SetProperty"), id));

            // Trimming happens before the character check, so surrounding spaces are accepted and
            // stripped. A null value throws NullReferenceException here.
            value = value.Trim();

            if (value.IndexOfAny(_illegalChars) >= 0)
                throw new ArgumentException(SR.GetString("LE_CE_InvalidChars"), value);

            // An empty string passes the check and is stored, and it then counts as unset for
            // IsEmpty and ToOption.
            base.SetValue((string)nameList[id], value);
        }

        #endregion //Protected Methods

        #region Public Properties

        /// <summary>
        /// Gets a Boolean value indicating whether the instance contains non-empty values.
        /// </summary>
        public override bool IsEmpty {
            get {

                ArrayList nameList = GetClientEventNameList();
                int i = nameList.Count;

                // Scans from the last index down and stops at the first handler that is set.
                while (i-- > 0) {
                    if (this.GetProperty(i).Length > 0)
                        return false;
                }

                return true;
            }
        }

        #endregion //Public Properties

        #region Overridden

        /// <summary>
        /// Returns a user-friendly string representation of the object.
        /// Used by the CollectionEditor to display each object in collection.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {

            if (this.IsEmpty) {
                return string.Empty;
            } else {
                string hasData = SR.GetString("LD_HasData");
                // Unlike the other ToString overrides, this one still returns an empty resource
                // string, and only null falls back.
                return hasData != null ? hasData : "(Has Data)";
            }
        }

        #endregion //Overridden
    }
}
