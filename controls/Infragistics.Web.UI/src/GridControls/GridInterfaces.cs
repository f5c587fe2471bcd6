// Grid interfaces that the grid code implements and calls but the first commit lacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>A behavior whose band-level events are copied onto the grids of a band.</summary>
	public interface IInheritableBehavior
	{
		bool EnableInheritance { get; }
		void CopyBandEvents(IBand band);
	}

	/// <summary>A behavior that may be set on a hierarchical grid.</summary>
	public interface IHierarchicalBehavior { }

	/// <summary>A behavior found through GetBehaviorByInterface.</summary>
	public interface IBehaviorInterface { }

	public interface IActivationBehavior : IBehaviorInterface { }
	public interface IColumnFixing : IBehaviorInterface { }
	public interface IColumnMoving : IBehaviorInterface { }
	public interface IColumnResizing : IBehaviorInterface { }
	public interface IEditingBehavior : IBehaviorInterface
	{
		bool HasRowUpdatingHandled { get; }
		bool HasRowUpdatedHandled { get; }
	}

	public interface IFiltering : IBehaviorInterface
	{
		event GridBehaviorEvents.BeforeFilterItemApplyTemplateHandler BeforeFilterItemApplyTemplate;
		event GridBehaviorEvents.BeforeFilterItemMatchTemplateHandler BeforeFilterItemMatchTemplate;
		event GridBehaviorEvents.FilterItemXmlAttributesHandler FilterItemXmlAttributes;
	}
	public interface ISorting : IBehaviorInterface
	{
		SortedColumnInfoCollection SortedColumns { get; }
	}

	public interface IPaging : IBehaviorInterface
	{
		event PageIndexChangingHandler PageIndexChanging;
		event PageIndexChangedHandler PageIndexChanged;
		int CurrentPageSize { get; }
	}

	/// <summary>A behavior with column settings.</summary>
	public interface IColumnSettings
	{
		ColumnSettingCollection ColumnSettings { get; }
		string ItemName { get; }
	}

	public interface IRowSelectorsBehavior
	{
		void AddSelectorClass(GridRecord record, string className);
		void AddSelectorImage(GridRecord record, string className);
		void RemoveSelectorClass(GridRecord record, string className);
		void RemoveSelectorImage(GridRecord record, string className);
	}

	public interface IEmptyRowIslands
	{
		bool EnablesEmptyRowIslands { get; }
	}

	public interface IGridBehaviorContainer
	{
		GridBehaviorCollection Behaviors { get; }
	}

	public interface IRecordOffsetIndex
	{
		int RecordOffsetIndex { get; }
	}

	public interface IScrollbarIntersection
	{
		bool HasTopScrollbarIntersection { get; }
		bool HasBottomScrollbarIntersection { get; }
		string TopIntersectionHTML { get; }
		string BottomIntersectionHTML { get; }
		string TopScrollbarIntersectionCss { get; }
		string BottomScrollbarIntersectionCss { get; }
	}

	public interface ITemplateBehavior { }

	public interface ITemplatedGridObject
	{
		ITemplate Template { get; set; }
	}

	public interface IClearBehaviorColumnInfo
	{
		void ClearBehaviorColumnInfo();
	}

	/// <summary>A check box column (bound or unbound).</summary>
	public interface ICheckBoxField
	{
		CheckBoxState CalculateState(object value);
		string CalculateImageUrl(CheckBoxState state);
		string CalculateImageAlt(CheckBoxState state);
		string CellText { get; }
		string ToolTipChecked { get; }
		string ToolTipUnchecked { get; }
		string ToolTipPartial { get; }
	}

	/// <summary>Tells which values of a bound check box column mean true and false.</summary>
	public interface IBooleanConverter
	{
		bool IsTrue(object value);
		bool IsFalse(object value);
		object DefaultTrueValue { get; }
		object DefaultFalseValue { get; }
	}

	/// <summary>Decides which values fall in the same group and names the group.</summary>
	public interface IGroupEqualityComparer
	{
		bool Equals(object x, object y);
		string GroupName(object value);
	}

	/// <summary>Groups equal values (strings compared as they are); the group name is the value's text.</summary>
	public class DefaultGroupComparer : IGroupEqualityComparer
	{
		public new bool Equals(object x, object y)
		{
			if (x == null || x == DBNull.Value)
			{
				return y == null || y == DBNull.Value;
			}
			return x.Equals(y);
		}

		public string GroupName(object value)
		{
			return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
		}
	}

	public interface IVisibleItem
	{
		int VisibleIndex { get; set; }
		bool Hidden { get; }
	}

	public interface IVisibleItemsEnumerable
	{
		VisibleItemsEnumerator GetEnumerator();
	}

	public interface ISupportEmbeddableEditors
	{
		bool CanEditType(Type t);
		bool CanRenderType(Type t);
		string RenderValue(object obj);
	}

	public interface IAppStylingPriority { }

	/// <summary>A band of the hierarchical grid: the grid itself, a Band, or a row island (ContainerGrid).</summary>
	public interface IBand
	{
		string Key { get; set; }
		string DataMember { get; set; }
		string DataKeyFields { get; set; }
		bool IsSelfReference { get; set; }
		bool EnableEmptyRowIslands { get; set; }
		bool HasEmptyRowIslandBands { get; }
		bool AutoGenerateColumns { get; }
		GridFieldCollection Columns { get; }
		bool HasColumns { get; }
		BandCollection Bands { get; }
		bool HasBands { get; }
		Behaviors Behaviors { get; }
		bool BandHasBehaviors { get; }
		GroupingSettings GroupingSettings { get; }
		DataGridAutoPostBackFlags AutoPostBackFlags { get; }
		string BandIndexAddress { get; }
		IList OwnerCollection { get; }
		string ItemCssClass { get; }
		string AltItemCssClass { get; }
		string HeaderCaptionCssClass { get; }
		string FooterCaptionCssClass { get; }
		string ExpandableAreaCssClass { get; }
		string ExpansionColumnCss { get; }
		int CellSpacing { get; }
		bool ShowHeader { get; }
		bool ShowFooter { get; }
		Unit Width { get; }
		Unit Height { get; }
		Unit DefaultColumnWidth { get; }
		GridBehaviorsImageButton ExpandButton { get; }
		GridBehaviorsImageButton CollapseButton { get; }
		void OnLoad();
		void OnUnLoad();
	}
}

namespace Infragistics.Web.UI.GridControls.Interfaces { }
namespace Infragistics.Web.UI.GridControls.GroupBy { }
namespace Infragistics.Web.UI.GridControls.ComponentModel { }
namespace Infragistics.Web.UI.GridControls.ImageUpload { }
// The pages import these three namespaces without using a type from them; an assembly exposes a namespace only
// through a type in it, so each holds an empty marker.
namespace Infragistics.Web.UI.GridControls.Exporting
{
	/// <summary>Marks the namespace; it has no members.</summary>
	public static class NamespaceMarker { }
}

namespace Infragistics.Web.UI.GridControls.EventObjects
{
	/// <summary>Marks the namespace; it has no members.</summary>
	public static class NamespaceMarker { }
}

namespace Infragistics.Web.UI.GridControls.DataSourceControls
{
	/// <summary>Marks the namespace; it has no members.</summary>
	public static class NamespaceMarker { }
}
