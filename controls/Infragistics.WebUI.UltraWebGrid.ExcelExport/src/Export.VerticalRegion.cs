using System;

using Infragistics.Documents.Excel;

namespace Infragistics.WebUI.UltraWebGrid.ExcelExport
{
	/// <summary>
	/// Tracks runs of equal values in one column and merges them into a vertical merged region once
	/// a run ends.
	/// </summary>
	internal class VerticalRegion
	{
		private int ColumnIndex;
		private int LastRowIndex;
		public int StartRow;
		public int EndRow;
		private object votar = null;
		protected bool VotarSpecified = false;
		private Worksheet ws = null;
		private IWorksheetCellFormat LastCellFormat = null;
		private bool hasMerges = false;

		public object Votar {
			get
			{
				return votar;
			}
			set
			{
				VotarSpecified = true;
				votar = value;
			}
		}

		public VerticalRegion(Worksheet ws, int startRow, int columnIndex)
		{
			this.ws = ws;
			StartRow = startRow;
			EndRow = -1;
			ColumnIndex = columnIndex;
			LastRowIndex = startRow;
			LastCellFormat = null;
		}

		public bool IsEmpty
		{
			get
			{
				// A region whose EndRow is -1 has never been committed.
				return EndRow == -1;
			}
		}

		public bool IsClosed
		{
			get
			{
				// StartRow -1 marks a region closed after a commit; the next Checkpoint reopens it
				// at its row.
				return StartRow == -1;
			}
		}

		// return true if cellValue is equal (if isEqual is true) or not equal ( if isEqual is false) to votar
		private bool AreEqual(object cellValue, object votar, bool isEqual)
		{
			// Values of the same comparable type are compared with CompareTo; others by string
			// form, where any null counts as unequal.
			if (null != cellValue && null != votar && cellValue is IComparable && cellValue.GetType() == votar.GetType())
			{
				return isEqual ? (0 == ((IComparable) cellValue).CompareTo(votar)) : (0 != ((IComparable)cellValue).CompareTo(votar)); 
			} else  if (isEqual ? ( null != cellValue && null != votar && 0 == cellValue.ToString().CompareTo(votar.ToString())) :
					( null == cellValue || null == votar || 0 != cellValue.ToString().CompareTo(votar.ToString()) ) )
			{
				return true;
			}
			return false;
		}

		public void Checkpoint(int rowIndex, object cellValue, IWorksheetCellFormat fmt)
		{
			object tmpVotar = Votar;

			// first thing to do is be sure that we are not
			// left in a non-initialized state
			if (this.IsClosed)
			{
				this.StartRow = rowIndex;
				this.EndRow = -1;
			}
			// A value equal to the previous one means at least one merge is pending.
			if (this.VotarSpecified && (cellValue == tmpVotar || AreEqual(cellValue, tmpVotar, true)))
			{
				hasMerges = true;
			}
			if (this.VotarSpecified)
			{
				// cells of two consequent rows contain different values
				if (cellValue != tmpVotar && AreEqual(cellValue, tmpVotar, false))
				{
					// commit anyway, (but neither signal new region nor do a BRUTAL cut)
					if (Commit(rowIndex, Votar, fmt))
						this.StartRow = -1;
				} 
				// FYI: if cells contain the same values but there is an empty row between
				else if (rowIndex - this.LastRowIndex > 1)
				{
					// A gap of more than one row forces the run to be committed at the last row,
					// then restarts tracking at this row through a recursive call.
					Commit(LastRowIndex, tmpVotar, fmt, true);
					this.LastRowIndex = this.StartRow = rowIndex;
					this.VotarSpecified = false;
					this.Checkpoint(rowIndex, tmpVotar, fmt);
				}
			}


			// After a commit, or on the first call, this value starts the new run.
			if ( !this.VotarSpecified)	// meaning we've just Committed the old region
			{
				this.Votar = cellValue;
			} else if (cellValue != tmpVotar && AreEqual(cellValue, tmpVotar, false) )
			{
				// signal new region
				this.StartRow = rowIndex;
				this.Votar = cellValue;
			}
			
			this.LastRowIndex = rowIndex;
			this.LastCellFormat = fmt;
		}

		private bool Commit(int rowIndex, object cellValue, IWorksheetCellFormat fmt, bool force)
		{
			// Commits only when the run spans more than one row before rowIndex, or when forced.
			if (rowIndex - StartRow > 1 || force)
			{
				// commit...
				if (hasMerges)
				{
					// A single-row run is never merged, but the pending flag is still cleared.
					if ( StartRow != LastRowIndex)
					{
						EndRow = LastRowIndex;
						WorksheetMergedCellsRegion merged = ws.MergedCellsRegions.Add(StartRow, ColumnIndex, EndRow, ColumnIndex);
						// Type.Missing, passed by Flush, means the tracked value is used for the
						// merged cell.
						if (cellValue != Type.Missing)
						{
							merged.Value = cellValue;
						}
						else
						{
							merged.Value = Votar;
						}
					}
					hasMerges = false;
					return true;
				}
			}
			return false;
		}

		private bool Commit(int rowIndex, object cellValue, IWorksheetCellFormat fmt)
		{
			return this.Commit(rowIndex, cellValue, fmt, false);
		}

		internal void Flush()
		{
			// "flush"
			this.Commit(this.LastRowIndex + 1, Type.Missing, this.LastCellFormat);
			this.StartRow = -1;
			this.VotarSpecified = false;
		}

		public void HandleIndentChanged(object sender, IndentChangedEventArgs icea)
		{
			if (icea.NewIndent != this.ColumnIndex)
			{
				this.Flush();
			}
		}
	}
}
