<%@ Control Language="C#" Inherits="VisualGuard_Settings_UserControls_wucFontPicker" %>
<asp:DropDownList ID="ddlFonts" runat="server" onchange="setFont(this)" />
