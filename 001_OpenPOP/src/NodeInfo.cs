using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


/// <summary>
/// Plain holder for one tree node's state. All fields are public and set by callers; the
/// constructor leaves them at their defaults.
/// </summary>
public class NodeInfo
{
    public enum NODETYPE
    {
        AssetGrp, Asset, AllAsset,
        NODE_GROUP, NODE_ASSET, NODE_ALL_ASSET, node, asset
    }

    public enum ASSETSUBTYPE
    {
        asset, asset_auditdata_category, asset_filesystem, asset_summary, asset_applications, asset_hardware, asset_system, asset_iexplorer, asset_history, asset_userdata,
        Asset_Asset, Asset_SubAsset, Asset_Application, Asset_Hardware, Asset_System, Asset_Internet, Asset_FileSystem, Asset_History, UserData, main
    }

    public enum ALLASSETSUBTYPE
    {
        root,
        AllAsset_All
    }


    public NODETYPE nodeType;
    public string strNodeID;
    public ASSETSUBTYPE assetSubType;
    public ALLASSETSUBTYPE allassetSubType;

    public AssetObj asset;
    public string strUserDataId;

    public NodeInfo()
    {
        
    }


}
