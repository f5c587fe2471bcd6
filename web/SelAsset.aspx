<%@ Page Language="C#" AutoEventWireup="true" Inherits="SelAsset" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:DataGrid ID="dgResult" runat="server" AutoGenerateColumns="false">
            <Columns>
                <asp:TemplateColumn HeaderText="Asset">
                    <ItemTemplate><a href="javascript:window.opener.effect_awasset('<%# GetSafeAssetName(Eval("_NAME")) %>','<%# GetLocName(Eval("FULLLOCATIONNAME")) %>','<%# ViewState["element"] %>');self.close();"><%# Eval("_NAME") %></a></ItemTemplate>
                </asp:TemplateColumn>
                <asp:BoundColumn DataField="FULLLOCATIONNAME" HeaderText="Location" />
            </Columns>
        </asp:DataGrid>
        <asp:HyperLink ID="hlLastAsset" runat="server" />
        <asp:ImageButton ID="imgClear" runat="server" AlternateText="Clear" />
        <asp:Label ID="lbLastAsset" runat="server" />
        <asp:Panel ID="pnlResult" runat="server" />
        <asp:Panel ID="pnlSrch" runat="server" />
        <asp:RadioButton ID="radioAssetName" runat="server" GroupName="opt" Text="Asset Name" />
        <asp:RadioButton ID="radioAssetTagName" runat="server" GroupName="opt" Text="Asset Tag" />
        <asp:RadioButton ID="radioIPAddr" runat="server" GroupName="opt" Text="IP Address" />
        <asp:RadioButton ID="radioSite" runat="server" GroupName="opt" Text="radioSite" />
        <asp:RadioButton ID="radioUserName" runat="server" GroupName="opt" Text="User Name" />
        <br />Search <asp:TextBox ID="textKey" runat="server" />
        <asp:ImageButton ID="imgSearch" runat="server" AlternateText="Search" OnClick="imgSearch_Click" />
        <asp:ImageButton ID="imgNewSrch" runat="server" AlternateText="New Search" OnClick="imgNewSrch_Click" />
    </form>
</body>
</html>
