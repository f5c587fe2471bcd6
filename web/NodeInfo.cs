/*
 * Carries one asset-tree node's type, ID, subtypes, asset and user data ID in public fields, with
 * no logic of its own.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public class NodeInfo
{
    /// <summary>
    /// Each lowercase alias shares the value of the name it is set to, so node_group equals
    /// AssetGrp but not NODE_GROUP, which has its own value; ToString on a shared value may return
    /// either name.
    /// </summary>
    public enum NODETYPE
    {
        AssetGrp, Asset, AllAsset,
        NODE_GROUP, NODE_ASSET, NODE_ALL_ASSET, node, asset,
        // The names the asset tree page (AWAssets) uses.
        node_group = AssetGrp, node_asset = Asset, node_allassets = AllAsset
    }

    /// <summary>
    /// These aliases also share values: node_filesys equals asset_filesystem, while
    /// Asset_FileSystem is a separate value.
    /// </summary>
    public enum ASSETSUBTYPE
    {
        asset, asset_auditdata_category, asset_filesystem, asset_summary, asset_applications, asset_hardware, asset_system, asset_iexplorer, asset_history, asset_userdata,
        Asset_Asset, Asset_SubAsset, Asset_Application, Asset_Hardware, Asset_System, Asset_Internet, Asset_FileSystem, Asset_History, UserData, main,
        // The names the asset tree page (AWAssets) uses.
        node_assetchild = asset, node_auditeddata = asset_auditdata_category, node_filesys = asset_filesystem, node_appaudit = asset_applications,
        node_hardaudit = asset_hardware, node_systemaudit = asset_system, node_inetaudit = asset_iexplorer, node_assethistory = asset_history, node_userdata = asset_userdata
    }

    public enum ALLASSETSUBTYPE
    {
        root,
        AllAsset_All,
        // The name the asset tree page (AWAssets) uses.
        node_allassetroot = root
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
