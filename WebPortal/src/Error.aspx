<%@ Page Language="C#" MasterPageFile="~/SiteMaster.Master" Inherits="Error" Title="Error" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<asp:Panel ID="pnlManageUser" runat="server" CssClass="error-box">
<h2>An error has occurred</h2>
<p><asp:Label ID="lblError" runat="server" /></p>
<p><asp:LinkButton ID="lnkClickForDetails" runat="server" Text="Click for details" OnClick="lnkClickForDetails_Click" /></p>
<pre><asp:Label ID="lblMoreDetails" runat="server" /></pre>
</asp:Panel>
</asp:Content>
