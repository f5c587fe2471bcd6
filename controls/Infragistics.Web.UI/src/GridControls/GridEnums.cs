// Grid enumerations, delegates, marker interfaces and attributes that the grid code uses but the first commit lacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	/// <summary>
	/// Declares the grid's option enums, its event handler delegate types, and the attributes that
	/// mark grid members and classes. Every enum numbers its values from 0 in declaration order, so
	/// default(T) is the first member, for example NotSet for ExpandState and Virtual for
	/// ScrollingMode. Reordering members changes the numbers of values stored as integers. Each
	/// delegate pairs a sender with an event argument type. Each attribute holds a single value,
	/// set in its constructor and read-only afterwards.
	/// </summary>
	public enum SummaryType { Count, Min, Max, Sum, Average, Custom }
	public enum FixLocation { Left, Right }
	public enum SelectType { None, Single, Multiple }
	public enum CellClickAction { Cell, Row, Column }
	public enum EditMouseClickAction { None, Single, Double }
	public enum ExpandState { NotSet, Expanded, Collapsed }
	public enum FilteringAlignment { Top, Bottom }
	public enum FilteringVisibility { Visible, Hidden }
	public enum GroupByChangeAction { Group, Ungroup, Move, ChangeSortDirection }
	public enum GroupingSortDirection { Ascending, Descending }
	public enum HeaderButtonAlignment { Left, Right }
	public enum HeaderDragStyle { Slide, Follow }
	public enum PagerAppearance { Bottom, Top, Both }
	public enum ScrollingMode { Virtual, Deferred }
	public enum SortingMode { Single, Multi }
	public enum WebDataGridRoles { Control, HeaderCaption, FooterCaption, Cell, AltCell, GroupedRow, GroupArea }

	/// <summary>
	/// All handlers here return void except CalculateCustomSummaryHandler, which returns the
	/// summary value.
	/// </summary>
	public delegate void ActiveCellChangedEventHandler(object sender, ActiveCellEventArgs e);
	public delegate void ActiveGroupedRowChangedEventHandler(object sender, ActiveGroupedRowEventArgs e);
	/// <summary>
	/// With several subscribers, invoking a multicast delegate returns only the last handler's
	/// result.
	/// </summary>
	public delegate object CalculateCustomSummaryHandler(object sender, CustomSummaryEventArgs e);
	public delegate void SummaryCalculatedHandler(object sender, SummaryEventArgs e);
	/// <summary>
	/// The "Moved" and "Resized" handlers take the "Moving" and "Resizing" argument types, so
	/// before and after events share one argument class.
	/// </summary>
	public delegate void ColumnMovedEventHandler(object sender, ColumnMovingEventArgs e);
	public delegate void ColumnResizedEventHandler(object sender, ColumnResizingEventArgs e);
	public delegate void ColumnSortedHandler(object sender, SortingEventArgs e);
	public delegate void ContainerRowCancelEventHandler(object sender, ContainerRowCancelEventArgs e);
	public delegate void ContainerRowEventHandler(object sender, ContainerRowEventArgs e);
	public delegate void DataFilteredHandler(object sender, FilteredEventArgs e);
	public delegate void DataFilteringHandler(object sender, FilteringEventArgs e);
	public delegate void GroupedColumnsChangedEventHandler(object sender, GroupedColumnsChangedEventArgs e);
	public delegate void GroupedColumnsChangingEventHandler(object sender, GroupedColumnsChangingEventArgs e);
	public delegate void GroupedRowInitializedEventHandler(object sender, GroupedRowEventArgs e);
	public delegate void HeaderCheckBoxClickedEventHandler(object sender, HeaderCheckBoxEventArgs e);
	/// <summary>
	/// PageIndexChanged and PageIndexChanging both take PagingEventArgs.
	/// </summary>
	public delegate void PageIndexChangedHandler(object sender, PagingEventArgs e);
	public delegate void PageIndexChangingHandler(object sender, PagingEventArgs e);
	public delegate void RowAddedHandler(object sender, RowAddedEventArgs e);
	public delegate void RowAddingHandler(object sender, RowAddingEventArgs e);
	public delegate void RowDeletedHandler(object sender, RowDeletedEventArgs e);
	public delegate void RowDeletingHandler(object sender, RowDeletingEventArgs e);
	public delegate void RowUpdatedHandler(object sender, RowUpdatedEventArgs e);
	public delegate void RowUpdatingHandler(object sender, RowUpdatingEventArgs e);
	public delegate void RowIslandEventHandler(object sender, RowIslandEventArgs e);
	public delegate void SelectedCellEventHandler(object sender, SelectedCellEventArgs e);
	public delegate void SelectedColumnEventHandler(object sender, SelectedColumnEventArgs e);
	public delegate void SelectedRowEventHandler(object sender, SelectedRowEventArgs e);
	public delegate void DataBindingEventHandler(object sender, DataBindingEventArgs e);
	/// <summary>
	/// InitializeRow takes the general RowEventArgs rather than a type of its own.
	/// </summary>
	public delegate void InitializeRowEventHandler(object sender, RowEventArgs e);
	public delegate void InitializeBandEventHandler(object sender, BandEventArgs e);
	/// <summary>
	/// Shares BandEventArgs with InitializeBand.
	/// </summary>
	public delegate void RecreateBandTemplatesEventHandler(object sender, BandEventArgs e);
	public delegate void ItemCommandEventHandler(object sender, HandleCommandEventArgs e);
	public delegate void FixedStateChangedHandler(object sender, FixedStateChangedEventArgs e);
	public delegate void RowsRequestedHandler(object sender, VirtualScrollingEventArgs e);
	public delegate void KeyChangedEventHandler(object sender, KeyChangedEventArgs e);

	/// <summary>Marks which behavior a grid member belongs to.</summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public class GridBehaviorAttribute : Attribute
	{
		/// <summary>
		/// AllowMultiple lets one member carry this attribute several times. The stored type is not
		/// checked to be a behavior.
		/// </summary>
		private Type _behaviorType;
		public GridBehaviorAttribute(Type behaviorType) { _behaviorType = behaviorType; }
		public Type BehaviorType { get { return _behaviorType; } }
	}

	/// <summary>Tells whether a property is browsable on a band.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public class BandEditorBrowsableAttribute : Attribute
	{
		private bool _browsable;
		/// <summary>
		/// Only one instance per target is allowed, since AllowMultiple keeps its default of false.
		/// </summary>
		public BandEditorBrowsableAttribute(bool browsable) { _browsable = browsable; }
		public bool Browsable { get { return _browsable; } }
	}

	/// <summary>Tells whether a behavior can be set on a band.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class BandLevelSupportAttribute : Attribute
	{
		private bool _supported;
		/// <summary>
		/// Applies only to classes and says whether a behavior can be set on a band.
		/// </summary>
		public BandLevelSupportAttribute(bool supported) { _supported = supported; }
		public bool Supported { get { return _supported; } }
	}

	/// <summary>Names the designer of a behavior.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class GridBehaviorDesignerAttribute : Attribute
	{
		private string _typeName;
		/// <summary>
		/// Holds the designer as a type name string, so it is looked up by name rather than through
		/// a type reference.
		/// </summary>
		public GridBehaviorDesignerAttribute(string typeName) { _typeName = typeName; }
		public string TypeName { get { return _typeName; } }
	}

	/// <summary>Names the property that holds child objects.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ChildObjectsPropertyAttribute : Attribute
	{
		private string _name;
		/// <summary>
		/// Stores a property name as text, with no check that such a property exists.
		/// </summary>
		public ChildObjectsPropertyAttribute(string name) { _name = name; }
		public string Name { get { return _name; } }
	}

	/// <summary>Tells whether a property can be reached through client binding.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public class BindingAccessibleAttribute : Attribute
	{
		private bool _accessible;
		/// <summary>
		/// One flag per target saying whether client binding can reach it.
		/// </summary>
		public BindingAccessibleAttribute(bool accessible) { _accessible = accessible; }
		public bool Accessible { get { return _accessible; } }
	}

	/// <summary>Names the element type of a collection.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ElementTypeAttribute : Attribute
	{
		private Type _type;
		/// <summary>
		/// Names the element type for collection classes; there is no check that it matches the
		/// items actually stored.
		/// </summary>
		public ElementTypeAttribute(Type type) { _type = type; }
		public Type ElementType { get { return _type; } }
	}
}
