using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    /// <summary>
    /// A collection of FooterCaption objects, all of which represent the text content of the footer band.
    /// </summary>
    public class FooterCaptionCollection : FieldCaptionCollection
    {
        public FooterCaptionCollection(FieldCollection fields) : base(fields)
        {
        }

        protected override string NodeName
        {
            get { return "Footer"; }
        }

        /// <summary>
        /// The indexer gives null for an index out of range, so that case throws
        /// NullReferenceException here rather than ArgumentOutOfRangeException.
        /// </summary>
        protected override FieldCaption GetItem(int index)
        {
            return this.Fields[index].FooterCaption;
        }
    }
}
