/*
 * Feeds records from the grid's data adapter into rows one at a time. It keeps an enumerator and
 * the index of the last bound record between calls. BindRow(row) advances by one record, and
 * BindRow(row, index) restarts from the first record and rebinds until it reaches the index.
 */
using System.Collections.Generic;
using Infragistics.Web.UI.Framework.Data;

namespace Infragistics.Web.UI.GridControls
{
    public class GridDataBot
    {
        private BaseGrid grid;
        private IEnumerator<DataRecord> _recordsEnumerator;
        private int _currentIndex = -1;
        public GridDataBot(BaseGrid grid) {
            this.grid = grid;
            
        }
        public virtual BaseGrid Grid
        {
            get { return grid; }
        }

        public virtual bool BindRow(ControlDataRecord row, int index) {
            // A negative index or the next index in sequence binds directly; any other index
            // rewinds and replays. For example, index 2 after 5 rebinds records 0, 1 and 2 into
            // the same row and returns true.
            if (index < 0 || index == _currentIndex + 1)
            {
                return BindRow(row);
            }
            else
            {
                _currentIndex = -1;
                do
                {
                    
                }while(_currentIndex != index && BindRow(row));
                return _currentIndex == index;
            }
        }

        public virtual bool BindRow(ControlDataRecord row)
        {
            DataSourceObjectView view = Grid.GetDataView();
            if (_currentIndex == -1)
            {
                
                if (view.DataAdapter.Records == null)
                {
                    return false;
                }
                _recordsEnumerator = view.DataAdapter.Records.GetEnumerator();
                _recordsEnumerator.Reset();
            }
            else if (_recordsEnumerator != null && _recordsEnumerator.Current == null) {
                int index = -1;
                _recordsEnumerator.Reset();
                while (index < _currentIndex && _recordsEnumerator.MoveNext())
                    index++;
            }
            if (_recordsEnumerator != null && _recordsEnumerator.MoveNext())
            {
                _currentIndex++;
                row.DataSourceRecord = _recordsEnumerator.Current;
                return true;
            }
            // Past the last record the row's record is cleared, and _currentIndex stays on the
            // last bound record.
            row.DataSourceRecord = null;
            return false;
        }
    }
}
