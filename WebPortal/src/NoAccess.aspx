<%@ Page Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="NoAccess" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:Panel ID="pnlMessage" runat="server" CssClass="error-box"><asp:Label ID="lblMessage" runat="server" /></asp:Panel>
</asp:Content>
