// The navigable-XML view of the grid objects (fields, captions, rows, cells, row islands), written from the
// grid's callers. Each grid object describes itself as a node with a local name, attributes, a first child
// and siblings; the grid renders its HTML on the server, so the nodes only carry that description.
using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace Infragistics.Web.UI.Framework
{
	/// <summary>Fills the attributes of a node.</summary>
	public delegate void XpathGenerateAttributes(Hashtable attributes);

	/// <summary>A node of the navigable XML.</summary>
	public interface IXPathDataNavigable
	{
		string LocalName { get; }
		string Value { get; }
		Hashtable Attributes { get; }
	}

	/// <summary>An object that has a node.</summary>
	public interface IXPathDataNavigableObject
	{
		IXPathDataNavigable Xml { get; }
		void Reset();
	}

	/// <summary>An object that is the child of another node.</summary>
	public interface IXPathDataNavigableChild
	{
		IXPathDataNavigableParent Parent { get; set; }
		int ChildIndex { get; }
	}

	/// <summary>An object that has child nodes.</summary>
	public interface IXPathDataNavigableParent : IXPathDataNavigableObject
	{
		IXPathDataNavigableChild GetFirstChild();
		IXPathDataNavigableChild GetNextSibling(IXPathDataNavigableChild item);
		IXPathDataNavigableChild GetPrevSibling(IXPathDataNavigableChild item);
	}

	/// <summary>A node: its owner, name, links to first child and siblings, and its attributes.</summary>
	public class XPathDataNavigable : IXPathDataNavigable, IXPathNavigable
	{
		private IXPathDataNavigable _root;
		private object _owner;
		private string _localName = string.Empty;
		private object _parentObject;
		private IXPathDataNavigableObject _firstChild;
		private IXPathDataNavigableObject _firstSibling;
		private IXPathDataNavigableObject _nextSibling;
		private IXPathDataNavigableObject _prevSibling;
		private XpathGenerateAttributes _generateAttributes;
		private Hashtable _attributes;

		public XPathDataNavigable(IXPathDataNavigable root)
		{
			_root = root;
		}

		public XPathDataNavigable(object owner)
		{
			_owner = owner;
		}

		public XPathDataNavigable(object owner, string localName, object parentObject, IXPathDataNavigableObject firstChild,
			IXPathDataNavigableObject firstSibling, IXPathDataNavigableObject nextSibling, IXPathDataNavigableObject prevSibling,
			XpathGenerateAttributes generateAttributes)
		{
			_parentObject = parentObject;
			this.Initialize(owner, localName, firstChild, firstSibling, nextSibling, prevSibling, generateAttributes);
		}

		public void Initialize(object owner, string localName, IXPathDataNavigableObject firstChild, IXPathDataNavigableObject firstSibling,
			IXPathDataNavigableObject nextSibling, IXPathDataNavigableObject prevSibling, XpathGenerateAttributes generateAttributes)
		{
			_owner = owner;
			_localName = localName ?? string.Empty;
			_firstChild = firstChild;
			_firstSibling = firstSibling;
			_nextSibling = nextSibling;
			_prevSibling = prevSibling;
			_generateAttributes = generateAttributes;
			_attributes = null;
		}

		public object Owner { get { return _owner; } }
		public IXPathDataNavigable Root { get { return _root; } }
		public object ParentObject { get { return _parentObject; } }
		public IXPathDataNavigableObject FirstChild { get { return _firstChild; } }
		public IXPathDataNavigableObject FirstSibling { get { return _firstSibling; } }
		public IXPathDataNavigableObject NextSibling { get { return _nextSibling; } }
		public IXPathDataNavigableObject PrevSibling { get { return _prevSibling; } }

		public virtual string LocalName
		{
			get { return _localName; }
		}

		/// <summary>The text of the node: the text of its first child, if that is a text node.</summary>
		public virtual string Value
		{
			get
			{
				XPathNavigableText text = _firstChild as XPathNavigableText;
				return text == null ? string.Empty : text.Value;
			}
		}

		/// <summary>A navigator over the node and the nodes below it, written out as XML.</summary>
		public XPathNavigator CreateNavigator()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(this.ToXml(doc, 0));
			return doc.CreateNavigator();
		}

		private XmlNode ToXml(XmlDocument doc, int depth)
		{
			if (this is XPathNavigableText)
			{
				return doc.CreateTextNode(this.Value);
			}
			XmlElement element = doc.CreateElement(string.IsNullOrEmpty(_localName) ? "Node" : XmlConvert.EncodeLocalName(_localName));
			foreach (DictionaryEntry entry in this.Attributes)
			{
				element.SetAttribute(XmlConvert.EncodeLocalName(Convert.ToString(entry.Key)), Convert.ToString(entry.Value));
			}
			if (depth > 64)
			{
				return element;
			}
			IXPathDataNavigableObject child = _firstChild;
			int count = 0;
			while (child != null && count++ < 10000)
			{
				XPathDataNavigable node = child.Xml as XPathDataNavigable;
				if (node == null || node == this)
				{
					break;
				}
				element.AppendChild(node.ToXml(doc, depth + 1));
				child = node.NextSibling;
			}
			return element;
		}

		public Hashtable Attributes
		{
			get
			{
				if (_attributes == null)
				{
					_attributes = new Hashtable(StringComparer.OrdinalIgnoreCase);
					if (_generateAttributes != null)
					{
						_generateAttributes(_attributes);
					}
				}
				return _attributes;
			}
		}
	}

	/// <summary>A text node.</summary>
	public class XPathNavigableText : XPathDataNavigable, IXPathDataNavigableObject, IXPathDataNavigableChild
	{
		private string _text;
		private IXPathDataNavigableParent _parent;

		public XPathNavigableText(IXPathDataNavigable root, string text) : base(root)
		{
			_text = text ?? string.Empty;
		}

		public override string Value
		{
			get { return _text; }
		}

		IXPathDataNavigable IXPathDataNavigableObject.Xml
		{
			get { return this; }
		}

		void IXPathDataNavigableObject.Reset() { }

		IXPathDataNavigableParent IXPathDataNavigableChild.Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		int IXPathDataNavigableChild.ChildIndex
		{
			get { return 0; }
		}
	}

	/// <summary>The root node of a grid.</summary>
	public class XPathGrid : XPathDataNavigable
	{
		public XPathGrid(object grid, IXPathDataNavigable root, Hashtable attributes) : base(root)
		{
			this.Initialize(grid, "Grid", null, null, null, null, delegate(Hashtable a)
			{
				if (attributes != null)
				{
					foreach (DictionaryEntry entry in attributes)
					{
						a[entry.Key] = entry.Value;
					}
				}
			});
		}
	}
}
