using System.ComponentModel;
using System.Web.UI;

using Infragistics.UltraChart.Resources;

namespace Infragistics.UltraChart.Resources.Appearance
{
	/// <summary>
	/// Contains attributes for Section508 compliance for web charts.
	/// </summary>
	public class Section508WebAppearance : ChartAppearance
	{
		/// <summary>
		/// Creates a new instance of the Section508WebAppearance class.
		/// </summary>
		public Section508WebAppearance() : base()
		{
		}


		/// <summary>
		/// Created eagerly so ShouldSerialize and Reset can call into it without a null check.
		/// Setting the property to null would make those calls throw.
		/// </summary>
		private Section508ChartItems _ChartItems = new Section508ChartItems();

		/// <summary>
		/// Gets/Sets Section508ChartItems object associated with the web chart artifacts.
		/// </summary>
		[
		LocalizedDescription("Web_SR_1048"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public Section508ChartItems ChartItems
		{
			get
			{
				return _ChartItems;
			}
			set
			{
				_ChartItems = value;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeChartItems(){ return _ChartItems.ShouldSerialize(); }

		/// <summary>
		/// Resets the existing child in place rather than replacing it, so references held
		/// elsewhere stay valid.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetChartItems(){ ChartItems.Reset(); }

		/// <summary>
		/// Created eagerly, like _ChartItems; a null assignment breaks ShouldSerializeChartImage
		/// and Reset.
		/// </summary>
		private Section508ChartImage _ChartImage = new Section508ChartImage();

		/// <summary>
		/// Gets/Sets Section508ChartImage object associated with images within a given chart.
		/// </summary>
		[
		LocalizedDescription("Web_SR_1049"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public Section508ChartImage ChartImage
		{
			get
			{
				return _ChartImage;
			}
			set
			{
				_ChartImage = value;
			}
		}
		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeChartImage(){ return _ChartImage.ShouldSerialize(); }

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetChartImage(){ ChartImage.Reset(); }

		private Section508ChartMisc _chartMisc = new Section508ChartMisc();

		/// <summary>
		/// Gets/Sets Section508ChartMisc object associated with miscellaneous items like CrossHairs within a chart.
		/// </summary>
		[
		LocalizedDescription("Web_SR_1050"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public Section508ChartMisc ChartMisc
		{
			get
			{
				return _chartMisc;
			}
			set
			{
				_chartMisc = value;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerializeChartMisc(){ return ChartMisc.ShouldSerialize(); }

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void ResetChartMisc(){ ChartMisc.Reset(); }

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public bool ShouldSerialize(){ return _ChartImage.ShouldSerialize() || _ChartItems.ShouldSerialize() || ChartMisc.ShouldSerialize(); }

		[ EditorBrowsable(EditorBrowsableState.Never) ]	
		public void Reset(){ _ChartImage.Reset(); _ChartItems.Reset(); ChartMisc.Reset(); }
		/// <summary>
		/// Returns a string to be displayed in the property grid
		/// </summary>
		/// <returns>A string to be displayed in the property grid</returns>
		public override string ToString() 
		{
			return "Assistive Properties";
		}
	} // end public class Section508WebAppearance : ChartAppearance
}
