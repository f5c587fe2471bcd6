using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.NavigationControls
{
	#region Dependencies

	using IG = Infragistics.Web.UI;
	using IGF = Infragistics.Web.UI.Framework;

	using IGNAV = Infragistics.Web.UI.NavigationControls;
	
	#endregion // Dependencies

	/// <summary>
	/// Class DataTreeRenderer.
	/// </summary>
	public class DataTreeRenderer : RendererBase
	{
		#region Static Variables

		/// <summary>
		/// Connector-line images. Positions matter: GetNodeImageIndex and RenderNodeSpace pick
		/// entries by index (0 blank, 2/5/8 first/middle/last, +1 plus, +2 minus, 13-15 single, 16
		/// line), so reordering changes what is drawn.
		/// </summary>
		private static string[] _connectorLineImages = new string[] {
				"igdt_Blank.gif",
				"igdt_Empty.gif",
				"igdt_First.gif",
				"igdt_FirstPlus.gif",
				"igdt_FirstMinus.gif",
				"igdt_Middle.gif",
				"igdt_MiddlePlus.gif",
				"igdt_MiddleMinus.gif",
				"igdt_Last.gif",
				"igdt_LastPlus.gif",
				"igdt_LastMinus.gif",
				"igdt_Plus.gif",
				"igdt_Minus.gif",
				"igdt_Single.gif",
				"igdt_SinglePlus.gif",
				"igdt_SingleMinus.gif",
				"igdt_Line.gif"
			};

		/// <summary>
		/// Images used when connector lines are off, indexed 0 leaf, 1 plus, 2 minus by
		/// GetNodeImageIndex.
		/// </summary>
		private static string[] _noConnectorLineImages = new string[] {
					"igdt_Leaf.gif",
					"igdt_Plus.gif",
					"igdt_Minus.gif",
			};

		#endregion // Static Variables

		#region Constants

		/// <summary>
		/// Value of the client marker attribute on the hidden loading-message list, so client
		/// script can find it.
		/// </summary>
		internal const string DataLoadingMessageMarker = "DataLoadingMessage";

		#endregion // Constants

		#region Members

		/// <summary>
		/// The data tree being rendered.
		/// </summary>
		protected WebDataTree _dataTree;
		/// <summary>
		/// Manager of the embedded images.
		/// </summary>
		protected ImageManager _imageManager;
		private String _baseImageDir;
		/// <summary>
		/// String of '0'/'1' flags, one per ancestor level, nearest parent first; read by
		/// RenderNodeSpace only during callbacks.
		/// </summary>
		private String _displayChain;
		/// <summary>
		/// Set in Initialize and again in RenderNodes from the tree's current checkbox mode.
		/// </summary>
		private bool _renderCheckBoxes;
		private bool _applyDragDropCss;

		#endregion // Members

		#region Properties

		#region Protected/Internal

		/// <summary>
		/// Gets or sets the display chain.
		/// </summary>
		/// <value>The display chain value.</value>
		protected internal String DisplayChain
		{
			get
			{
				return this._displayChain;
			}
			set
			{
				this._displayChain = value;
			}
		}

		#region IsAppliedDragDropCss

		internal bool IsAppliedDragDropCss
		{
			get { return this._applyDragDropCss; }
		}

		#endregion // IsAppliedDragDropCss

		#endregion // Protected/Internal

		#endregion // Properties


		#region Methods

		#region Protected/Internal

		#region RenderContents

		/// <summary>
		/// Renders the content into the <see cref="T:System.Web.UI.HtmlTextWriter"/> object.
		/// </summary>
        /// <param name="writer">The output stream that renders HTML content to the client.</param>
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			(this.Control as WebDataTree).AllNodesSnapshot = null;

			// Initialize must follow the base call and come before anything that reads _dataTree
			// or _imageManager.
			base.RenderContents(writer);
			
			this.Initialize(writer);

			if (this.DesignMode == false)
			{
				// Image list is emitted only at run time; the design surface gets none.
				_imageManager.RenderImages(writer, this.ClientID);
				this.NewLine(writer);
			}

			// Setting CssClass before AddAttributesToRender makes the outer div carry the
			// container class.
			this._dataTree.ControlStyle.CssClass = StyleBot.GetStyleClassString(StyleClass.Container, this._dataTree.CssClass);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");

			// Hidden at run time until client script shows it; the designer must see the tree.
			if (this.DesignMode == false)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");

			this.AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			// These attributes are added after the div is opened, so they land on the following
			// input, not on the div.
			if (this._dataTree.TabIndex != 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, this._dataTree.TabIndex.ToString());

			writer.AddAttribute(HtmlTextWriterAttribute.Title, String.Empty);

			writer.AddAttribute( HtmlTextWriterAttribute.ReadOnly, "readonly" );

			// Off-screen zero-size input that holds keyboard focus and tab order for the tree
			// while staying invisible.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");

			// Only on Safari.
			bool isSafari = this.RunBot.UserAgent.IsSafari;
			if (isSafari)
			{
				writer.AddStyleAttribute("outline", "0");
			}

			// Safari gets a 1px box, presumably because it won't focus a zero-size input; outline
			// 0 hides its focus ring.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, isSafari ? "1px" : "0px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, isSafari ? "1px" : "0px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, "1px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Left, "-50000px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Top, "-50000px");
			writer.AddStyleAttribute("border", "0px");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();


			// Empty here; the client renderer overrides it to emit a node template before the real
			// nodes.
			this.RenderClientSideTemplate(writer);

			// Top-level call passes addNoWalkAttribute true, marking the root list.
			if (this._dataTree.Nodes.Count > 0)
				this.RenderNodes(this._dataTree.Nodes, writer, true);
			else
			{
				this.RenderNoNodesTemplate(writer);
			}

			// The loading element is written when either a message or a template is set; the
			// template wins when both are.
			if (!string.IsNullOrEmpty(_dataTree.DataLoadingMessage) || _dataTree.DataLoadingTemplate != null)
				this.RenderDataLoadingMessage(writer);

			writer.RenderEndTag();

			// Restores the line break that Initialize cleared, so markup after the tree is not
			// packed onto one line.
			writer.NewLine = "\r\n";
		}

		/// <summary>
		/// Renders client side information.
		/// </summary>
		/// <param name="writer"></param>
		protected virtual void RenderClientSideTemplate(HtmlTextWriter writer)
		{
		}
		#endregion //RenderContents
		
		#region AddStandardPropertiesToRender
		/// <summary>
		/// Adds common properties that are supported by all controls to the property dictionary for a control.
		/// These properties are added only if not null value or empty string.
		/// </summary>
		/// <param name="writer"></param>
		protected override void AddStandardPropertiesToRender(HtmlTextWriter writer)
		{
			// ID
			if (this.Control.ID != null)
				writer.AddAttribute(HtmlTextWriterAttribute.Id, this.Control.ClientID);

			// Access key.
			string accessKey = this.Control.AccessKey;
			// Assumes AccessKey and ToolTip never return null; a null would throw here.
			if (accessKey.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Accesskey, accessKey);

			// Enabled.
			if (!this.Control.Enabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");

			// Tool tip.
			string toolTip = this.Control.ToolTip;
			if (toolTip.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Title, toolTip);
		}
		#endregion //AddStandardPropertiesToRender

		/// <summary>
		/// Renders the data loading message.
		/// </summary>
		/// <param name="writer">Writer.</param>
		protected virtual void RenderDataLoadingMessage(HtmlTextWriter writer)
		{
			this.RunBot.AddXAttribute(writer, ClientAttributeMarker,
				DataLoadingMessageMarker);

			string className = StyleBot.GetStyleClassString(StyleClass.DataLoadingMessage);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
			writer.AddStyleAttribute(HtmlTextWriterStyle.ListStyleType, "none");
			// Same indent as child groups, so the loading message lines up with nested nodes when
			// no connector lines are drawn.
			if (this._dataTree.EnableConnectorLines == false && this._dataTree.NodeIndent > 0)
				writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, String.Format("{0}px", this._dataTree.NodeIndent));

			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			writer.RenderBeginTag(HtmlTextWriterTag.Li);

			if (this._dataTree.DataLoadingTemplate != null)
			{
				// Clearing first keeps a second render from adding the template's controls twice.
				this._dataTree.DataLoadingTemplateContainer.Controls.Clear();
				this._dataTree.DataLoadingTemplate.InstantiateIn(this._dataTree.DataLoadingTemplateContainer);
				// Added to the tree's control tree before DataBind so binding expressions can
				// resolve against the page.
				this._dataTree.Controls.Add(this._dataTree.DataLoadingTemplateContainer);
				this._dataTree.DataLoadingTemplateContainer.DataBind();
				this._dataTree.DataLoadingTemplateContainer.RenderControl(writer);
			}
			else
			{
				string className2 = StyleBot.GetStyleClassString(StyleClass.DataLoadingMessageContent);
				if (string.IsNullOrEmpty(_dataTree.DataLoadingMessageCssClass) == false)
					className2 = string.Format("{0} {1}", className2, _dataTree.DataLoadingMessageCssClass);

				writer.AddAttribute(HtmlTextWriterAttribute.Class, className2);
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.Write(_dataTree.DataLoadingMessage);
				writer.RenderEndTag();
			}

			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// Renders the template to be shown when there are no nodes.
		/// </summary>
		/// <param name="writer">The <see cref="HtmlTextWriter"/></param>
		protected virtual void RenderNoNodesTemplate(HtmlTextWriter writer)
		{
			// With no template an empty tree renders nothing inside the container.
			if (this._dataTree.NoNodesTemplate == null)
				return;

			this._dataTree.NoNodesTemplateContainer.Controls.Clear();
			this._dataTree.NoNodesTemplate.InstantiateIn(this._dataTree.NoNodesTemplateContainer);
			this._dataTree.Controls.Add(this._dataTree.NoNodesTemplateContainer);
			this._dataTree.NoNodesTemplateContainer.DataBind();
			this._dataTree.NoNodesTemplateContainer.RenderControl(writer);
		}

		#region Initialize
		/// <summary>
		/// Initializes the object.
		/// </summary>
		protected internal virtual void Initialize(HtmlTextWriter writer)
		{
			this._dataTree = this.Control as WebDataTree;
			this._baseImageDir = StyleBot.ImageDirectoryResolved();
			// Drag-drop CSS needs drag or drop on, drop insertion on, and connector lines off.
			this._applyDragDropCss = (this._dataTree.DragDropSettings.EnableDragDrop || this._dataTree.DragDropSettings.AllowDrop) &&
				this._dataTree.DragDropSettings.EnableDropInsertion &&
				false == this._dataTree.EnableConnectorLines;

			List<string> checkImages = new List<string>();
			this._renderCheckBoxes = this._dataTree.CheckBoxMode != CheckBoxMode.Off;

			if (this._renderCheckBoxes)
			{
				checkImages.Add("ig_checkbox_off.gif");
				checkImages.Add("ig_checkbox_on.gif");
				checkImages.Add("ig_checkbox_partial.gif");
			}

			// The image set depends on connector lines, so GetNodeImageIndex must use the same
			// flag to pick indices.
			if (this._dataTree.EnableConnectorLines)
				this._imageManager = new ImageManager(StyleBot.ImageDirectoryResolved(), _connectorLineImages, checkImages);
			else
				this._imageManager = new ImageManager(StyleBot.ImageDirectoryResolved(), _noConnectorLineImages, checkImages);

			// Cleared so nested tags are written with no line breaks, since whitespace between
			// inline images and links would show as gaps.
			writer.NewLine = String.Empty;
		}
		#endregion // Initialize

		#region RenderNodes
		/// <summary>
		/// Renders a list of nodes.
		/// </summary>
		/// <param name="nodes">The list of nodes to be rendered.</param>
		/// <param name="addNoWalkAttribute">Determines whether to walk paths considering that these nodes have no children.</param>
		/// <param name="writer">
		/// <para>The object to which the content is to be written.</para>
		/// </param>
		public virtual void RenderNodes(DataTreeNodeCollection nodes, HtmlTextWriter writer, bool addNoWalkAttribute)
		{
			// Set on every call because RenderNode reads it for each node in this list.
			this._renderCheckBoxes = this._dataTree.CheckBoxMode != CheckBoxMode.Off;

			DataTreeNode parent = nodes.Owner as DataTreeNode;
			// Collapsed child groups are rendered hidden so client expand can show them without a
			// round trip; the designer skips them.
			if (parent != null && !parent.Expanded)
			{
				if (this._dataTree.RunBot.StyleBot.IsDesignMode)
					return;

				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			}

			if (addNoWalkAttribute)
				this.RunBot.AddXAttribute(writer,
				   DataTreeRenderer.ClientAttributeNoWalk, "1");

			string classString = this._dataTree.NodeSettings.GroupCssClass;
			if (string.IsNullOrEmpty(classString))
				classString = this._applyDragDropCss ? StyleBot.GetStyleClassString(StyleClass.GroupDrag) : StyleBot.GetStyleClassString(StyleClass.Group);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);

			// Only groups directly under root nodes get a height limit; the node's own height wins
			// over the tree-wide one, e.g. 150.7 renders as "150px".
			if (parent != null &&
				false == this.DesignMode &&
				parent.Level == 0)
			{
				bool setScrolling = false;
				Unit height = parent.NodeContentsHeight;
				if (false == height.IsEmpty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, string.Format("{0}px",
						((int)parent.NodeContentsHeight.Value).ToString()));
					setScrolling = true;
				}
				else
				{
					height = parent.DataTree.NodeContentsHeight;
					if (false == height.IsEmpty)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, string.Format("{0}px",
							((int)parent.DataTree.NodeContentsHeight.Value).ToString()));
						setScrolling = true;
					}
				}
				if (setScrolling)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "auto");
					writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
				}
			}

			//  only indent child groups locally when connector lines are off
			if (parent != null && this._dataTree.EnableConnectorLines == false && this._dataTree.NodeIndent > 0)
				writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, String.Format("{0}px", this._dataTree.NodeIndent));

			// Style and attributes added above all attach to this ul.
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);

			foreach (DataTreeNode node in nodes)
				RenderNode(node, writer, false);

			writer.RenderEndTag();
		}
		#endregion // RenderNodes

		/// <summary>
		/// Renders a node.
		/// </summary>
		/// <param name="node">The node to be rendered.</param>
		/// <param name="identSubnodes">Determines whether to ident the subnodes when rendering them.</param>
		/// <param name="writer">
		/// <para>The object to which the content is to be written.</para>
		/// </param>
		public virtual void RenderNode(DataTreeNode node, HtmlTextWriter writer, bool identSubnodes)
		{
			// Custom node attributes go first so they land on the li together with the address and
			// class below.
			node.Attributes.AddAttributes(writer);

			// Client script finds the node object from this full address.
			this.AddXAttribute(writer, ClientAttributeAddress, ((IObjectBase)node).FullAddress);
			string classString = this._dataTree.NodeSettings.HolderCssClass;
			if (string.IsNullOrEmpty(classString))
				classString = this._applyDragDropCss ? StyleBot.GetStyleClassString(StyleClass.NodeDrag) : StyleBot.GetStyleClassString(StyleClass.Node);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);

			if (!node.Visible)
				writer.AddStyleAttribute("display", "none");

			writer.RenderBeginTag(HtmlTextWriterTag.Li);

			//  if Connector Lines enabled, draw connector lines
			if (this._dataTree.EnableConnectorLines)
				this.RenderNodeSpace(node, writer);

			//  render Expand/Collapse images
			this.RenderNodeExpandImage(node, writer);

			//  render CheckBoxes
			if (this._renderCheckBoxes)
				this.RenderNodeCheckBox(node, writer);

			//  render node text
			if (((ITemplatedObject)node).HasTemplate && this._dataTree.EnableRenderingTemplatesInTables)
			{
				// The container needs a Page to resolve URLs and controls when it is rendered
				// outside the normal control tree.
				if (((ITemplatedObject)node).TemplateContainer.Page == null)
				{
					((ITemplatedObject)node).TemplateContainer.Page = this._dataTree.Page;
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
				writer.RenderBeginTag(HtmlTextWriterTag.Table);
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				// These attributes and the class from RenderNodeClass go onto the td, not the tr,
				// since they come after the tr is opened.
				this.AddXAttribute(writer, DataTreeRenderer.ClientAttributeMarker, "dtnContent");
			
			this.RenderNodeClass(node, writer);
			
			if (!string.IsNullOrEmpty(node.ToolTip))
				writer.AddAttribute(HtmlTextWriterAttribute.Title, node.ToolTip);

				writer.RenderBeginTag(HtmlTextWriterTag.Td);

				((ITemplatedObject)node).TemplateContainer.RenderControl(writer);
				
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
				else if (((ITemplatedObject)node).HasTemplate && this._dataTree.EnableRenderingTemplatesInTables == false)
			{
				if (((ITemplatedObject)node).TemplateContainer.Page == null)
				{
					((ITemplatedObject)node).TemplateContainer.Page = this._dataTree.Page;
				}

				  // Wrapped in a div with the node class only for named, tree-level or user
				  // templates; other templated nodes render bare.
				  if (!string.IsNullOrEmpty(node.TemplateId) || this._dataTree.ItemTemplate != null || node.IsUserDefinedTemplate)
				{				
					string className = this.GetNodeClassForTemplates(node);
					writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					((ITemplatedObject)node).TemplateContainer.RenderControl(writer);
					writer.RenderEndTag();
				}
				else
				{
					((ITemplatedObject)node).TemplateContainer.RenderControl(writer);
				}
			}
			else
			{
				string imageUrl = node.ImageUrl;
				string imageToolTip = node.ImageToolTip;
				//  If User did not specify a custom image, use either
				//  Parent or Leaf Image where appropriate
				if (string.IsNullOrEmpty(imageUrl))
				{

					// Empty parents (children loaded on demand) count as parents and get the
					// parent image.
					if (node.IsEmptyParent || node.HasVisibleChildren)
					{
						imageUrl = this._dataTree.NodeSettings.ParentNodeImageUrl;
						imageToolTip = this._dataTree.NodeSettings.ParentNodeImageToolTip;
					}
					else
					{
						imageUrl = this._dataTree.NodeSettings.LeafNodeImageUrl;
						imageToolTip = this._dataTree.NodeSettings.LeafNodeImageToolTip;
					}
				}

				//  If there is no parent/leaf image, use the default image
				if (string.IsNullOrEmpty(imageUrl))
				{
					imageUrl = this._dataTree.NodeSettings.ImageUrl;
					imageToolTip = this._dataTree.NodeSettings.ImageToolTip;
				}

				//  If we have a specified image Url, add render image
				if (imageUrl.Length > 0)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Src, StyleBot.ResolveImageUrl(imageUrl));

					writer.AddAttribute(HtmlTextWriterAttribute.Alt, imageToolTip);
					writer.AddAttribute(HtmlTextWriterAttribute.Title, imageToolTip);

					classString = this._dataTree.NodeSettings.ImageCssClass;
					if (string.IsNullOrEmpty(classString))
						classString = StyleBot.GetStyleClassString(StyleClass.Image);

					writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
					this.AddXAttribute(writer, ClientAttributeMarker, "dtnIcon");
					writer.RenderBeginTag(HtmlTextWriterTag.Img);
					writer.RenderEndTag();
				}

				//  render node link
			
			this.RenderNodeClass(node, writer);

				if (!string.IsNullOrEmpty(node.ToolTip))
					writer.AddAttribute(HtmlTextWriterAttribute.Title, node.ToolTip);

				
				string navigateUrl = node.ResolvedNavigateUrl;
				if (string.IsNullOrEmpty(navigateUrl))
				{
					navigateUrl = this._dataTree.NodeSettings.ResolvedNavigateUrl;
				}
				// With no URL, href "#" plus a return-false onclick keeps the link focusable
				// without navigating.
				if (navigateUrl != String.Empty)
					writer.AddAttribute(HtmlTextWriterAttribute.Href, navigateUrl);
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
					writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "{return false;}");
				}

				string target = node.Target;

				if (String.IsNullOrEmpty(target))
					target = this._dataTree.NodeSettings.Target;

				if (target != String.Empty)
					writer.AddAttribute(HtmlTextWriterAttribute.Target, target);

				// Links are kept out of the tab order; focus goes through the hidden input
				// instead.
				writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");

				// Marks the text element so client script can tell it apart from the icon and
				// expand image.
				this.AddXAttribute(writer, DataTreeRenderer.ClientAttributeMarker, "dtnContent");

				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(node.Text);
				writer.RenderEndTag();
			}

			//  prepare display chain for possible subnodes rendering.
			if (identSubnodes)
				this.DisplayChain = "0" + this.DisplayChain;

			//  render subnodes if any
			if (node.HasChildren)
				this.RenderNodes(node.Nodes, writer, false);

			writer.RenderEndTag();
		}

		//  Parent nodes have decendants or empty children (delayed opening)
		/// <summary>
		/// Renders a node's class.
		/// </summary>
		/// <param name="node">The node to be rendered.</param>
		/// <param name="writer">
		/// <para>
		/// [Required] The <see cref="System.Web.UI.HtmlTextWriter"></see> instance to which the contents should be written.
		/// </para>
		/// </param>
		protected virtual void RenderNodeClass(DataTreeNode node, HtmlTextWriter writer)
		{
			string className = node.CssClass;
			if (string.IsNullOrEmpty(className))
				className = this._dataTree.NodeSettings.CssClass;
			if (string.IsNullOrEmpty(className))
				className = StyleBot.GetStyleClassString(StyleClass.DefaultNodeClass);

			string resultingClass = className;
			if (node.Level == 0)
				resultingClass = resultingClass + " " + StyleBot.GetStyleClassString(StyleClass.DefaultNodeClassAlert);

			// Parent class covers nodes with children and empty parents awaiting delayed load.
			if (node.HasChildren || node.IsEmptyParent)
			{
				string classString = this._dataTree.NodeSettings.NodeParentCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = StyleBot.GetStyleClassString(StyleClass.NodeParent);
				resultingClass = resultingClass + " " + classString;
			}

			if (node.Selected)
			{
				string classString = node.SelectedCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = this._dataTree.NodeSettings.SelectedCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = StyleBot.GetStyleClassString(StyleClass.Selected);
				resultingClass = resultingClass + " " + classString;
			}
			if (!node.Enabled)
			{
				string classString = node.DisabledCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = this._dataTree.NodeSettings.DisabledCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = StyleBot.GetStyleClassString(StyleClass.Disabled);
				resultingClass = resultingClass + " " + classString;
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Class, resultingClass);
		}

		//  Parent nodes have decendants or empty children (delayed opening)
		/// <summary>
		/// Gets a templated node's class.
		/// </summary>
		/// <param name="node">The node to be rendered.</param>
		/// <returns>The css class of the node.</returns>
		protected virtual string GetNodeClassForTemplates(DataTreeNode node)
		{
			string className = node.CssClass;
			if (string.IsNullOrEmpty(className))
				className = this._dataTree.NodeSettings.CssClass;
			if (string.IsNullOrEmpty(className))
				className = StyleBot.GetStyleClassString(StyleClass.DefaultNodeClass);

			string resultingClass = className;
			// Unlike RenderNodeClass, root-level templated nodes get no parent class and no
			// level-0 alert class.
			if (node.HasChildren || node.IsEmptyParent)
			{
				if (node.Level > 0)
				{
					string classString = this._dataTree.NodeSettings.NodeParentCssClass;
					if (string.IsNullOrEmpty(classString))
						classString = StyleBot.GetStyleClassString(StyleClass.NodeParent);
					resultingClass = resultingClass + " " + classString;
				}
			}

			if (node.Selected)
			{
				string classString = node.SelectedCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = this._dataTree.NodeSettings.SelectedCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = StyleBot.GetStyleClassString(StyleClass.Selected);
				resultingClass = resultingClass + " " + classString;
			}
			if (!node.Enabled)
			{
				string classString = node.DisabledCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = this._dataTree.NodeSettings.DisabledCssClass;
				if (string.IsNullOrEmpty(classString))
					classString = StyleBot.GetStyleClassString(StyleClass.Disabled);
				resultingClass = resultingClass + " " + classString;
			}

			return resultingClass;
		}

		/// <summary>
		/// Renders the connector lines of a node.
		/// </summary>
		/// <param name="node">The node with which to associate the rendering.</param>
		/// <param name="writer">
		/// <para>The object to which the content is to be written.</para>
		/// </param>
		protected virtual void RenderNodeSpace(DataTreeNode node, HtmlTextWriter writer)
        {
            //  no render on first node
            if (0 == node.Level && false == this._dataTree.IsInsideCallback )
                return;

            bool renderBlank;
            char[] caDisplayChain;
            string strDisplayChain = "";
            DataTreeNode parent = node.ParentNode;

            //  prepare display chain
            if (this._dataTree.IsInsideCallback == false)
            {
                for (; parent != null; parent = parent.ParentNode)
                    strDisplayChain += parent.NextVisibleNode != null ? "1" : "0";
                caDisplayChain = strDisplayChain.ToCharArray();
            }
            else
            {
                caDisplayChain = this.DisplayChain.ToCharArray();
            }

			//  the chain starts at the nearest parent, so draw it from the root down
			for ( int i = caDisplayChain.Length - 1; i >= 0; i-- )
			{
				if (caDisplayChain[i] == '1')
                    renderBlank = false;
                else
                    renderBlank = true;

                //  index 0 is the blank image, index 16 the line image
                if (renderBlank)
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, StyleBot.ResolveImageUrl(_imageManager[0]));
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, StyleBot.ResolveImageUrl(_imageManager[16]));
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, String.Empty);
                writer.AddAttribute(HtmlTextWriterAttribute.Title, String.Empty);
                if (!this.DesignMode)
                {
                    // The class holds the image index so client script can map the element back to
                    // its image.
                    if (renderBlank)
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, "0");
                    else
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, "16");
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
        }

		/// <summary>
		/// Renders a node's expand image.
		/// </summary>
		/// <param name="node">The node to be rendered.</param>
		/// <param name="writer">The object to which the content is to be written.</param>
		protected virtual void RenderNodeExpandImage(DataTreeNode node, HtmlTextWriter writer)
		{
			// Index is computed before the early return; with both flags off nothing is drawn.
			int imageIndex = this.GetNodeImageIndex(node);
			if (!this._dataTree.EnableExpandImages && !this._dataTree.EnableConnectorLines)
				return;

			string imageUrl = StyleBot.ResolveImageUrl(_imageManager[imageIndex]);
			writer.AddAttribute( HtmlTextWriterAttribute.Src, imageUrl );
			
			string toolTipFormat = "";
			if (node.HasVisibleChildren || node.IsEmptyParent)
			{
				if (this._dataTree.EnableExpandImages)
				{
					// The tooltip is a format string; {0} becomes the node text.
					if (node.Expanded && !string.IsNullOrEmpty(this._dataTree.CollapseImageToolTip))
						toolTipFormat = string.Format(this._dataTree.CollapseImageToolTip, node.Text);
					else if (!node.Expanded && !string.IsNullOrEmpty(this._dataTree.ExpandImageToolTip))
						toolTipFormat = string.Format(this._dataTree.ExpandImageToolTip, node.Text);			
				}
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Alt, toolTipFormat);
			writer.AddAttribute(HtmlTextWriterAttribute.Title, toolTipFormat);
			if (!this.DesignMode)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, imageIndex.ToString());

			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}

		/// <summary>
		/// Renders a node's checkbox.
		/// </summary>
		/// <param name="node">The node to be rendered.</param>
		/// <param name="writer">The object to which the content is to be written.</param>
		protected virtual void RenderNodeCheckBox( DataTreeNode node, HtmlTextWriter writer )
		{
			node.CheckBox.Render(writer);
		}

		/// <summary>
		/// Gets a node's image index.
		/// </summary>
		/// <param name="node">The node whose image index is to be returned.</param>
		/// <returns>A node's image index.</returns>
		protected virtual int GetNodeImageIndex(DataTreeNode node)
		{
			int result = 0;
			if (this._dataTree.EnableConnectorLines)
			{
				//  indices into the connector line images
				if (node.Level == 0 && this._dataTree.Nodes.Count == 1)
				{
					if (!this._dataTree.EnableExpandImages)
						return 13;
					else
					{
						if (node.HasVisibleChildren || node.IsEmptyParent)
						{
							if (node.Expanded)
								return 15;
							else
								return 14;
						}
						else
							return 13;
					}
				}
				// -1 first, 0 middle, 1 last → 2, 5, 8; a parent then adds 1 when collapsed or 2
				// when expanded, e.g. an expanded middle node is 7.
				switch (this.GetNodePosition(node))
				{
					case -1: result = 2; break;
					case 0: result = 5; break;
					case 1: result = 8; break;
				}
				if ((node.HasVisibleChildren || node.IsEmptyParent) &&
					this._dataTree.EnableExpandImages)
				{
					if (node.Expanded)
						result += 2;
					else
						result += 1;
				}
			}
			else
			{
				//  indices into the leaf/plus/minus images
				if (node.IsEmptyParent && !node.Expanded)
					result = 1;
				else if (!node.HasVisibleChildren)
					result = 0;
				else if (node.Expanded)
					result = 2;
				else
					result = 1;
			}
			return result;
		}

		/// <summary>
		/// Gets the position of the node.
		/// </summary>
		/// <param name="node">The node whose position in the tree is to be returned.</param>
		/// <returns>The node's position in the tree.</returns>
		protected virtual int GetNodePosition(DataTreeNode node)
		{
			// Being last wins over being first, so a root node with no visible siblings counts as
			// last.
			if (node.NextVisibleNode == null)
				return 1;
			if (node.PreviousVisibleNode == null)
			{
				// Only a first root node gets the "first" image; first children join the line from
				// their parent and count as middle.
				if (node.ParentNode == null)
					return -1;
				else
					return 0;
				
			}
			return 0;
		}

		#endregion // Protected/Internal

		#endregion // Methods
	}
}
