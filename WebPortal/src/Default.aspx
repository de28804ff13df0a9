<%@ Page Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="_Default" %>
<%@ Register Src="~/UserControls/VGWebLogin.ascx" TagName="VGWebLogin" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:Panel ID="pnlLogonText" runat="server" CssClass="logonText" />
<uc:VGWebLogin ID="wucVGWebLogin" runat="server" />
</asp:Content>
