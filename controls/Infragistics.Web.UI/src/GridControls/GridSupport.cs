// Small grid types the grid code uses but the first commit lacks: record/cell ids, enumerations of the
// behaviors, the grouped-row enumerator and the exception for a record that is no longer there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Identifies a record or a field: its data key values ("key") and its index ("index"). It is a dictionary
	/// so it travels to and from the client as a JSON object.
	/// </summary>
	public class IDPair : Dictionary<string, object>
	{
		public IDPair() { }

		public IDPair(object[] key, int index)
		{
			this["key"] = key;
			this["index"] = index;
		}

		public IDPair(Dictionary<string, object> values)
		{
			if (values == null)
			{
				return;
			}
			foreach (KeyValuePair<string, object> entry in values)
			{
				this[entry.Key] = entry.Value;
			}
			object key;
			if (this.TryGetValue("key", out key) && !(key is object[]))
			{
				if (key is ICollection)
				{
					ArrayList list = new ArrayList((ICollection)key);
					this["key"] = list.ToArray();
				}
				else
				{
					this["key"] = key == null ? null : new object[] { key };
				}
			}
			object index;
			if (this.TryGetValue("index", out index) && index != null && !(index is int))
			{
				this["index"] = Convert.ToInt32(index, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>The data key values.</summary>
		public object[] Key
		{
			get
			{
				object key;
				return this.TryGetValue("key", out key) ? key as object[] : null;
			}
			set { this["key"] = value; }
		}

		/// <summary>The index of the record or field.</summary>
		public int Index
		{
			get
			{
				object index;
				return this.TryGetValue("index", out index) && index != null ? Convert.ToInt32(index, CultureInfo.InvariantCulture) : -1;
			}
			set { this["index"] = value; }
		}

		/// <summary>The key values joined into one string.</summary>
		public string KeyString
		{
			get
			{
				object[] key = this.Key;
				if (key == null)
				{
					return this.Index.ToString(CultureInfo.InvariantCulture);
				}
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < key.Length; i++)
				{
					if (i > 0)
					{
						sb.Append(',');
					}
					sb.Append(Convert.ToString(key[i], CultureInfo.InvariantCulture));
				}
				return sb.ToString();
			}
		}
	}

	/// <summary>Identifies a cell: the id of its record and the id of its field.</summary>
	public class ItemIDPair : IDPair
	{
		public ItemIDPair(IDPair recordIDPair, IDPair fieldIDPair)
		{
			this["rowIDPair"] = recordIDPair;
			this["colIDPair"] = fieldIDPair;
		}

		public ItemIDPair(Dictionary<string, object> values) : base(values)
		{
			object row, col;
			if (this.TryGetValue("rowIDPair", out row) && !(row is IDPair))
			{
				this["rowIDPair"] = new IDPair(row as Dictionary<string, object>);
			}
			if (this.TryGetValue("colIDPair", out col) && !(col is IDPair))
			{
				this["colIDPair"] = new IDPair(col as Dictionary<string, object>);
			}
		}

		public IDPair RecordIDPair
		{
			get
			{
				object row;
				return this.TryGetValue("rowIDPair", out row) ? row as IDPair : null;
			}
		}

		public IDPair FieldIDPair
		{
			get
			{
				object col;
				return this.TryGetValue("colIDPair", out col) ? col as IDPair : null;
			}
		}
	}

	/// <summary>Thrown when the client names a record that the data source no longer holds.</summary>
	public class MissingRecordException : Exception
	{
		private object[] _key;

		public MissingRecordException(string message, object[] key) : base(message)
		{
			_key = key;
		}

		public object[] Key { get { return _key; } }
	}

	/// <summary>Walks the data rows of a grouped row.</summary>
	public class GroupRecordEnumerator : IEnumerator
	{
		private GroupedRecord _groupedRow;
		private int _index = -1;

		public GroupRecordEnumerator(GroupedRecord groupedRow)
		{
			_groupedRow = groupedRow;
		}

		public object Current
		{
			get
			{
				ContainerGrid grid = _groupedRow.Grid;
				int rowIndex = _groupedRow.StartRowIndex + _index;
				return grid == null || _index < 0 || rowIndex >= grid.Rows.Count ? null : grid.Rows[rowIndex];
			}
		}

		public bool MoveNext()
		{
			if (_groupedRow.StartRowIndex + _index + 1 > _groupedRow.EndRowIndex)
			{
				return false;
			}
			_index++;
			return true;
		}

		public void Reset()
		{
			_index = -1;
		}
	}

	public enum PagerMode { Numeric, NumericFirstLast, NextPrevious, NextPreviousFirstLast }
	public enum GroupSectionVisibility { Hidden, Visible }
	public enum GroupByAreaLocation { Top, Bottom }
	public enum GridStyleClass { Item, Alternate }
	/// <summary>How a check box column's header check box behaves; None is the same as Off.</summary>
	public enum CheckBoxMode { Off = 0, BiState = 1, TriState = 2, None = Off }
	public enum Mode { Auto, On, Off }
	public enum GridActivationProps { ActiveCell, ActiveGroupedRow }
	public enum GridSelectionProps { SelectedCells, SelectedRows, SelectedColumns }
	public enum CaptionCSSClasses { SummaryButton, ColumnCollapse, ChildTable }
	public enum FooterCSSClasses { SummariesRow, Representation }
	public enum SummaryDropdownCSSClasses { DropDown, DropDownItem }

	/// <summary>The style role indices of the column resizing behavior.</summary>
	public static class RoleIndices
	{
		public const int ResizeIndicator = 0;
	}
}

namespace Infragistics.Web.UI.Framework.Filtering { }

namespace Infragistics.Web.UI
{
	/// <summary>The direction a grid column is sorted in.</summary>
	public enum SortDirection { None = 0, Ascending = 1, Descending = 2 }
}

namespace Infragistics.Collections { }
namespace Infragistics.Resource { }
namespace Infragistics.Web.UI.DataAccess { }
namespace Infragistics.Web.UI.Framework.TemplateEngine { }
namespace Infragistics.Web.UI.Framework.Data.Localization { }
namespace Infragistics.Web.UI.Framework.JQuery { }
namespace Infragistics.Web.UI.Framework.XMLDOMBuild { }
namespace Infragistics.Web.UI.Base { }
namespace Infragistics.Web.UI.Framework.ComponentModel { }
namespace Infragistics.Web.UI.Framework.Behaviors { }
namespace Infragistics.Web.UI.Framework.ListControls { }

namespace Infragistics.Web.UI.Framework
{
	/// <summary>The check box a check box column draws: an image for each state.</summary>
	public class GridCheckBox : ImageButton
	{
		public GridCheckBox(RunBot runBot) : base(runBot, "chk", null) { }

		[System.ComponentModel.DefaultValue(""), System.ComponentModel.NotifyParentProperty(true)]
		public string CheckedImageUrl
		{
			get { return this.GetValue<string>("CheckedImageUrl", string.Empty); }
			set { this.SetValue("CheckedImageUrl", value); }
		}

		[System.ComponentModel.DefaultValue(""), System.ComponentModel.NotifyParentProperty(true)]
		public string UncheckedImageUrl
		{
			get { return this.GetValue<string>("UncheckedImageUrl", string.Empty); }
			set { this.SetValue("UncheckedImageUrl", value); }
		}

		[System.ComponentModel.DefaultValue(""), System.ComponentModel.NotifyParentProperty(true)]
		public string PartialImageUrl
		{
			get { return this.GetValue<string>("PartialImageUrl", string.Empty); }
			set { this.SetValue("PartialImageUrl", value); }
		}

		/// <summary>The image url of the state: the set one, else the default image of the style set.</summary>
		public string GetRenderImageUrl(CheckBoxState state)
		{
			switch (state)
			{
				case CheckBoxState.Checked: return this.ResolveImageUrl(this.CheckedImageUrl, "ig_checkbox_on.gif");
				case CheckBoxState.Partial: return this.ResolveImageUrl(this.PartialImageUrl, "ig_checkbox_mixed.gif");
				default: return this.ResolveImageUrl(this.UncheckedImageUrl, "ig_checkbox_off.gif");
			}
		}
	}
}
