<%@ Control Language="C#" Inherits="UserControls_VGLogin" %>
<asp:UpdatePanel ID="uplWebPortal" runat="server"><ContentTemplate>
<div class="LoginBoxSettings">
<h2><asp:Label ID="lblLogin" runat="server" Text="<%$ Resources:ControlResource, Login %>" /></h2>
<asp:Panel ID="pnlLanguageContainer" runat="server" CssClass="languageContainer"><asp:LinkButton ID="lnkLanguage" runat="server" CausesValidation="false" /><ul id="ulLanguages" runat="server"></ul></asp:Panel>
<asp:Panel ID="pnlUserLogon" runat="server">
<p><asp:Label ID="lblEnterUserNamePassword" runat="server" Text="Enter your user name and password." /></p>
<dl>
<dt><asp:Label ID="lblAuthentication" runat="server" Text="Authentication" AssociatedControlID="ddlAuthentication" /></dt>
<dd><asp:DropDownList ID="ddlAuthentication" runat="server" CssClass="selectbox" OnSelectedIndexChanged="ddlAuthentication_SelectedIndexChanged" /><asp:RequiredFieldValidator ID="rfvAuthentication" runat="server" ControlToValidate="ddlAuthentication" InitialValue="0" ErrorMessage="<%$ Resources:ControlResource, SelectType %>" Text="*" /></dd>
<asp:Panel ID="pnlServer" runat="server"><dt><asp:Label ID="lblServer" runat="server" Text="Server" AssociatedControlID="ddlServer" /></dt><dd><asp:DropDownList ID="ddlServer" runat="server" CssClass="selectbox" /></dd></asp:Panel>
<dt><asp:Label ID="lblUserName" runat="server" Text="User name" AssociatedControlID="txtUsername" /></dt>
<dd><asp:TextBox ID="txtUsername" runat="server" CssClass="textbox" /><asp:RequiredFieldValidator ID="rfvUserName" runat="server" ControlToValidate="txtUsername" ErrorMessage="User name is required." Text="*" /><asp:CustomValidator ID="cvUsername" runat="server" ControlToValidate="txtUsername" ErrorMessage="User name is not valid." Text="*" /><asp:CustomValidator ID="cvCheckWindowsUser" runat="server" ControlToValidate="txtUsername" ErrorMessage="Windows user name is not valid." Text="*" /></dd>
<dt><asp:Label ID="lblPassword" runat="server" Text="Password" AssociatedControlID="txtPassword" /></dt>
<dd><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" CssClass="textbox" /></dd>
<dd id="ddRememberMe" runat="server"><asp:CheckBox ID="chkRememberMe" runat="server" /> <asp:Label ID="lblRememberMe" runat="server" Text="Remember me" AssociatedControlID="chkRememberMe" /></dd>
<dd id="ddRememberPassword" runat="server"><asp:CheckBox ID="chkRememberPassword" runat="server" /> <asp:Label ID="lblRememberPassword" runat="server" Text="Remember password" AssociatedControlID="chkRememberPassword" /></dd>
<dd><asp:Button ID="btnLogin" runat="server" Text="<%$ Resources:ControlResource, Login %>" CssClass="button" OnClick="btnLogin_Click" /></dd>
</dl>
<asp:ValidationSummary ID="vsmLogin" runat="server" CssClass="error-box" />
</asp:Panel>
<asp:Panel ID="pnlFirstLogon" runat="server" Visible="false">
<p><asp:Label ID="lblFirstLogon" runat="server" Text="<%$ Resources:ControlResource, MustChangePassword %>" /></p>
<dl>
<dt><asp:Label ID="lblOldPassword" runat="server" Text="Old password" AssociatedControlID="txtOldPassword" /></dt><dd><asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" CssClass="textbox" /></dd>
<dt><asp:Label ID="lblNewPassword" runat="server" Text="New password" AssociatedControlID="txtNewPassword" /></dt><dd><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" CssClass="textbox" /></dd>
<dt><asp:Label ID="lblConfirmation" runat="server" Text="Confirm password" AssociatedControlID="txtConfirmation" /></dt><dd><asp:TextBox ID="txtConfirmation" runat="server" TextMode="Password" CssClass="textbox" /><asp:CustomValidator ID="cvlConfirmPassword" runat="server" ControlToValidate="txtConfirmation" ErrorMessage="Confirm the new password." Text="*" ValidationGroup="cp" /><asp:CompareValidator ID="cvPassword" runat="server" ControlToValidate="txtConfirmation" ControlToCompare="txtNewPassword" ErrorMessage="The passwords do not match." Text="*" ValidationGroup="cp" /></dd>
</dl>
<asp:Button ID="btnCancel" runat="server" Text="<%$ Resources:ControlResource, Cancel %>" CssClass="button" OnClick="btnCancel_Click" CausesValidation="false" /> <asp:Button ID="btnOK" runat="server" Text="OK" CssClass="button" OnClick="btnOK_Click" ValidationGroup="cp" />
<asp:ValidationSummary ID="vsmChangePassword" runat="server" CssClass="error-box" ValidationGroup="cp" />
</asp:Panel>
<asp:Panel ID="pnlUserLogons" runat="server" Visible="false" />
<asp:Panel ID="pnlMessage" runat="server" Visible="false"><asp:Label ID="lblMessage" runat="server" /></asp:Panel>
<asp:Panel ID="pnlAdminSection" runat="server" Visible="false">
<p><asp:Label ID="lblUserMessage" runat="server" Text="Welcome {0}" /></p>
<asp:LinkButton ID="lnkAdministration" runat="server" Text="Administration" OnClick="lnkAdministration_Click" CausesValidation="false" /> | <asp:LinkButton ID="lnkLogOut" runat="server" Text="Log out" OnClick="lnkLogOut_Click" CausesValidation="false" />
</asp:Panel>
<asp:HiddenField ID="hdnCredentials" runat="server" />
<p><asp:LinkButton ID="lnkDifferentUserLogon" runat="server" Text="Different user" Visible="false" OnClick="lnkDifferentUserLogon_Click" CausesValidation="false" /> <asp:LinkButton ID="lnkSavedUserLogons" runat="server" Text="Saved logons" Visible="false" OnClick="lnkSavedUserLogons_Click" CausesValidation="false" /></p>
<asp:Button ID="btnWebPortalLogin" runat="server" Visible="false" OnClick="btnWebPortalLogin_Click" />
</div>
</ContentTemplate></asp:UpdatePanel>
