<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/EUser.master" Inherits="System.Web.UI.Page" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <iframe name="mainFrm" src="EUserHome.aspx" style="width: 100%; height: 85%; border: 0;"></iframe>
</asp:Content>
