/*
 * Summary stores one grid summary: its summary type, custom summary name and CSS class are kept
 * through keyed GetValue/SetValue calls, while the computed value and its format string sit in
 * plain fields. The ICollectionObject callbacks record or clear the owning Summaries collection.
 * When the summary is added to a collection that is tracking view state, they also start tracking
 * here and mark every stored entry dirty. SaveClientProperties sends type, name, value and format
 * string to the client. A DateTime value is sent as a serialized tilde-joined string of its parts,
 * with a flag set so the client knows to convert it back.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.ComponentModel;
using System.Collections;

using Infragistics.Web.UI.Framework;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Reflection;
using System.Web.UI.Design;
using Infragistics.Web.UI;

namespace Infragistics.Web.UI.GridControls
{
    #region Summaries summary class
    /// <summary>
    /// Represnts a grid summary.
    /// </summary>
    public class Summary : ObjectBase, ICollectionObject
    {
        #region Private fields & consts
        /// <summary>
        /// Keys under which the public properties store their values via GetValue/SetValue.
        /// </summary>
        private const string CSSCLASS = "P0";
        private const string SUMMARYTYPE = "P1";
        private const string FORMATSTRING = "P2";
        private const string SUMMARYNAME = "P3";
        
        // hold on to the owner summaries collection and update it if the summary is removed or added
        private Summaries _ownerCollection;
        /// <summary>
        /// Unlike the public properties, these fields are not written through SetValue;
        /// SaveClientProperties sends both to the client.
        /// </summary>
        private Object _value;
        private String _formatStr;
		#endregion //Private fields & consts

		#region Public member
		/// <summary>
		/// 	Get or set the type of summary that is applied to the column
		/// </summary>
		[LocalizedDescription("LD_P_SummaryType")]
        [DefaultValue(typeof(SummaryType), "Count")]
        public SummaryType SummaryType
        {
            // An unset value reads as SummaryType.Count, matching the DefaultValue attribute.
            get { return (SummaryType)this.GetValue(SUMMARYTYPE, SummaryType.Count); }
            set { this.SetValue(SUMMARYTYPE, value); }
        }

        /// <summary>
        ///    Gets or sets the name of the custom summary.
        /// </summary>
        [LocalizedDescription("LD_P_CustomSummaryName")]
        [DefaultValue("")]
        public String CustomSummaryName
        {
            get { return this.GetValue(SUMMARYNAME, String.Empty); }
            set { this.SetValue(SUMMARYNAME, value); }
        }

        /// <summary>
        ///    Gets or sets the CSS class that will be applied to the summary element. (Note: CSS Classes used to style the summmary element
        ///     will NOT be applied/produce and UpdateVersion changes because this will cause it to lose its value every postback.)
        /// </summary>
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string CssClass
        {
            get { return this.GetValue(CSSCLASS, ""); } 
            set { this.SetValue(CSSCLASS, value); } 
        }
		#endregion //Public member

		#region Properties

		/// <summary>
        /// Gets the owner collection which is the Summaries collection.
        /// </summary>
        private Summaries OwnerCollection
        {
            get { return _ownerCollection; }
        }

        #endregion // Properties

        #region Internal properties

        internal object Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        internal String FormatString
        {
            get { return this._formatStr; }
            set { this._formatStr = value; }
        }
        #endregion // Internal properties

        #region ICollectionObject Members

        string ICollectionObject.GetObjectType()
        {
            return "Summary";
        }

        void ICollectionObject.OnRemovedFromCollection(ObjectCollection owner)
        {
            // With no owner, Index reports -1.
            _ownerCollection = null;
        }

        void ICollectionObject.OnAddedToCollection(ObjectCollection owner)
        {
            // If the owner is not a Summaries collection, the cast yields null and Index reports
            // -1.
            _ownerCollection = owner as Summaries;

            // Values set before the summary joined a tracking collection would otherwise count as
            // unchanged and not be saved, so every existing entry is marked dirty here.
            if (((IStateManager)owner).IsTrackingViewState)
            {
                TrackViewState();
                ((ICollectionObject)this).SetDirty();
            }
        }

        void ICollectionObject.SetDirty()
        {
            System.Collections.ICollection c = this.ViewState.Keys;
            // Dirtying each existing key makes the whole stored state part of the next view-state
            // save.
            foreach (string item in c)
            {
                this.ViewState.SetItemDirty(item, true);
            }
        }

        int ICollectionObject.Index
        {
            get 
            { 
                if(this.OwnerCollection != null)
                    return this.OwnerCollection.IndexOf(this); 
                return -1;
            }
        }
        #endregion // ICollectionObject Members 

        #region Public virtual methods

        protected override void SaveClientProperties()
        {
            WriteClientOnlyProperty("type", this.SummaryType);
            WriteClientOnlyProperty("cusName", this.CustomSummaryName);
            
                    
            // Null and DBNull both fall to the final branch, which writes Value unchanged with the
            // conversion flag false.
            if (Value != null && Value != DBNull.Value)
            {
                Type tp = Value.GetType();
                if (typeof(DateTime).IsAssignableFrom(tp) || typeof(DateTime?).IsAssignableFrom(tp))
                {
                    // The parts come from ToString without padding, so a 5-minute time gives "5",
                    // not "05", and months are 1-based, giving seven fields such as
                    // "...~4~3~9~5~7~250".
                    DateTime dtm = (DateTime)Value;
                    String jsOutp = String.Format("{0}~{1}~{2}~{3}~{4}~{5}~{6}",
                        dtm.Year.ToString(),
                        dtm.Month.ToString(),
                        dtm.Day.ToString(),
                        dtm.Hour.ToString(),
                        dtm.Minute.ToString(),
                        dtm.Second.ToString(),
                        dtm.Millisecond.ToString()
                    );
                    // The joined string is serialized before writing, and the true flag marks it
                    // as a date the client must rebuild.
                    WriteClientOnlyProperty("sumVal", BaseGrid.JavaScriptSerializer.Serialize(jsOutp));
                    WriteClientOnlyProperty("sumValDtConv", true);
                }
                else
                {
                    // Non-date values are written as they are, with the flag false so the client
                    // uses them directly.
                    WriteClientOnlyProperty("sumVal", Value);
                    WriteClientOnlyProperty("sumValDtConv", false);
                }
            }
            else
            {
                WriteClientOnlyProperty("sumVal", Value);
                WriteClientOnlyProperty("sumValDtConv", false);
            }
            WriteClientOnlyProperty("formStr", FormatString);
            // The base implementation runs after this class's own client properties have been
            // written.
            base.SaveClientProperties();
        }
        #endregion // Public virtual methods
    }
    #endregion // Summaries summary class
}
