using System.Web.UI;

namespace Infragistics.Web.UI.NavigationControls
{
	#region Dependencies

	using IG = Infragistics.Web.UI;
	using IGF = Infragistics.Web.UI.Framework;
	
	#endregion // Dependencies

	/// <summary>
	/// Renders the data tree with a client side node template instead of the nodes.
	/// </summary>
	public class DataTreeClientRenderer : DataTreeRenderer
	{
		#region Methods

		#region Protected/Internal

		#region RenderContents

		/// <summary>
		/// Performs the main control rendering.
		/// </summary>
		/// <param name="writer">The object that receives the contents to be rendered.</param>
		protected internal override void RenderContents(HtmlTextWriter writer)
		{
			// Base rendering runs unchanged; the difference comes from the overrides below.
			base.RenderContents(writer);
		}
		#endregion //RenderContents

	
		#region RenderNodes
		/// <summary>
		/// Renders a list of nodes.
		/// </summary>
		/// <param name="nodes">The list of nodes to be rendered.</param>
		/// <param name="addNoWalkAttribute">Determines whether to walk paths considering that these nodes have no children.</param>
		/// <param name="writer">
		/// <para>The object to which the content is to be written.</para>
		/// </param>
		public override void RenderNodes(DataTreeNodeCollection nodes, HtmlTextWriter writer, bool addNoWalkAttribute)
		{
		}
		#endregion // RenderNodes

		/// <summary>
		/// Renders the structure of the client side render output.
		/// </summary>
		/// <param name="writer"></param>
		protected override void RenderClientSideTemplate(HtmlTextWriter writer)
		{
			// Uses the same class rules as DataTreeRenderer.RenderNodes so template nodes look
			// like server-rendered ones.
			string classString = this._dataTree.NodeSettings.GroupCssClass;
			if (string.IsNullOrEmpty(classString))
				classString = this.IsAppliedDragDropCss ? StyleBot.GetStyleClassString(StyleClass.GroupDrag) : StyleBot.GetStyleClassString(StyleClass.Group);
			
			writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
			// The template list is always marked no-walk, like the top-level server list.
			this.RunBot.AddXAttribute(writer, DataTreeRenderer.ClientAttributeNoWalk, "1");
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			classString = this._dataTree.NodeSettings.HolderCssClass;
			if (string.IsNullOrEmpty(classString))
				classString = this.IsAppliedDragDropCss ? StyleBot.GetStyleClassString(StyleClass.NodeDrag) : StyleBot.GetStyleClassString(StyleClass.Node);

			writer.AddAttribute(HtmlTextWriterAttribute.Class, classString);
			writer.RenderBeginTag(HtmlTextWriterTag.Li);

			writer.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");

			writer.RenderBeginTag(HtmlTextWriterTag.A);
			// Literal placeholder for client-side substitution of the node text; it must not be
			// encoded or changed.
			writer.Write("${Text}");
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
		#endregion // Protected/Internal

		#endregion // Methods
	}
}
