// Helpers of the hierarchical grid that the first commit lacks: the style bot of its run bot, the journal of
// its row island collections, the band count it sends to the client, the holder of its shared editors, and the
// check box cell of unbound check box columns.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;
using Infragistics.Web.UI.Framework.AppStyling;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>The style bot of the hierarchical grid.</summary>
	public class HierarchicalGridStyleBot : StyleBot
	{
		private WebControl _control;

		public HierarchicalGridStyleBot(WebControl control, RunBot runBot) : base(runBot, null)
		{
			_control = control;
		}

		public WebControl Control { get { return _control; } }
	}

	/// <summary>The view state journal of the row islands of a row.</summary>
	public class ContainerGridViewStateJournal : ViewStateJournal
	{
	}

	/// <summary>The number of bands, sent to the client ahead of the bands.</summary>
	public class BandsCountObj : ObjectBase
	{
		public BandsCountObj() : base(false) { }

		public int Count
		{
			get { return this.GetValue<int>("Count", 0); }
			set { this.SetValue("Count", value); }
		}
	}

	/// <summary>
	/// Holds the grid that hosts the default editors shared by the row islands of a hierarchical grid, one per
	/// hierarchical grid and request.
	/// </summary>
	public class SharedGridEditorsLoader
	{
		private ContainerGrid _grid;
		private int _flag;

		/// <summary>The loading state: 3 once the grid has been set for the request.</summary>
		public int Flag
		{
			get { return _flag; }
			set { _flag = value; }
		}

		public ContainerGrid Grid
		{
			get { return _grid; }
		}

		public void SetGrid(ContainerGrid grid)
		{
			_grid = grid;
		}

		private static string ItemKey(Control control)
		{
			return "__igSharedGridEditors:" + control.UniqueID;
		}

		/// <summary>Makes sure the hierarchical grid has its loader for this request.</summary>
		public static void EnsureDefaultEditors(WebHierarchicalDataGrid grid)
		{
			if (grid == null || grid.Page == null)
			{
				return;
			}
			string key = ItemKey(grid);
			if (grid.Page.Items[key] == null)
			{
				grid.Page.Items[key] = new SharedGridEditorsLoader();
			}
		}

		/// <summary>The loader of the grid's hierarchical grid; created when asked and missing.</summary>
		public static SharedGridEditorsLoader GetSharedGridEditorsLoader(ContainerGrid grid, bool create)
		{
			if (grid == null || grid.Page == null)
			{
				return null;
			}
			Control owner = grid.MainGrid ?? (Control)grid;
			string key = ItemKey(owner);
			SharedGridEditorsLoader loader = grid.Page.Items[key] as SharedGridEditorsLoader;
			if (loader == null && create)
			{
				loader = new SharedGridEditorsLoader();
				grid.Page.Items[key] = loader;
			}
			return loader;
		}
	}

	/// <summary>The cell of an unbound check box column.</summary>
	public class UnboundCheckBoxGridRecordItem : UnboundGridRecordItem
	{
		public UnboundCheckBoxGridRecordItem(GridRecordItemCollection ownerCollection) : base(ownerCollection) { }
	}
}
