using System;
using System.Collections.Generic;

namespace Infragistics.Web.UI.Framework
{
    /// <summary>
    /// The custom AJAX service response
    /// </summary>
    public class CustomAJAXResponse
    {
        private string _message;
        private string _tag;
        /// <summary>
        /// Created on first read of AdditionalProperties, so an unused response never allocates a
        /// dictionary.
        /// </summary>
        private Dictionary<string, object> _additionalProperties = null;

		/// <summary>
		/// Get or sets the message of the custom AJAX response.
		/// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

		/// <summary>
		/// Get or sets the tag of the custom AJAX response.
		/// </summary>
        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

		/// <summary>
		/// Get additional data of the custom AJAX response.
		/// </summary>
        public Dictionary<string, Object> AdditionalProperties
        {
            get
            {
                if (this._additionalProperties == null)
                {
                    this._additionalProperties = new Dictionary<string, object>();
                }

                return this._additionalProperties;
            }
        }

		/// <summary>
		/// Checks if the response is empty.
		/// </summary>
		/// <returns>True if the response is empty otherwise false.</returns>
        public bool IsEmpty()
        {
            // Reads the field rather than the property so that the check does not create the
            // dictionary; a null or an empty dictionary both count as empty.
            return
                string.IsNullOrEmpty(this._message) &&
                string.IsNullOrEmpty(this._tag) &&
                (this._additionalProperties == null || this._additionalProperties.Count == 0);
        }
    }
}
