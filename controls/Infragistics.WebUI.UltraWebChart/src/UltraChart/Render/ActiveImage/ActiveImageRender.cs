using System;
using System.Text;
using System.Drawing;
using System.Collections;

using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;

using Infragistics.UltraChart.Core.Primitives;
using Infragistics.UltraChart.Data;
using Infragistics.UltraChart.Support;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.UltraChart.Render.ActiveImage
{

	/// <summary>
	/// Creates the MAP - struct that contains ordered visibility information that is used 
	/// upon click or control from the image area. Or html (tags for web chart output)
	/// </summary>
	public class ActiveImageRender
	{
		private IChartComponent _Component;     //the input chart designer


		#region ChartComponent

		private IChartComponent ChartComponent
		{
			get
			{
				return _Component;
			}
			set
			{
				_Component = value;
			}
		}
		#endregion //ChartComponent

		private Core.ChartCore _Core;   //for localized environment
		#region ChartCore

		private Core.ChartCore ChartCore
		{
			get
			{
				return _Core;
			}
			set
			{
				_Core = value;
			}
		}
		#endregion //ChartCore

		#region Constructor
		/// <summary>
		/// Create a new instance of the ActiveImageRender objec.
		/// </summary>
		public ActiveImageRender(IChartComponent component, Core.ChartCore core)
		{
			ChartComponent = component;
            ChartCore = core;
		}
		#endregion //Constructor



		#region Member vars
		private Rectangle clipRect;
		private bool useClip;
		#endregion //Member vars


		/// <summary>
		/// Records the clip state from a GraphicsContext primitive so later boxes in the same scene
		/// can be clipped to it.
		/// </summary>
		public void Draw(Core.Primitives.GraphicsContext gc)
		{
			// need to enforce the clipping area again...
			if (gc.GetResetClip())
				this.useClip = false;
			Rectangle rect = gc.GetClipBounds();
			// A zero-width or zero-height clip leaves the previous clip state as it was. Only a
			// reset turns clipping off.
			if (rect.Width > 0 && rect.Height > 0)
			{
				this.clipRect = rect;
				this.useClip = true;
			}
		}

		/// <summary>
		/// Walks the scene in order and adds one image-map area for each primitive flagged
		/// RecordHTML. PointSet and Polyline instead add one area per data point. The 508 title,
		/// longdesc and alt attributes are attached only when is508Compliant is set and the
		/// formatted text is non-empty.
		/// </summary>
		public void RenderChart(Core.SceneGraph scene,
			CIMMap map,
			bool is3DChart,
			bool is508Compliant)
		{
			if (null  == scene)
				return;

			Core.Primitives.Primitive p;
			System.Collections.IEnumerator e = scene.GetEnumerator();
			e.Reset();

			// The cast throws if the Section508 appearance is of another type. A null result makes
			// the first RecordHTML primitive fail.
			Section508WebAppearance appearance = (Section508WebAppearance)_Component.GetChartAppearance(ChartAppearanceTypes.Section508);

			for (int i=0;i<scene.Count;i++)
			{

				p = scene[i];
				if (p is Core.Primitives.GraphicsContext)
					Draw((Core.Primitives.GraphicsContext)p);

				// now see if this is a item we should add the HTML info to...
				if ((p.Caps & Core.Primitives.PrimitiveCaps.RecordHTML) > 0)
				{
					// format the title string, etc
					string title = appearance.ChartItems.TitleFormatString;
					string longdesc = appearance.ChartItems.LongDescUrl;
					string alt = appearance.ChartItems.AltTextFormatString;

					// These keys feed the keyword replacement below. They are overwritten for
					// every recorded primitive, so they must be set before formatting.
					ChartCore.Environment["CHART"] = p.Chart;
					ChartCore.Environment["DATA_ROW"] = p.Row;
					ChartCore.Environment["DATA_COLUMN"] = p.Column;
					ChartCore.Environment["DATA_VALUE"] = p.Value;
					if (p.DataPoint != null)
						ChartCore.Environment["ITEM_LABEL"] = p.DataPoint.Label;

					// The three strings are formatted once per primitive and shared by every area
					// that primitive produces.
					title = Core.Util.LabelFormatter.replaceKeywords( _Core.Environment, title );
					longdesc = Core.Util.LabelFormatter.replaceKeywords( _Core.Environment, longdesc);
					alt = Core.Util.LabelFormatter.replaceKeywords( _Core.Environment, alt );

					// The formatted strings carry data labels and values, so they are encoded here
					// for the attributes. HTMLTag writes attribute values as given (CIMMap encodes
					// its own title and alt the same way).
					title = System.Web.HttpUtility.HtmlAttributeEncode( title );
					longdesc = System.Web.HttpUtility.HtmlAttributeEncode( longdesc );
					alt = System.Web.HttpUtility.HtmlAttributeEncode( alt );

					// copy data to CIM objects
					string layerId = p.Layer.LayerID;
					if (p is Infragistics.UltraChart.Core.Primitives.Box)
					{
						CIMShape s = new CIMShape(CIMShape.RECT);
						Infragistics.UltraChart.Core.Primitives.Box box = (Infragistics.UltraChart.Core.Primitives.Box)p;
						s.LayerID = layerId;
						// need to clip for overflow boundaries
						Rectangle rect = box.rect;
						// The clip comes from the last GraphicsContext met earlier in the scene,
						// so primitive order decides which clip applies.
						if (useClip)
							rect = Rectangle.Intersect(this.clipRect,rect);
						// Image-map rect coords are left, top, right, bottom. Worked example: X =
						// 5, Y = 8, Width = 20, Height = 10 gives {5, 8, 25, 18}.
						s.setCoords(new Int32[] {rect.X,rect.Y,rect.X + rect.Width , rect.Y + rect.Height});
						s.row = box.Row;
						s.column = box.Column;
						s.Value = p;
						if (is508Compliant)
						{
							if (title.Length > 0)
								s.setAttribute("title",title);
							if (longdesc.Length > 0)
								s.setAttribute("longdesc",longdesc);
							if (alt.Length > 0)
								s.setAttribute("alt",alt);

						}
						map.Add(s);
					}
					else if (p is Infragistics.UltraChart.Core.Primitives.Ellipse)
					{
						CIMShape s = new CIMShape(CIMShape.CIRCLE);
						Infragistics.UltraChart.Core.Primitives.Ellipse e1 = (Infragistics.UltraChart.Core.Primitives.Ellipse)p;
						s.LayerID = layerId;
						// Division binds tighter than addition, so the centre is p1 + p2 / 2 on
						// each axis and the radius is p2.X / 2. Worked example: p1 = (10, 20) and
						// p2 = (40, 30) give the circle (30, 35, 20).
						s.setCoords( new Int32[] {e1.p1.X + e1.p2.X / 2, e1.p1.Y + e1.p2.Y / 2, e1.p2.X / 2});
						s.row = e1.Row;
						s.column = e1.Column;
						s.Value = p;
						if (is508Compliant)
						{
							if (title.Length > 0)
								s.setAttribute("title",title);
							if (longdesc.Length > 0)
								s.setAttribute("longdesc",longdesc);
							if (alt.Length > 0)
								s.setAttribute("alt",alt);

						}
						map.Add(s);
					}

					if (p is Infragistics.UltraChart.Core.Primitives.Polygon)
					{
						Infragistics.UltraChart.Core.Primitives.Polygon polygon = (Infragistics.UltraChart.Core.Primitives.Polygon)p;
						CIMShape s = new CIMShape(polygon);
						s.row = polygon.Row;
						s.LayerID = layerId;
						s.column = polygon.Column;
						s.Value = p;
						if (is508Compliant)
						{
							if (title.Length > 0)
								s.setAttribute("title",title);
							if (longdesc.Length > 0)
								s.setAttribute("longdesc",longdesc);
							if (alt.Length > 0)
								s.setAttribute("alt",alt);

						}
						map.Add(s);

					}
					else if (p is Infragistics.UltraChart.Core.Primitives.Path)
					{
						Infragistics.UltraChart.Core.Primitives.Path path = (Infragistics.UltraChart.Core.Primitives.Path)p;
						// Paths with a null Value produce no area.
						if (path.Value != null)
						{
							System.Drawing.PointF[] pathPoints = path.GraphicsPath.PathPoints;
							System.Drawing.Point[] points = new System.Drawing.Point[pathPoints.Length];
							int j = 0;
							foreach(PointF pt in pathPoints)
							{
								// The cast truncates toward zero. Worked example: 3.7 becomes 3
								// and -0.5 becomes 0.
								points[j] = new Point((int)pt.X, (int)pt.Y);
								j++;
							}

							Infragistics.UltraChart.Core.Primitives.Polygon polygonPath = new Core.Primitives.Polygon( points );
							polygonPath.Row = p.Row;
							polygonPath.Column = p.Column;
							polygonPath.Value = p.Value;
						
							CIMShape s = new CIMShape(polygonPath);
							s.row = polygonPath.Row;
							s.LayerID = layerId;
							s.column = polygonPath.Column;
							s.Value = p;
							if (is508Compliant)
							{
								if (title.Length > 0)
									s.setAttribute("title",title);
								if (longdesc.Length > 0)
									s.setAttribute("longdesc",longdesc);
								if (alt.Length > 0)
									s.setAttribute("alt",alt);

							}
							map.Add(s);
						}
					}
					else if (p is Infragistics.UltraChart.Core.Primitives.Wedge)
					{
						Infragistics.UltraChart.Core.Primitives.Wedge w = (Infragistics.UltraChart.Core.Primitives.Wedge)p;
						// The same radius is passed for both axes, so the wedge is treated as
						// circular. An inner radius of 0 gives a full pie slice.
						CIMShape s = new CIMShape( w.Center.X, w.Center.Y, w.Radius, w.Radius, w.RadiusInner, w.RadiusInner, w.startAngle, w.angleSweep);
						s.LayerID = layerId;
						s.row = w.Row;
						s.column = w.Column;
						s.Value = p;
						if (is508Compliant)
						{
							if (title.Length > 0)
								s.setAttribute("title",title);
							if (longdesc.Length > 0)
								s.setAttribute("longdesc",longdesc);
							if (alt.Length > 0)
								s.setAttribute("alt",alt);

						}
						map.Add(s);
					}
					else if (p is Infragistics.UltraChart.Core.Primitives.PointSet)
					{
						Infragistics.UltraChart.Core.Primitives.PointSet ps = (Infragistics.UltraChart.Core.Primitives.PointSet)p;
						// Null entries, and points without the DataPoint cap, produce no area.
						// Each remaining point becomes a circle of its hitTestRadius.
						for (int k=0;k<ps.points.GetLength(0);k++)
						{
							if (ps.points[k] != null && (ps.points[k].Caps & Core.Primitives.PrimitiveCaps.DataPoint) > 0)
							{
								CIMShape s = new CIMShape(CIMShape.CIRCLE);

								s.setCoords( new Int32[] {
															 ps.points[k].point.X, 
															 ps.points[k].point.Y, 
															 ps.points[k].hitTestRadius
														 }
									);
								s.LayerID = layerId;
								s.row = ps.points[k].Row;
								s.column = ps.points[k].Column;
								// Value is the individual point rather than the whole set, so a
								// hit resolves to that point.
								s.Value = ps.points[k];
								if (is508Compliant)
								{
									if (title.Length > 0)
										s.setAttribute("title",title);
									if (longdesc.Length > 0)
										s.setAttribute("longdesc",longdesc);
									if (alt.Length > 0)
										s.setAttribute("alt",alt);

								}
								map.Add(s);
							}

						}
					}
					else if (p is Infragistics.UltraChart.Core.Primitives.Polyline)
					{
 
						Infragistics.UltraChart.Core.Primitives.Polyline pl = (Infragistics.UltraChart.Core.Primitives.Polyline)p;
						for (int k=0;k<pl.points.Length;k++)
						{
							if (pl.points[k] != null && (pl.points[k].Caps & Core.Primitives.PrimitiveCaps.DataPoint) > 0)
							{
								CIMShape s = new CIMShape(CIMShape.CIRCLE);
								s.setCoords( new Int32[] {
															 pl.points[k].point.X, 
															 pl.points[k].point.Y, 
															 pl.points[k].hitTestRadius
														 }
									);
								s.row = pl.points[k].Row;
								s.column = pl.points[k].Column;
								s.Value = pl.points[k];
								s.LayerID = layerId;
								if (is508Compliant)
								{
									if (title.Length > 0)
										s.setAttribute("title",title);
									if (longdesc.Length > 0)
										s.setAttribute("longdesc",longdesc);
									if (alt.Length > 0)
										s.setAttribute("alt",alt);

								}
								map.Add(s);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Provides a mechanism to associate event callback scripts with
	/// any displayed chart image.  The script is executed when the
	/// associated event happens for the imagemap.
	/// </summary>
	public class CIMEventDelegate
	{
		/// <summary>
		/// These are distinct bit flags and can be combined with OR. Worked example: MOUSE_OVER |
		/// MOUSE_CLICKED is 0x05.
		/// </summary>
		public static readonly int MOUSE_OVER = 0x01;
		public static readonly int MOUSE_OUT = 0x02;
		public static readonly int MOUSE_CLICKED = 0x04;
		public static readonly int DRILLED_DOWN = 0x08;
		public static readonly int MOUSE_DOUBLECLICKED = 0x10;

		#region constructors
		/// <summary>
		/// Construct an empty CIMEventDelegate.
		/// </summary>
		public CIMEventDelegate()
		{
			this.m_lang = ScriptLanguage.JavaScript;
		}

		/// <summary>
		/// Constructs a CIMEventDelegate with the specifiec script language.
		/// </summary>
		/// <param name="name">The language of the script
		/// <para>ScriptLanguage.JavaScript</para>
		/// <para>ScriptLanguage.VBScript</para>
		/// </param>
		public CIMEventDelegate(ScriptLanguage name)
		{
			this.m_lang = name;
		}

		/// <summary>
		/// Constructs the object with the specified name of the event delegate
		/// and the specified script language.
		/// </summary>
		/// <param name="name">The name of the event delegate being created</param>
		/// <param name="language">The language of the script
		/// <para>ScriptLanguage.JavaScript</para>
		/// <para>ScriptLanguage.VBScript</para>
		/// </param>
		public CIMEventDelegate(String name, ScriptLanguage language)
		{
			this.m_name = name;
			this.m_lang = language;
		}

		/// <summary>
		/// Constructs the object with the specified name of the event delegate
		/// and the default language which is Javascript
		/// </summary>
		/// <param name="name">The name of the event delegate being created</param>
		public CIMEventDelegate(String name)
		{
			// This constructor leaves m_lang at its default enum value rather than assigning
			// JavaScript explicitly.
			this.m_name = name;
		}
		#endregion

		private ScriptLanguage m_lang;
		#region Language

		/// <summary>
		/// The language of the script.
		/// <para>ScriptLanguage.JavaScript</para>
		/// <para>ScriptLanguage.VBScript</para>
		/// </summary>
		/// Returns ScriptLanguage
		public ScriptLanguage Language
		{
			get
			{
				return m_lang;
			}
			set
			{
				m_lang = value;
			}
		}
		#endregion

		private String m_URL = "";
		#region URL

		/// <summary>
		/// This property is not support and is not used.
		/// </summary>
		public String URL
		{
			get
			{
				return m_URL;
			}

			set
			{
				m_URL = value;
			}
		}
		#endregion

		private String m_code = "";
		#region Code

		/// <summary>
		/// The block of text expected to be inserted between script begin and end tags
		/// </summary>
		public String Code
		{
			get
			{
				return m_code;
			}

			set
			{
				m_code = value;
			}
		}
		#endregion

		private String m_name = "";
		#region Name

		/// <summary>
		/// The name of the delegate. This is also used as the javascript function name.
		/// </summary>
		public String Name
		{
			get
			{
				return m_name;
			}

			set
			{
				m_name = value;
			}
		}
		#endregion

		// name of the javascript function
		// no spaces, no arguments, 1st char is a letter
		private String m_funcArgs =  "this_ref, row, column, event_name"; //  4 args :  (Element this, int row, int col, String event)
		#region Arguments

		/// <summary>
		/// Arguments can take form of a single String, such as:
		/// <code>cim.arguments = "arg1, arg2, arg3, arg4";</code>
		/// <para>or, can be of string array format, example:</para>
		/// <code>cim.arguments = new String[] { "arg1", "arg2", "arg3", "ar64" } </code>
		/// </summary>
		public Object Arguments
		{
			get
			{
				return m_funcArgs;
			}
				
			// A string is stored as is. An array is joined with "," and no spaces, so { "a", "b" }
			// becomes "a,b". Any other type, including null, is ignored and the old value stays.
			set
			{
				if (value is String)
				{
					m_funcArgs = (string) value;
				}
				else if (value is String[])
				{
					// An empty array throws IndexOutOfRangeException here.
					m_funcArgs = ((String[])value)[0];
					for (int i=1; i<((String[])value).Length; i++)
					{
						m_funcArgs += ","+((String[])value)[i];
					}
				}
			}
		}
		#endregion

		private String m_decl = "";
		#region DeclSpec

		/// <summary>
		/// Provides a declaration-specific string or rule.  I.E:
		/// <code>cim.declspec = "FOR=$01A ON=onload";</code>
		/// </summary>
		public String DeclSpec
		{
			get 
			{
				return m_decl;
			}
			set
			{
				m_decl = value;
			}
		}

		#endregion

		#region toString

		/// <summary>
		/// Renders the html text representation of the event delegate
		/// </summary>
		/// <returns>String</returns>
		public override string ToString()
		{
			ScriptConstants con = new ScriptConstants();
			con.Language = m_lang;
			StringBuilder text = new StringBuilder();
			text.Append("<!-- " + con.getName() + " code for listener " + m_name + "  BEGIN -->\n");
			text.Append(con.getTagBegin() + "\n");
			text.Append(m_decl + "\n\n");
			text.Append(con.getFuncOpen(m_name, m_funcArgs) + "\n");
			text.Append(Code + "\n");
			text.Append(con.getFuncClose() + "\n");
			text.Append(con.getTagEnd() + "\n");
			text.Append("<!-- " + con.getName() + " code for listener " + m_name + " END -->\n");
			return text.ToString();
		}
		#endregion
	}
	/// <summary>
	/// Represents an tag in HTML
	/// </summary>
	public class HTMLTag : ArrayList
	{
		private const String TAGNAME_DEFAULT = "pvtag";
		private String tagName = TAGNAME_DEFAULT;
		private Hashtable attrib;
		/// <summary>
		/// depth is static, so one indentation counter is shared by every HTMLTag. Nested ToString
		/// calls raise and lower it around each child.
		/// </summary>
		private static int depth;
		/// <summary>
		/// Constructor - initializes the default tag
		/// </summary>
		public HTMLTag()
		{
			attrib = new Hashtable();
		}

		/// <summary>
		/// Constructor - initializes the specified tag
		/// </summary>
		/// <param name="name">The name of the tag</param>
		public HTMLTag(String name)
		{
			this.attrib = new Hashtable();
			this.tagName = name;
		}

		/// <summary>
		/// Constructor - initializes the default tag with an ArrayList
		/// of elements that can be put between the tag. </summary>
		/// <param name="elements">ArrayList of elements for the tag's content between
		/// the  and <tagName> elements..
		/// </param>
		public HTMLTag(ArrayList elements)
		{
			attrib = new Hashtable();
			for (int i=0; i<elements.Count; i++)
				Add(elements[i]);
		}
		
		/// <summary>
		/// Constructor - initializes the default tag with a Hashtable of HTML
		/// Attributes to be enclosed by the tag's opening tag element.
		/// </summary>
		/// <param name="atrs">Hashtable of attributes</param>
		public HTMLTag(Hashtable atrs)
		{
			// This constructor keeps the caller's Hashtable, so later changes on either side show
			// in both.
			this.attrib = atrs;
		}

		/// <summary>
		/// Constructor - initializes the the tag with a tagName, a Hashtable
		/// of HTML Attribuites, and an ArrayList of tag content.
		/// </summary>
		/// <param name="name">Name of tag</param>
		/// <param name="atrs">Hashtable of attributes</param>
		/// <param name="elements">ArrayList of elements for the tag's content between
		/// the  and <tagName> elements..
		/// </param>
		public HTMLTag(String name, Hashtable atrs, ArrayList elements)
		{
			// The new Hashtable is discarded at once because atrs replaces it. A null atrs leaves
			// attrib null.
			attrib = new Hashtable();
			tagName = name;
			this.attrib = atrs;
			for (int i=0; i<elements.Count; i++) 
				Add(elements[i]);
		}
		
		/// <summary>
		/// To String for this object
		/// </summary>
		/// <returns>String</returns>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder();
			text.Append("<" + tagName);
			bool noclose = false;

			if (attrib != null) 
			{
				IDictionaryEnumerator i = attrib.GetEnumerator();
				Object key = null;
				while(i.MoveNext())
				{
					key = i.Key;
					text.Append(" " + key+"=\""+i.Value+"\"");
				}
				// A tag with no children self-closes, except "map", which keeps an explicit close
				// tag even when empty.
				noclose = (this.Count == 0) && this.tagName != "map";
				if (noclose)
					text.Append(" /");
				text.Append(">\n");
				// parse its children
				for (int a =0; a<this.Count; a++)
				{
					depth++;
					// Each child is indented by the current depth in tabs. The closing tag gets
					// one tab fewer.
					int j=0; for (; j<depth; j++) text.Append('\t');
					text.Append(this[a].ToString());
					depth--;
				}
			}
			int k=0; for (; k<depth-1; k++) text.Append('\t');
			// No end tag is written for self-closed tags or for names that
			// ScriptConstants.excludeEndTag excludes.
			if (!ScriptConstants.excludeEndTag(tagName) && !noclose)
			{ // if excluded and is set noclose already, we should skip
				text.Append("</"+tagName+">\n");
			}

			return text.ToString();
		}

		/// <summary>
		/// Get the name of the HTML Tag
		/// </summary>
		/// <returns>String</returns>
		public String getName()
		{
			return tagName;
		}


		public void setName(String name)
		{
			tagName = name;
		}

		/// <summary>
		/// Remove an attribute from the tag
		/// </summary>
		/// <param name="name">The name of the attribute to remove</param>
		public void removeAttribute(Object name)
		{
			attrib.Remove(name);
		}

		/// <summary>
		/// Add/Update an attribute to the tag using the key-value methodology
		/// of a HashTable
		/// </summary>
		/// <param name="name">The name of the attribute to add/update</param>
		/// <param name="value">The value</param>
		public void setAttribute(Object name, Object value) 
		{
			attrib[name] = value; 
		}
		/// <summary>
		/// Get the value of the attribute that has the specified name
		/// </summary>
		/// <param name="name">The name of the attribute whose value should be returned</param>
		/// <returns>The value of the attribute</returns>
		public Object getAttribute(Object name) 
		{ 
			return attrib[name]; 
		}
		
		/// <summary>
		/// add all attributes in
		/// </summary>
		public void setAttributes(String[] attribs) 
		{ 
			// Values are read as name/value pairs. A trailing odd entry is ignored, and
			// Hashtable.Add throws on a duplicate name.
			for (int i=0; i < attribs.Length-1; i+=2)
				attrib.Add(attribs[i], attribs[i+1]);
		}

		/// <summary>
		/// Replaces the table by reference. The caller's Hashtable is then shared with this tag.
		/// </summary>
		public void setAttributes(Hashtable attribs) { attrib = attribs; }
		public Hashtable getAttributes() { return attrib; }
	
		public void clearAttributes() { attrib.Clear(); }
		public override void Clear() { base.Clear(); }		
	}
}
