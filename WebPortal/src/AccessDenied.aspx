<%@ Page Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="BasePage" Title="Access denied" %>
<%@ Register Src="~/UserControls/VGLogin.ascx" TagName="VGLogin" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<uc:VGLogin ID="wucVGLogin" runat="server" />
</asp:Content>
