<%@ Page Language="C#" AutoEventWireup="true" Inherits="UtlExportReqDB" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%=Application["apptitle"]%></title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h3>Export to External Database</h3>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Label ID="lbResMsg" runat="server" />
                <ig:WebDialogWindow ID="dialogRepeatConfirm" runat="server" Modal="true" Width="400px" Height="200px">
                    <Header CaptionText="Confirm" />
                    <ContentPane><Template>
                        <asp:Label ID="lbMSG" runat="server" />
                        <asp:ImageButton ID="btnExport" runat="server" ImageUrl="Application_Images/24x24/Save_icon_24ds.png" AlternateText="Export" ToolTip="Export" OnClick="btnExport_Click" />
                    </Template></ContentPane>
                </ig:WebDialogWindow>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
