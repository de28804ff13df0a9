<%@ Control Language="C#" Inherits="Talmerex.VisualGuard.WebPortal.UserControls.VGWebLogin" %>
<%@ Register Assembly="Talmerex.VisualGuard.Security" Namespace="Talmerex.VisualGuard.Security.WebForm" TagPrefix="vg" %>
<asp:Panel ID="pnlLogin" runat="server" CssClass="LoginBoxSettings">
<h2><asp:Label ID="lblLogin" runat="server" Text="<%$ Resources:ControlResource, Login %>" /></h2>
<asp:Panel ID="pnlLanguageContainer" runat="server" CssClass="languageContainer"><asp:LinkButton ID="lnkLanguage" runat="server" CausesValidation="false" /><ul id="ulLanguages" runat="server"></ul></asp:Panel>
<asp:Panel ID="pnlUserLogon" runat="server"><vg:VGWebLoginForm ID="vgWebLoginForm" runat="server" /></asp:Panel>
<asp:Panel ID="pnlAdminSection" runat="server" Visible="false">
<p><asp:Label ID="lblUserMessage" runat="server" Text="Welcome {0}" /></p>
<asp:LinkButton ID="lnkAdministration" runat="server" Text="Administration" OnClick="lnkAdministration_Click" CausesValidation="false" /> | <asp:LinkButton ID="lnkLogOut" runat="server" Text="Log out" OnClick="lnkLogOut_Click" CausesValidation="false" />
</asp:Panel>
<asp:Panel ID="pnlFirstLogon" runat="server" Visible="false">
<p><asp:Label ID="lblFirstLogon" runat="server" Text="<%$ Resources:ControlResource, MustChangePassword %>" /></p>
<dl>
<dt><asp:Label ID="lblOldPassword" runat="server" Text="Old password" AssociatedControlID="txtOldPassword" /></dt><dd><asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" CssClass="textbox" /></dd>
<dt><asp:Label ID="lblNewPassword" runat="server" Text="New password" AssociatedControlID="txtNewPassword" /></dt><dd><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" CssClass="textbox" /></dd>
<dt><asp:Label ID="lblConfirmation" runat="server" Text="Confirm password" AssociatedControlID="txtConfirmation" /></dt><dd><asp:TextBox ID="txtConfirmation" runat="server" TextMode="Password" CssClass="textbox" /><asp:CustomValidator ID="cvlConfirmPassword" runat="server" ControlToValidate="txtConfirmation" ErrorMessage="Confirm the new password." Text="*" ValidationGroup="cp" /><asp:CompareValidator ID="cvPassword" runat="server" ControlToValidate="txtConfirmation" ControlToCompare="txtNewPassword" ErrorMessage="The passwords do not match." Text="*" ValidationGroup="cp" /></dd>
</dl>
<asp:Button ID="btnCancel" runat="server" Text="<%$ Resources:ControlResource, Cancel %>" CssClass="button" CausesValidation="false" OnClientClick="location.href=location.href;return false;" /> <asp:Button ID="btnOK" runat="server" Text="OK" CssClass="button" OnClick="btnOK_Click" ValidationGroup="cp" />
<asp:ValidationSummary ID="vsmChangePassword" runat="server" CssClass="error-box" ValidationGroup="cp" />
</asp:Panel>
<asp:UpdatePanel ID="MessageUpdatePanel" runat="server"><ContentTemplate><asp:Panel ID="pnlMessage" runat="server" Visible="false"><asp:Label ID="lblMessage" runat="server" /></asp:Panel></ContentTemplate></asp:UpdatePanel>
</asp:Panel>
