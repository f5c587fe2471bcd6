namespace Infragistics.WebUI.UltraWebChart
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Drawing.Text;
	using System.IO;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Xml.Serialization;
	using Infragistics.Shared;
	using Infragistics.UltraChart.Core.Primitives;
	using Infragistics.UltraChart.Data;
	using Infragistics.UltraChart.Data.Series;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Shared.Events;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.WebUI.Design;
	using Infragistics.WebUI.Shared;
	using Infragistics.WebUI.Util.Serialization;
	using Infragistics.WebUI.UltraWebChart;
	using Infragistics.WebUI.UltraWebChart.Resources;
	using Infragistics.UltraChart.Render;

	/// <summary>
	/// Represents the ASP.NET (Web Forms) UltraWebChart control.
	/// </summary>
	public partial class UltraChart : DataBoundControl, IChartComponent, 
	IPostBackEventHandler, 
	IGetClientSideEvents, 
	IProvideDesignTimeHtml, 
	ISupportPresetSerialization,
	IUltraLicensedComponent
	{

		#region Randomizer Private Static Fields

			/// <summary>
			/// Shared by every instance of the control; Random is not thread-safe, so callers that
			/// draw from it across requests need to hold the lock object below.
			/// </summary>
			private static readonly Random randomizer = new Random();
			/// <summary>
			/// Static lock object for work that must be serialized across all chart instances in
			/// the application domain.
			/// </summary>
			private static object	_LockableStaticObject = new Object();
		#endregion //Randomizer Private Static Fields

		#region Public Properties

		/// <summary>
		/// Occurs when the renderers draw a chart item.
		/// </summary>
		public event ChartDrawItemEventHandler ChartDrawItem
		{
			// Both the image/Flash/SVG renderer and the PDF renderer get the handler, so one
			// subscription covers every output path. Add and remove must stay symmetric or a
			// handler keeps firing on one renderer after removal.
			add{this.renderCS.ChartDrawItem += value;this.renderPDF.ChartDrawItem += value;}
			remove{this.renderCS.ChartDrawItem -= value;this.renderPDF.ChartDrawItem -= value;}
		}

		/// <summary>
		/// Collection of Series
		/// </summary>
		/// <remarks>
		/// <P>The <b>Series</b> collection can be used to define the following for each charted data series:
		/// <UL>
		/// <LI>The legend label.</LI>
		/// <LI>An array of numeric values (<b>DataPoint</b>).</LI>
		/// <LI>The rendering of the data series.</LI>
		/// </UL></P>
		/// <P>The <b>SeriesCollection</b> collection object is the top-level object in the hierarchy
		/// of Series objects.</P></remarks>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesCollectionEditor, Midenix.WebUI.UltraChart.v11.1.Design, Version=11.1.20111.2238, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		[LocalizedDescription("Web_SR_66")]
		[NotifyParentProperty(true)]
		[LocalizedCategory("Web_SR_1")]
		public SeriesCollection Series
		{
			// The chart's top-level Series collection is the composite chart's collection, so
			// replacing CompositeChart also replaces the collection this property returns.
			get{return CompositeChart.Series;}
		}

		/// <summary>
		/// Contains properties and methods for COMPOSITE CHART.
		/// </summary>
		[LocalizedDescription("SR_20053_5")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public CompositeChartAppearance CompositeChart
		{
			// Each chart type keeps its appearance object in one array slot indexed by its
			// ChartType value; the cast yields null if the slot holds another type.
			get{return chartTypeAppearance[ (int)ChartType.CompositeChart ] as CompositeChartAppearance;}
			set
			{
				// A null assignment never empties the slot; it installs a fresh default appearance
				// bound to this control, so the getter never returns null after a set.
				if ( null == value )
					value = new CompositeChartAppearance( this );
							
				chartTypeAppearance[ (int)ChartType.CompositeChart ] = value;
				// The new appearance must be tied back to this control before the layers are
				// invalidated, so the redraw reads settings that already belong to this chart.
				chartTypeAppearance[ (int)ChartType.CompositeChart ].SetComponent( this );

				// Cached layers were built from the old appearance and would otherwise be reused.
				InvalidateLayers();
			}
		}

		/// <summary>
		/// Resets the <see cref="CompositeChart"/> property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetCompositeChart()
		{
			this.CompositeChart.Reset();
		}
		#endregion //Public Properties

		#region Overridden Base Class Properties

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public override string ToolTip 
			{
				get 
				{
					return base.ToolTip;
				}

				set 
				{
					base.ToolTip = value;
				}
			}
			#endregion //Overridden Base Class Properties

		#region Overridden Base Class Member Methods

			/// <summary>
			/// Added to satisfy the new version of DataBoundControl
			/// </summary>
			protected override void PerformSelect()
			{
				// With DataSourceID binding, OnDataBinding is raised inside the select callback
				// instead, so DataBinding fires exactly once on either path.
				if(!this.IsBoundUsingDataSourceID) 
					this.OnDataBinding(EventArgs.Empty); 
				// The view may call back synchronously or later; the flags below are set right
				// after Select is issued either way.
				this.GetData().Select(this.CreateDataSourceSelectArguments(), new DataSourceViewSelectCallback(this.OnDataSourceViewSelectCallback));
				// Cleared after the select so the next request for data does not run another
				// select in the same cycle.
				this.RequiresDataBinding = false;
				this.MarkAsDataBound();
				this.OnDataBound(EventArgs.Empty);
			}

			/// <summary>
			/// Handles the OnDataSourceViewSelectCallback event on the chart control
			/// </summary>
			/// <param name="retrievedData"></param>
			private void OnDataSourceViewSelectCallback(System.Collections.IEnumerable retrievedData)
			{

				// Counterpart to the check in PerformSelect: here DataBinding fires only for
				// DataSourceID binding.
				if(this.IsBoundUsingDataSourceID) 
					this.OnDataBinding(EventArgs.Empty);
				
				this.PerformDataBinding(retrievedData);
			}

			/// <summary>
			/// Performs the Control's DataBinding using the <see cref="UltraChart.DataSource"/> property
			/// of the control.
			/// <see cref="UltraChart.DataSource"/>
			/// </summary>
			/// <param name="retrievedData">DataSource assigned to the data member.</param>
			protected override void PerformDataBinding(System.Collections.IEnumerable retrievedData)
			{
				base.PerformDataBinding(retrievedData);
				// A null result leaves the chart's existing data in place instead of clearing it.
				if (retrievedData != null)
				{
					dataAppearance.DataSource = retrievedData;
					// The data source is assigned first because DataBind reads it.
					this.dataAppearance.DataBind();
				}
			}

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public override bool EnableTheming 
			{
				get 
				{
					return base.EnableTheming;
				}
				set 
				{
					base.EnableTheming = value;
				}
			}

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public override System.Web.UI.WebControls.FontInfo Font
			{
				get 
				{
					return base.Font;
				}
			}

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			[Browsable(false)]
			public override string CssClass
			{
				get 
				{
					return base.CssClass;
				}
				set 
				{
					base.CssClass = value;
				}
			}

			/// <summary>
			/// This property is not meant for use as it is not applicable to this control type.
			/// </summary>
			[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
			public override System.Drawing.Color ForeColor
			{
				get 
				{
					return base.ForeColor;
				}
				set 
				{
					base.ForeColor = value;
				}
			}
		#endregion //Overridden Base Class Member Methods

		/// <summary>
		/// This Property sets up UltraChart with BoxChart.
		/// For Descriptions of the class variables please refer to the BoxChartAppearance class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("SR_20061_2")]
		[LocalizedCategory("Win_SR_1")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public BoxChartAppearance    BoxChart 
		{  
			get { return (BoxChartAppearance)this.chartTypeAppearance[(int)ChartType.Box]; }
			set
			{
				if(value==null)
				{
					value = new BoxChartAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Box] = value;
				this.chartTypeAppearance[(int)ChartType.Box].SetComponent(this);
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}
		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBoxChart()
		{
			return this.BoxChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the BoxChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBoxChart()
		{
			this.BoxChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with ProbabilityChart.
		/// For Descriptions of the class variables please refer to the ProbabilityChartAppearance class.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("SR_20061_Probability")]
		[LocalizedCategory("Win_SR_1")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ProbabilityChartAppearance ProbabilityChart 
		{
			get { return (ProbabilityChartAppearance)this.chartTypeAppearance[(int)ChartType.Probability]; }
			set
			{
				if(value==null)
					value = new ProbabilityChartAppearance(this);
						
				this.chartTypeAppearance[(int)ChartType.Probability] = value;
				this.chartTypeAppearance[(int)ChartType.Probability].SetComponent(this);
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeProbabilityChart() 
		{
			return this.ProbabilityChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the ProbabilityChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetProbabilityChart()
		{
			this.ProbabilityChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with PointChart3D.
		/// For Descriptions of the class variables please refer to the PointChart3DAppearance class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedCategory("Win_SR_1")]
		[LocalizedDescription("SR_20062_54")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PointChart3DAppearance PointChart3D
		{
			get
			{
				return (PointChart3DAppearance)this.chartTypeAppearance[(int)ChartType.Point3D];
			}
			set
			{
				if(value==null)
				{
					value = new PointChart3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Point3D] = value;
				this.chartTypeAppearance[(int)ChartType.Point3D].SetComponent(this);
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePointChart3D() 
		{
			return this.PointChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the PointChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetPointChart3D()
		{
			this.PointChart3D.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with Funnel Chart.
		/// For Descriptions of the class variables please refer to the FunnelChartAppearance class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("SR_20062_47")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public FunnelChartAppearance FunnelChart 
		{  
			get { return (FunnelChartAppearance)this.chartTypeAppearance[(int)ChartType.Funnel]; }
			set 
			{
				if(value==null)
				{
					value = new FunnelChartAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Funnel] = value;
				// Calls SetComponent on value directly; value is the object just stored in the
				// slot, so this matches the other setters.
				value.SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeFunnelChart() 
		{
			return this.FunnelChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the FunnelChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetFunnelChart()
		{
			this.FunnelChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with Funnel3D chart.
		/// For Descriptions of the class variables please refer to the Funnel3DAppearance class.
		/// </summary>
		[LocalizedDescription("SR_20062_48")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Funnel3DAppearance FunnelChart3D
		{  
			get { return (Funnel3DAppearance)this.chartTypeAppearance[(int)ChartType.Funnel3D]; }
			set 
			{
				if(value==null)
				{
					value = new Funnel3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Funnel3D] = value;
				this.chartTypeAppearance[(int)ChartType.Funnel3D].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeFunnelChart3D() 
		{
			return this.FunnelChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the FunnelChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetFunnelChart3D()
		{
			this.FunnelChart3D.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with Pyramid Chart.
		/// For Descriptions of the class variables please refer to the PyramidChartAppearance class.
		/// </summary>
		[LocalizedDescription("SR_20062_49")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public PyramidChartAppearance PyramidChart
		{  
			get { return (PyramidChartAppearance)this.chartTypeAppearance[(int)ChartType.Pyramid]; }
			set 
			{
				if(value==null)
				{
					value = new PyramidChartAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Pyramid] = value;
				this.chartTypeAppearance[(int)ChartType.Pyramid].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializePyramidChart() 
		{
			return this.PyramidChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the PyramidChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetPyramidChart()
		{
			this.PyramidChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with Pyramid Chart3D.
		/// For Descriptions of the class variables please refer to the Pyramid3DAppearance class.
		/// </summary>
		[LocalizedDescription("SR_20062_50")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Pyramid3DAppearance PyramidChart3D
		{  
			get { return (Pyramid3DAppearance)this.chartTypeAppearance[(int)ChartType.Pyramid3D]; }
			set 
			{
				if(value==null)
				{
					value = new Pyramid3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Pyramid3D] = value;
				this.chartTypeAppearance[(int)ChartType.Pyramid3D].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializePyramidChart3D() 
		{
			return this.PyramidChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the PyramidChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetPyramidChart3D()
		{
			this.PyramidChart3D.Reset();
		}
		/// <summary>
		/// This Property sets up UltraChart with Cone3DChart.
		/// For Descriptions of the class variables please refer to the Cone3DChartAppearance class.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("SR_20062_51")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Cone3DAppearance ConeChart3D
		{  
			get { return (Cone3DAppearance)this.chartTypeAppearance[(int)ChartType.Cone3D]; }
			set 
			{
				if(value==null)
				{
					value = new Cone3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.Cone3D] = value;
				this.chartTypeAppearance[(int)ChartType.Cone3D].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeConeChart3D() 
		{
			return this.ConeChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the ConeChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetConeChart3D()
		{
			this.ConeChart3D.Reset();
		}

		/// <summary>
		/// Renders the chart to a System.Drawing.Image object and calls save
		/// on the object using the stream, format, and copies of the 
		/// specified imageSize and resolution to give callers the ability to
		/// render a chart at a different resolution and size from the Width 
		/// and Height properties of the chart control.
		/// </summary>
		/// <param name="stream">The stream to which the image is to be saved.</param>
		/// <param name="format">
		/// One of the <see cref="System.Drawing.Imaging.ImageFormat"/> values that specify
		/// the fromat of the image.
		/// </param>
		/// <param name="imageSize">
		/// The size in pixels to use when renderering the image.
		/// </param>
		/// <param name="resolution">
		/// The resolution setting you want to use for the rendered image.
		/// </param>
		public virtual void SaveTo(
			System.IO.Stream stream, 
			System.Drawing.Imaging.ImageFormat format,
			System.Drawing.Size imageSize,
			System.Drawing.SizeF resolution)
		{
			// sync the data before rendering in case we're 
			// in manual databind mode...
			if (this.RequiresDataBinding && this.IsBoundUsingDataSourceID
				||	 this.DataSource is System.Web.UI.DataSourceControl
				)
				this.PerformSelect();

			// The scene is rebuilt at the requested pixel size rather than at the control's Width
			// and Height.
			this.chartCore.SetSize( imageSize.Width, imageSize.Height );
			this.chartCore.DrawChart( );

			// The renderer's current image resolution is captured before the export render
			// replaces the image, so it can be restored afterwards.
			SizeF origImageRes = new SizeF(
				renderCS.chartImage.HorizontalResolution, 
				renderCS.chartImage.VerticalResolution 
				);

			renderCS.RenderChart( this.chartCore.SceneGraph, imageSize, resolution );

			// The bitmap is disposed once saved, so the stream keeps only the encoded bytes.
			using (Bitmap bitmap = renderCS.GetImage())
				bitmap.Save(stream, format);

			// Restores the control's own size and re-renders at the original resolution so later
			// page rendering is not left at the export size or dpi. The scene is redrawn only by
			// the next DrawChart, and the image size passed here is still the export size.
			this.chartCore.SetSize( WidthInPix, HeightInPix );
			renderCS.RenderChart( this.chartCore.SceneGraph, imageSize, origImageRes );
		}


		RenderingType IChartComponent.RenderingType 
		{
			get 
			{
				// Without a deployment scenario the control falls back to plain image rendering.
				return this.DeploymentScenario == null ? RenderingType.Image : this.DeploymentScenario.RenderingType;
			}
		}

		/// <summary>
		/// The preferred method of exporting the chart display in the 
		/// specified rendering output. Renders the chart chart object and
		/// calls save on the object using the export stream, format.
		/// </summary>
		/// <param name="stream">The stream to which the image is to be saved.</param>
		/// <param name="renderingType">The rendering type</param>
		public virtual void SaveTo( System.IO.Stream stream, RenderingType renderingType )
		{
			// Same pre-select as the image overload: DataSourceID binding still pending, or a
			// DataSourceControl set directly as DataSource, forces data to load before rendering.
			if ( 
					 this.RequiresDataBinding && this.IsBoundUsingDataSourceID || 
					 this.DataSource is System.Web.UI.DataSourceControl
					 )
				this.PerformSelect();

			// Flash and SVG output go to the stream only once, so the dirty flag set by drawing is
			// put back afterwards and the control's normal page rendering still treats the chart
			// as it did before.
			bool oldDirtyState = this.chartCore.Dirty;

			switch ( renderingType )
			{
				case RenderingType.Flash:
					// The renderer's Flash and SVG container fields are shared state; locking on
					// the renderer keeps one export from seeing another's container while a render
					// is running.
					lock ( this.renderCS )
					{
						this.chartCore.DrawChart( );
						// create the .swf container
						// always open the file without the default script injection logic
						this.renderCS.FlashContainer = new FlashContainer();
						// Passing null for the script and output arguments opens the container
						// without the default script injection; output is written to the stream
						// only at CloseFile.
						this.renderCS.FlashContainer.CreateFile( null, this, null, WidthInPix, HeightInPix, null );
						// render the chart - not dependent on a particular device context!
						this.renderCS.RenderChart( this.chartCore.SceneGraph, WidthInPix, HeightInPix );
						// have the flash container serialize the raw image data as an embedded image resource
						this.renderCS.FlashContainer.CloseFile( stream, this, false );
						// disassociate the inner flash container
						this.renderCS.FlashContainer = null;
					}
					break;
				case RenderingType.Svg:
					lock ( this.renderCS )
					{
                    	// Unlike the Flash branch, the size is set explicitly first so the scene
                    	// matches the dimensions handed to the SVG container.
                    	this.chartCore.SetSize( WidthInPix, HeightInPix );
						this.chartCore.DrawChart( );
						// create the .svg container
						// always open the file without the default script injection logic
						this.renderCS.SvgContainer = new SvgContainer();
						// The SVG container writes straight to the target stream from creation,
						// unlike Flash, which gets the stream only when closed.
						this.renderCS.SvgContainer.CreateFile( stream, null, this, null, WidthInPix, HeightInPix, null, null );
						// render the chart - not dependent on a particular device context!
						this.renderCS.RenderChart( this.chartCore.SceneGraph, WidthInPix, HeightInPix );
						// have the container do whatever it is supposed to
						this.renderCS.SvgContainer.CloseFile( false );
						// disassociate the inner svg container
						this.renderCS.SvgContainer = null;
					}
					break;
				case RenderingType.Image:
				default:
					// Anything other than Flash or SVG falls back to the bitmap overload, which
					// saves a BMP.
					this.SaveTo( stream, ImageFormat.Bmp );
					break;
			}

			// Restore the old dirty state; these markups are rendered to the stream only once.
			this.chartCore.Dirty = oldDirtyState;
		}

		/// <summary>
		/// This Property sets up UltraChart with SplineArea3D chart.
		/// For Descriptions of the class variables please refer to the SplineAreaChart3DAppearance class.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("SR_SplineAreaChart3D")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public SplineAreaChart3DAppearance SplineAreaChart3D
		{
			get { return (SplineAreaChart3DAppearance)this.chartTypeAppearance[(int)ChartType.AreaSpline3D]; }
			set 
			{
				if(value==null)
				{
					value = new SplineAreaChart3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.AreaSpline3D] = value;
				this.chartTypeAppearance[(int)ChartType.AreaSpline3D].SetComponent( this );
				((IChartComponent)this).Invalidate(CacheLevel.LayerLevelCache);
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeSplineAreaChart3D()
		{
			return this.SplineAreaChart3D.ShouldSerialize();
		}
		/// <summary>
		/// Resets the SplineAreaChart3D Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetSplineAreaChart3D()
		{
			this.SplineAreaChart3D.Reset();
		}
		
		/// <summary>
		/// This Property sets up UltraChart with SplineChart3D.
		/// For Descriptions of the class variables please refer to the SplineChart3DAppearance class.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[LocalizedDescription("SR_SplineChart3D")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public SplineChart3DAppearance SplineChart3D
		{
			get { return (SplineChart3DAppearance)this.chartTypeAppearance[(int)ChartType.LineAreaSpline3D]; }
			set 
			{
				if(value==null)
				{
					value = new SplineChart3DAppearance(this);
				}
				this.chartTypeAppearance[(int)ChartType.LineAreaSpline3D] = value;
				this.chartTypeAppearance[(int)ChartType.LineAreaSpline3D].SetComponent( this );
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// This Property sets up UltraChart with TreeMap Chart.
		/// For Descriptions of the class variables please refer to the TreeMapChartAppearance class.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedCategory("Win_SR_1")]
		[LocalizedDescription("SR_20061_TreeMap")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public TreeMapChartAppearance TreeMapChart
		{
			get { return (TreeMapChartAppearance)this.chartTypeAppearance[(int)ChartType.TreeMap]; }
			set 
			{
				if(value==null)
					value = new TreeMapChartAppearance(this);
						
				this.chartTypeAppearance[(int)ChartType.TreeMap] = value;
				this.chartTypeAppearance[(int)ChartType.TreeMap].SetComponent(this);
				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTreeMapChart() 
		{
			return this.TreeMapChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the TreeMapChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTreeMapChart()
		{
			this.TreeMapChart.Reset();
		}

		/// <summary>
		/// This Property sets up UltraChart with HistogramChart.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[LocalizedDescription("Web_SR_Histogram")]
		[LocalizedCategory("Web_SR_1")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HistogramChartAppearance HistogramChart
		{
			get 
			{ 
				return (HistogramChartAppearance)this.chartTypeAppearance[(int)ChartType.Histogram]; 
			}
			set
			{									
				if(value == null)
				{
					value = new HistogramChartAppearance( this );
				}

				this.chartTypeAppearance[(int)ChartType.Histogram] = value;
				this.chartTypeAppearance[(int)ChartType.Histogram].SetComponent( this );

				((IChartComponent)this).Invalidate( CacheLevel.LayerLevelCache );
			}
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeHistogramChart() 
		{
			return this.HistogramChart.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the HistogramChart Property to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHistogramChart()
		{
			// Unlike the other Reset methods, this goes through the setter with null, which
			// installs a fresh default HistogramChartAppearance and invalidates the cached layers.
			this.HistogramChart = null;
		}

		/// <summary>
		/// Used by Forms Designer to know dynamically if this Property is to be serialized.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] 
        protected virtual bool ShouldSerializeSplineChart3D()
		{
			return this.SplineChart3D.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the SplineChart3D Property to its default state.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ResetSplineChart3D()
		{
			this.SplineChart3D.Reset();
		}

		/// <summary>
		/// Gets/sets SmoothingMode. SmoothingMode specifies whether lines, 
		/// curves, and the edges of filled areas use smoothing (also called antialiasing). 
		/// One exception is that path gradient brushes do not obey the smoothing mode. 
		/// Areas filled using a PathGradientBrush are rendered the same way (aliased) regardless 
		/// of the SmoothingMode property.
		/// The HighSpeed and HighQuality values enable antialiasing. 
		/// There is no difference between HighSpeed and Default, 
		/// and there is no difference between HighQuality and AntiAlias.
		/// </summary>
		[LocalizedCategory("Web_SR_1")]
		[LocalizedDescription("Web_SR_67")]
		[DefaultValue(SmoothingMode.AntiAlias)]
		public virtual SmoothingMode SmoothingMode
		{
			get
			{
				return _SmoothingMode;
			}
			set
			{
				_SmoothingMode = value;
				// Cached layers were drawn with the old smoothing mode, so they are dropped.
				// TextRenderingHint does not invalidate them on set.
				InvalidateLayers();
			}
		}

		/// <summary>
		/// Renders directly into a graphics object to create PDF friendly graphics.
		/// </summary>
		/// <param name="g">The graphics object of a PDF document.</param>
		public void RenderPdfFriendlyGraphics(Graphics g)
		{
			int _width, _height;
			// Width.Value is taken as a pixel count whatever the Unit type is; fractional values
			// are truncated, e.g. 400.7 becomes 400.
			_width = (int)this.Width.Value;
			_height = (int)this.Height.Value;		
	
			this.RenderPdfFriendlyGraphics(g, _width, _height);
		}

		/// <summary>
		/// Renders directly into a graphics object to create PDF friendly graphics.
		/// </summary>
		/// <param name="g">The graphics object of a PDF document.</param>
		/// <param name="width">The width of the chart to be rendered.</param>
		/// <param name="height">The height of the chart to be rendered.</param>
		public void RenderPdfFriendlyGraphics(Graphics g, int width, int height)
		{
				// The core keeps this size after the call; nothing restores the control's own size
				// here.
				ChartCore.SetSize(width,height);
				ChartCore.DrawChart();
				// Drawn through the PDF renderer into the caller's Graphics, so no bitmap is
				// produced.
				renderPDF.RenderChart(ChartCore.SceneGraph, width, height, g);
		}

		/// <summary>
		/// Gets/sets the rendering method that will be applied to all text elements.
		/// </summary>
		[LocalizedCategory("Web_SR_1")]
		[DefaultValue(TextRenderingHint.SystemDefault)]
		[LocalizedDescription("Web_SR_68")]
		public virtual TextRenderingHint TextRenderingHint
		{
			get 
			{
				return _TextRenderingHint;
			}
			set 
			{
				_TextRenderingHint = value;
			}
		}
	}

	#region DesignUtil Class

	/// <summary>
	/// This class is used to provide information about hidden properties in appearance and data classes in the design time. Service Pack 2. VS.NET 05.
	/// </summary>
	[ EditorBrowsable( EditorBrowsableState.Never )
	, Browsable( false ) ]
	public class DesignUtil
	{
		/// <summary>
		/// This property returns _PlaceHolder class type.
		/// </summary>
		/// <returns>Type</returns>
		public static Type GetResourcesAppearancePlaceHolderType() { return typeof( Infragistics.UltraChart.Resources.Appearance._PlaceHolder ); }
		
		/// <summary>
		/// This property returns _PlaceHolder class type.
		/// </summary>
		/// <returns>Type</returns>
		public static Type GetDataPlaceHolderType() { return typeof( Infragistics.UltraChart.Data._PlaceHolder ); }
	}

	#endregion DesignUtil Class
}
