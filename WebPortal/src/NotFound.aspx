<%@ Page Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="NotFound" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:Panel ID="pnlManageUser" runat="server" CssClass="error-box"><h2><asp:Label ID="lblError" runat="server" /></h2><p><a href="Default.aspx">Home</a></p></asp:Panel>
</asp:Content>
