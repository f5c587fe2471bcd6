using System;


using System.Web.UI;
using System.Web.UI.WebControls;

using DateTime = System.DateTime;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Cell collection for one grid row; cell types follow the grid's Fields at the same index.
	/// </summary>
	public class GridRecordItemCollection :ControlDataItemCollection
	{
        #region constructors and construction

        public GridRecordItemCollection(GridRecord record)
            : base(record)
		{
		}
		#endregion

        #region Overridable and overriden methods

        protected override ControlDataItem CreateControlDataItem(int index)
        {
            // The checkbox test must come first because UnboundCheckBoxField is also an
            // UnboundField.
            if (Grid.Fields[index] is UnboundCheckBoxField)
                return new UnboundCheckBoxGridRecordItem(this);

            if (Grid.Fields[index] is UnboundField)
                return new UnboundGridRecordItem(this);

            return new GridRecordItem(this);
        }

        TemplateControlRender _tmlRender;
        internal TemplateControlRender TemplateRender
        {
            get
            {
                if (_tmlRender == null)
                    _tmlRender = new TemplateControlRender();
                return _tmlRender;
            }
        }

        #endregion

        #region Indexers
        public GridRecordItem this[int index]
        {
            get
            {
                return base[index] as GridRecordItem;
            }
        }

        /// <summary>
        /// Returns the item whose column has the specified key, or null if there is none.
        /// </summary>
        /// <param name="columnKey">The key of the column that the cell is a part of</param>
        /// <returns>The item of the column with the specified key, or null if no such item exists</returns>
        public GridRecordItem FindItemByKey(string columnKey)
        {
            for (int i = 0; i < this.Count; i++)
            {
                GridRecordItem item = this[i];
                // Returns the first cell whose column key matches; the comparison is exact and
                // case-sensitive.
                if (item.Column.Key == columnKey)
                {
                     return item;
                }
            }
            return null;
        }
        #endregion
	}
}
