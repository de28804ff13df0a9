<%@ Page Language="C#" MasterPageFile="~/AdminMaster.Master" Inherits="Admin_Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:UpdatePanel ID="uplWebPortal" runat="server"><ContentTemplate>
<asp:ValidationSummary ID="vsmSummary" runat="server" CssClass="error-box" />
<asp:Panel ID="pnlMessage" runat="server" Visible="false"><asp:Label ID="lblMessage" runat="server" /></asp:Panel>
<h2><asp:Label ID="lblMainTitle" runat="server" Text="<%$ Resources:ControlResource, ManageUserLogons %>" CssClass="blue_title" /></h2>
<p><asp:Label ID="lblSubTitle" runat="server" Text="Settings of the logon page." CssClass="blue_subtitle" /></p>
<h3><asp:Label ID="lblSettings" runat="server" Text="User logon settings" /></h3>
<p><asp:Label ID="lblSelect" runat="server" Text="Select the options:" /></p>
<dl>
<dd><asp:CheckBox ID="chkLoginInformation" runat="server" /> <asp:Label ID="lblLoginInformation" runat="server" Text="Show login information" AssociatedControlID="chkLoginInformation" /></dd>
<dd><asp:CheckBox ID="chkMultipleIdentity" runat="server" /> <asp:Label ID="lblMultipleIdentity" runat="server" Text="Allow multiple identities" AssociatedControlID="chkMultipleIdentity" /></dd>
<dd><asp:CheckBox ID="chkRememberPassword" runat="server" /> <asp:Label ID="lblRememberPassword" runat="server" Text="Remember password" AssociatedControlID="chkRememberPassword" /></dd>
<dt><asp:Label ID="lblNumberOfDays" runat="server" Text="Number of days" AssociatedControlID="ddlNumberOfDays" /></dt>
<dd><asp:DropDownList ID="ddlNumberOfDays" runat="server" /></dd>
<dt><asp:Label ID="lblName" runat="server" Text="Name" AssociatedControlID="txtName" /></dt>
<dd><asp:TextBox ID="txtName" runat="server" /><asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" ErrorMessage="Name is required." Text="*" /></dd>
<dt><asp:Label ID="lblURL" runat="server" Text="URL" AssociatedControlID="txtURL" /></dt>
<dd><asp:TextBox ID="txtURL" runat="server" /><asp:RequiredFieldValidator ID="rfvURL" runat="server" ControlToValidate="txtURL" ErrorMessage="URL is required." Text="*" /><asp:RegularExpressionValidator ID="revURL" runat="server" ControlToValidate="txtURL" ValidationExpression="https?://\S+" ErrorMessage="URL is not valid." Text="*" /></dd>
</dl>
<p><asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" CausesValidation="false" /> <asp:Button ID="btnApply" runat="server" Text="Apply" OnClick="btnApply_Click" /></p>
</ContentTemplate></asp:UpdatePanel>
</asp:Content>
