/*
 * Represents one grid row and writes its client-side attributes. A row's CSS class, height and tag
 * are kept by key, the tag in a table held by the owning GridRecordCollection and looked up by the
 * row's key string. When rendering, the row emits its render position, a position that adds the
 * grid behaviours' record offset, a merged class list (alternating rows get the grid's alternate
 * style), an optional height style and a JSON-serialized tag.
 */
using System;


using System.Web.UI;

using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Text;
using System.Collections;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.GridControls
{
    public class GridRecord: ControlDataRecord
	{
        /// <summary>
        /// Short keys under which GetValue and SetValue store this row's properties.
        /// </summary>
        private const string CssClassProp = "GR0";
        private const string HeightProp = "GR1";
        private const string TagProp = "GR2";
        #region constructors and construction
        public GridRecord() : base() { }
        #endregion

        #region Overridable and overriden methods
        /// <summary>
        /// The new cell collection starts tracking view state at once, so later changes to its
        /// items are recorded from the start.
        /// </summary>
        protected override ControlDataItemCollection CreateControlDataItemCollection()
        {
            GridRecordItemCollection items = new GridRecordItemCollection( this );
            ((IStateManager)items).TrackViewState();
            return items;
        }

        #endregion
		#region Public Properties
		public GridRecordItemCollection Items
		{
			get
			{
				return base.Items as GridRecordItemCollection;
			}
		}

        
        /// <summary>
        /// Setting CssClass or Height stores the value and then raises a property-change
        /// notification.
        /// </summary>
        [DefaultValue("")]
        public string CssClass
        {
            get
            {
                return GetValue(CssClassProp, String.Empty);
            }

            set
            {
                SetValue(CssClassProp, value);
                this.NotifyPropertyChange();
            }
        }

        [DefaultValue(typeof(Unit), "Empty")]
        public Unit Height
        {
            get
            {
                return GetValue(HeightProp, Unit.Empty);
            }

            set
            {
                SetValue(HeightProp, value);
                this.NotifyPropertyChange();
            }
        }
        
        
        /// <summary>
        /// Gets or sets the custom information for this record.
        /// </summary>
        /// <remarks>
        /// Note, this is maintained by key, thus key must be set for this to work.
        /// </remarks>
        public object Tag
        {
            // The row must be owned by a GridRecordCollection or the cast fails. Rows with the
            // same key string share one tag, and if the key is not set the tag cannot be told
            // apart by record.
            get
            {
                return ((GridRecordCollection)this.Owner).Tags[IDPair.KeyString];
            }
            set
            {
                ((GridRecordCollection)this.Owner).Tags[IDPair.KeyString] = value;
            }
        }
        #endregion

        /// <summary>
        /// WebDataGrid is taken from ControlMain and used without a null check, so the row must
        /// belong to a grid when attributes are generated.
        /// </summary>
        protected override void GenerateAttributes(Hashtable /*of string, string*/ attributes)
        {
            base.GenerateAttributes(attributes);

            WebDataGrid grid = this.ControlMain as WebDataGrid;

            // don't do it on the fly... need to do it after everything is loaded
            int renderIndex = this.RenderIndex;
            // "adr" is the plain render position. "idx" adds the record offset reported by the
            // grid's behaviours; for example, a render index of 3 and an offset of 20 give adr "3"
            // and idx "23".
            attributes["adr"] = renderIndex.ToString();

            int recordIndex = renderIndex;
            recordIndex += grid.BehaviorsInternal.GetRecordOffsetIndex( grid.BehaviorsInternal );

            attributes["idx"] = recordIndex.ToString();

            StringBuilder classes = new StringBuilder();
            if ( attributes.ContainsKey( "class" ) )
            {
                classes.Append( attributes[ "class" ] );
            }

            // Odd render indexes (1, 3, 5...) get the alternate style class after any class the
            // base produced, and the row's own CssClass comes last, each separated by a space.
            if ( renderIndex % 2 == 1 )
            {
                if ( classes.Length > 0 )
                {
                    classes.Append( " " );
                }
                
                classes.Append( grid.RunBot.StyleBot.GetStyleClassString( (int)GridStyleClass.Alternate, grid.AltItemCssClass ) );
            
            }

            if ( this.CssClass.Length > 0 )
            {
                if ( classes.Length > 0 )
                {
                    classes.Append( " " );
                }

                classes.Append( this.CssClass );
            }

            if ( classes.Length > 0 )
            {
                attributes[ "class" ] = classes.ToString();
            }


            // The height becomes a "height:...;" style. The style attribute is assigned, not
            // appended, so it replaces any style set by the base class.
            StringBuilder style = new StringBuilder();
            
            if ( !this.Height.IsEmpty )
            {
                style.Append( "height:" );
                style.Append( this.Height.ToString() );  
                style.Append( ";" );
            }


            if ( style.Length > 0 )
            {
                attributes[ "style" ] = style.ToString();
            }

            
            // The tag is serialized to JSON and its colons are replaced with ColonSubs before it
            // is written as the "tag" attribute.
            if ( this.Tag != null )
            {
                attributes[ "tag" ] = BaseGrid.JavaScriptSerializer.Serialize( this.Tag ).Replace( ":", ColonSubs );
            }
            
	    }
	}
}
