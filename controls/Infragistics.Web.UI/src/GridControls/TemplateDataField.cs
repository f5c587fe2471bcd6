/*
 * A grid field whose cells, header and footer come from ASP.NET templates rather than formatted
 * values. The four templates live in plain fields, and CopyTemplatesTo hands them to another
 * template field. FormattedString gives no text because the content comes from the templates.
 * SaveClientProperties adds a client-only "tmpl" flag so the client knows the column is templated.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web;
using  System.Web.UI.WebControls ;
using  Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
    public class TemplateDataField : GridField
    {
        /// <summary>
        /// Null means no template of that kind has been set. These fields are not kept in the base
        /// property store, and CopyTemplatesTo copies them separately.
        /// </summary>
        ITemplate _itemTemplate = null;
        ITemplate _alternatingItemTemplate = null;
        ITemplate _headerTemplate = null;
        ITemplate _footerTemplate = null;

        #region Constructors
        public TemplateDataField()
        {
        }

        public TemplateDataField(bool trackViewState)
            :
            base(trackViewState)
        {
        }

        #endregion

        #region Templates
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
        public ITemplate ItemTemplate
        {
            get
            {
                return _itemTemplate;
            }
            set
            {
                _itemTemplate = value;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
        public ITemplate AlternatingItemTemplate
        {
            get
            {
                return _alternatingItemTemplate;
            }
            set
            {
                _alternatingItemTemplate = value;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
        public ITemplate HeaderTemplate
        {
            get
            {
                return _headerTemplate;
            }
            set
            {
                _headerTemplate = value;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
        public ITemplate FooterTemplate
        {
            get
            {
                return _footerTemplate;
            }
            set
            {
                _footerTemplate = value;
            }
        }
        #endregion Templates


        /// <summary>
        /// Base properties are copied first and then the templates. When the target is a
        /// BoundDataField, its DataFieldName is set to this field's Key, so the bound copy reads
        /// data under the same name.
        /// </summary>
        public override void CopyPropertiesTo(ControlDataField controlDataField)
        {
            base.CopyPropertiesTo(controlDataField);
            CopyTemplatesTo(controlDataField as TemplateDataField);
            BoundDataField field = controlDataField as BoundDataField;
            if (field != null)
            {
				field.DataFieldName = Key;
            }
        }

        /// <summary>
        /// Returns at once when the target is null, which includes a target that was not a
        /// TemplateDataField in CopyPropertiesTo. Only non-null templates are copied, so a target
        /// keeps its own template wherever this field has none.
        /// </summary>
        public void CopyTemplatesTo(TemplateDataField field)
        {
            if (field == null)
            {
                return;
            }

            if (AlternatingItemTemplate != null)
            {
                field.AlternatingItemTemplate = AlternatingItemTemplate;
            }

            if (ItemTemplate != null)
            {
                field.ItemTemplate = ItemTemplate;
            }

            if (this.HeaderTemplate != null)
            {
                field.HeaderTemplate = HeaderTemplate;
            }

            if (this.FooterTemplate != null)
            {
                field.FooterTemplate = FooterTemplate;
            }
        }

		/// <summary>
		/// Always the empty string, whatever the value, because cell markup comes from ItemTemplate
		/// or AlternatingItemTemplate.
		/// </summary>
		protected internal override string FormattedString(object value)
		{
			return "";
		}
            
        /// <summary>
        /// This is called to write the properties which are only used on the client, but not on the server.
        /// </summary>
        protected override void SaveClientProperties()
        {
            base.SaveClientProperties ();        

            // Pass off to the Client that this cell is templated!
            this.WriteClientOnlyProperty("tmpl", "1");
        }
    }
}
