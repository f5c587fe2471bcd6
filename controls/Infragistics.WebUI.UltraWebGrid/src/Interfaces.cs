// Interfaces of the grid object model: xml navigation over grid objects, app-styling participants and keyed items.
namespace Infragistics.WebUI.UltraWebGrid
{
	using System.Xml.XPath;

	/// <summary>A grid object seen as an xml element (attributes, children and siblings).</summary>
	public interface IXPathDataNavigable
	{
		string GetAttribute(string name);
		int GetAttributeIndex(string name);
		string GetAttribute(int index);
		string GetAttributeName(int index);
		bool HasAttributes { get; }
		string LocalName { get; }
		string Value { get; }
		XPathNodeType GetType();
		bool HasChildren { get; }
		IXPathDataNavigable GetFirstSibling();
		IXPathDataNavigable GetNextSibling();
		IXPathDataNavigable GetPreviousSibling();
		IXPathDataNavigable GetParent();
		IXPathDataNavigable GetFirstChild();
	}

	/// <summary>An object whose styles take part in app styling through the grid's web agent.</summary>
	public interface IParticipateInAppStyling
	{
		void PreRegisterStyle(GridItemStyle style, GridItemStyle oldStyle, GridStyleRole role, int priority, string key);
		void PreRegisterStyle(GridItemStyle style, GridItemStyle oldStyle, GridStyleRole role, int priority);
		void PreRegisterStyle(GridItemStyle style, GridItemStyle oldStyle);
		void InitializeStyles();
		string GetObjectRoleClassName(GridStyleRole role);
		string GetObjectRoleClassName(GridStyleRole role, bool withParents);
		GridWebAgent WebAgent { get; }
	}

	/// <summary>An item with a key that a keyed collection tells when it is added or removed.</summary>
	public interface IKeyedObject
	{
		string Key { get; set; }
		void OnAddedToCollection(KeyedObjectCollectionBase primaryCollection);
		void OnRemovedFromCollection(KeyedObjectCollectionBase primaryCollection);
	}
}
