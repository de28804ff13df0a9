<%@ Control Language="C#" Inherits="UserControls_wucUserLogons" %>
<asp:Panel ID="pnlMain" runat="server" CssClass="tile">
<asp:Panel ID="pnlTop" runat="server"><asp:Panel ID="pnlClose" runat="server"><asp:Panel ID="pnlUserTypeIcon" runat="server" CssClass="defaultuser" /><asp:Label ID="lblUserLogon" runat="server" CssClass="username" /><asp:Panel ID="pnlCloseImage" runat="server"><asp:ImageButton ID="lnkClose" runat="server" AlternateText="x" OnClientClick="return false;" /></asp:Panel></asp:Panel></asp:Panel>
<asp:Panel ID="pnlLogin" runat="server"><dl>
<dt><asp:Label ID="lblPassword" runat="server" Text="Password" /></dt><dd><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" CssClass="textbox" /></dd>
<dd id="ddRememberPassword" runat="server"><asp:CheckBox ID="chkRememberPassword" runat="server" /> <asp:Label ID="lblRememberPassword" runat="server" Text="Remember password" /></dd>
<dd><asp:Button ID="btnLoginUserLogons" runat="server" Text="<%$ Resources:ControlResource, Login %>" CssClass="button" CausesValidation="false" OnClientClick="return logonTile(this);" /></dd>
</dl></asp:Panel>
<asp:Panel ID="pnlBottom" runat="server" />
</asp:Panel>
