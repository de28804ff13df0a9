<%@ Page Language="C#" MasterPageFile="~/AdminMaster.Master" Inherits="Admin_ManageLogonPage" ValidateRequest="false" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="pnlMessage" runat="server" Visible="false"><asp:Label ID="lblMessage" runat="server" /></asp:Panel>
<asp:Panel ID="pnlLogonPage" runat="server">
<h2><asp:Label ID="lblMainTitle" runat="server" Text="<%$ Resources:ControlResource, ManageLogonText %>" CssClass="blue_title" /></h2>
<p><asp:Label ID="lblSubTitle" runat="server" Text="Text shown on the logon page." CssClass="blue_subtitle" /></p>
<div id="logonEditor" class="textarea" contenteditable="true"></div>
<asp:HiddenField ID="hdnValue" runat="server" />
<p><asp:Button ID="btnReset" runat="server" Text="Reset" OnClientClick="RegisterjQuery();return false;" /> <asp:Button ID="btnApply" runat="server" Text="Apply" OnClientClick="saveLogonText();" OnClick="btnApply_Click" /></p>
</asp:Panel>
</asp:Content>
