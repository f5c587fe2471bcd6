 namespace Infragistics.UltraChart.Core.Layers
{
	/// <summary>
	/// Selects bar or column and stacked or cylinder shape for 3D bar layers.
	/// </summary>
	internal enum Bar3DChartType
	{
		Bar,
		Column,
		StackBar,
		StackColumn,
		CylinderBar,
		CylinderColumn,
		CylinderStackBar,
		CylinderStackColumn
	}

	/// <summary>
	/// X, Y and Z with secondary X2, Y2 and Z2 axes for 3D layers.
	/// </summary>
	internal enum Axis3DNew
	{
		X,
		Y,
		Z,
		X2,
		Y2,
		Z2
	}

    internal enum AxisLabelType
    {
        colLabel,
        rowLabel
    }

    internal enum LabelPos
    { 
        posBeg,
        posMid
    }

    /// <summary>
    /// How a linear axis is labeled: by numeric value, by row labels or by column labels.
    /// </summary>
    public enum LinearAxisType
    {
        NumericData,

        ItemRowLabeling,

        ItemColumnLabeling
    }

    /// <summary>
    /// How set labels are grouped: by series, as continuous data or as dates.
    /// </summary>
    public enum SetLabelAxisType
    {
        GroupBySeries,

        ContinuousData,

        DateData
    }

    /// <remarks>
    /// <p class="body">The event type is given in the EventArgs of the
    /// event listeners for adjacency search and optimization.</p>
    /// </remarks>
    public enum EventType1
    {
        /// <remarks>
        /// <p class="body">This is the type of event given when an item
        /// becomes adjacent to the mouse position while the mouse is moving
        /// in the plot area.</p>
        /// </remarks>
        MouseHover,

        /// <remarks>
        /// <p class="body">This is the type of event given when an item is
        /// no longer adjacent to the mouse position while the mouse is moving
        /// in the plot area.</p>
        /// </remarks>
        MouseOut,

        /// <remarks>
        /// <p class="body">This is the type of event given during the 
        /// optimization pass, when positive identification is given for an
        /// item that has been selected as a result of the code associated
        /// with the ShouldSelectPoint and the ShouldUnselectPoint events.
        /// Note: The ShouldSelectPoint and ShouldUnselectPoint work
        /// in tandem to dictate which items should be selected and you must
        /// override both events for this to work correctly.</p>
        /// </remarks>
        ItemSelected,
        /// <summary>
        /// Event type for chart scrolling, alongside hover, mouse out and selection.
        /// </summary>
        Scroll
    }

	/// <summary>
	/// Area, line, heat map, point shape and bubble variants handled by one layer family.
	/// </summary>
	internal enum AreaLineType
	{
		Area,
		Line,
		HeatMap,
		PointCube,
		PointDiamond,
		PointPyramid,
		PointPyramidDown,
		PointSphere,
        /// <summary>
        /// BubbleChart type
        /// </summary>
        Bubble
	}

	/// <summary>
	/// Pie and doughnut variants, including concentric forms.
	/// </summary>
	internal enum PieType
	{
		Pie,
		Doughnut,
		ConcentricDoughnut,
		ConcentricPie
	}

	internal enum Label3DOrientation
	{
		Left,
		Right,
		Top,
		Bottom
	}

	internal struct PieRow
	{
		// holds data to be sorted.  Easier than using arrays and tricky to use ISort on 
		// two structures at the same time.
		internal double Y;
		/// <summary>
		/// Number and Index keep the original position of each sorted value so results can be
		/// mapped back to their rows.
		/// </summary>
		internal int Number;
		internal int Index;
	}

}
