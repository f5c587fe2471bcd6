/*
 * Exposes a fixed piece of literal text as a node in the grid's XPath-navigable tree, as an
 * element named "LiteralNode" whose only child is a text node holding the text. The Xml property
 * builds the node's XPathDataNavigable on first read and caches it until Reset. It links the node
 * to its text child and to siblings that it asks the grid for, and hooks GenerateAttributes so
 * that entries in XmlAttributes become XML attributes. GetFirstChild creates the text child on
 * demand, and that child reads Xml in turn. Sibling lookups on this node and its ChildIndex are
 * not supported and throw.
 */
using System;
using System.Collections;
using Infragistics.Web.UI.Framework;

namespace Infragistics.Web.UI.GridControls
{
	public class GridXmlLiteralNode : IXPathDataNavigableParent, IXPathDataNavigableObject, IXPathDataNavigableChild
	{
        WebDataGrid _grid;
        string _text;

        /// <summary>
        /// Stays null until XmlAttributes is first read, so a node that never gets attributes never
        /// allocates a table.
        /// </summary>
        Hashtable _xmlAttributes;
        IXPathDataNavigable _xml;
		XPathNavigableText _childTextNode;


        public GridXmlLiteralNode(WebDataGrid grid, string text)
		{
            _grid = grid;
            _text = text;
        }

        private WebDataGrid Grid
        {
            get {
                return _grid;
            }
        }

        private string Text
        {
            get {
                return _text;
            }
        }

        public Hashtable XmlAttributes
        {
		    get {
				if (_xmlAttributes == null)
				{
					_xmlAttributes = new Hashtable();
				}
		        return _xmlAttributes;
			}
        }

		/// <summary>
		/// Called back by the navigable when it builds attributes. It copies each entry into the
		/// supplied table and overwrites any key that is already there. It tests the field rather
		/// than the property so that it does not create an empty table just to find nothing.
		/// </summary>
		protected virtual void GenerateAttributes(Hashtable attributes)
		{
			if (_xmlAttributes != null)
			{
				// we must transfer the attribute values from our own attributes collection to the xml node attributes.
				foreach (string key in XmlAttributes.Keys)
				{
					attributes[key] = XmlAttributes[key];
				}
			}
		}


        #region IXPathDataNavigableObject

        IXPathDataNavigable IXPathDataNavigableObject.Xml
        {
            get {
                if (_xml == null)
                {
                    // _xml is assigned before GetFirstChild runs. The text child reads Xml while
                    // it is being built, so it receives this instance instead of starting an
                    // endless rebuild.
                    _xml = new XPathDataNavigable(((IXPathDataNavigableObject) Grid).Xml);

                    IXPathDataNavigableObject firstChild = ((IXPathDataNavigableParent)this).GetFirstChild() as IXPathDataNavigableObject;

                    // The grid's first child goes in the parent argument, and the next and
                    // previous siblings come from the grid's own sibling lookup for this node.
                    IXPathDataNavigableObject parent = ((IXPathDataNavigableParent)Grid).GetFirstChild() as IXPathDataNavigableObject;
                    IXPathDataNavigableObject nextSibling = ((IXPathDataNavigableParent)Grid).GetNextSibling(this) as IXPathDataNavigableObject;
                    IXPathDataNavigableObject prevSibling = ((IXPathDataNavigableParent)Grid).GetPrevSibling(this) as IXPathDataNavigableObject;

                    ((XPathDataNavigable)_xml).Initialize(this, "LiteralNode",
                        firstChild,
                        parent,
                        nextSibling,
                        prevSibling,
                        new XpathGenerateAttributes(this.GenerateAttributes));
                }

                return _xml;
            }
        }

        /// <summary>
        /// Only the cached navigable is dropped, so the next Xml read rebuilds it with fresh
        /// sibling links. _childTextNode is not cleared.
        /// </summary>
        void IXPathDataNavigableObject.Reset()
        {
            _xml = null;
        }

        #endregion

        #region IXPathDataNavigableChild

        IXPathDataNavigableParent IXPathDataNavigableChild.Parent
        {
            get
            {
                return Grid;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Neither an index nor a new parent can be given to this node. Both throw
        /// NotSupportedException.
        /// </summary>
        int IXPathDataNavigableChild.ChildIndex
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region IXPathDataNavigableParent

        IXPathDataNavigableChild IXPathDataNavigableParent.GetFirstChild()
        {
            if (_childTextNode == null)
            {
				// Built over this node's navigable (which triggers the Xml build if needed) and
				// carrying the stored text. It is initialised with an empty name and passed itself
				// as its own first-child argument.
				_childTextNode = new XPathNavigableText(((IXPathDataNavigableObject)this).Xml, this.Text);
				_childTextNode.Initialize(_childTextNode, string.Empty, null, _childTextNode, null, null, null);
            }

            return _childTextNode;
        }

        /// <summary>
        /// This node has a single child, so sibling navigation between its children is not
        /// supported.
        /// </summary>
        IXPathDataNavigableChild IXPathDataNavigableParent.GetNextSibling(IXPathDataNavigableChild item)
        {
            throw new NotSupportedException();
        }

        IXPathDataNavigableChild IXPathDataNavigableParent.GetPrevSibling(IXPathDataNavigableChild item)
        {
            throw new NotSupportedException();
        }

        #endregion

    }


}
