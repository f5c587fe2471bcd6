/*
 * Caption collection over a field collection that returns each field's HeaderCaption and uses
 * "Header" as its node name.
 */
using Infragistics.Web.UI.GridControls;

namespace Infragistics.Web.UI.GridControls
{
    public class HeaderCaptionCollection : FieldCaptionCollection
    {
        public HeaderCaptionCollection(FieldCollection fields)
            : base(fields)
        {
        }

        protected override string NodeName
        {
            get { return "Header"; }
        }

        protected override FieldCaption GetItem(int index)
        {
            return Fields[index].HeaderCaption;
        }
    }
}
