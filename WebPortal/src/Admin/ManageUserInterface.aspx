<%@ Page Language="C#" MasterPageFile="~/AdminMaster.Master" Inherits="Admin_ManageUserInterface" %>
<%@ Register Src="~/VisualGuard/Settings/UserControls/wucColorPicker.ascx" TagName="ColorPicker" TagPrefix="uc" %>
<%@ Register Src="~/VisualGuard/Settings/UserControls/wucFontPicker.ascx" TagName="FontPicker" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ValidationSummary ID="vsmSummary" runat="server" CssClass="error-box" />
<asp:MultiView ID="mvStatusMessage" runat="server">
<asp:View ID="errorView" runat="server"><asp:Panel ID="pnlErrorMessage" runat="server" CssClass="error-box"><asp:Label ID="lblErrorMessage" runat="server" /></asp:Panel></asp:View>
<asp:View ID="successView" runat="server"><asp:Panel ID="pnlSuccessMessage" runat="server" CssClass="success-box"><asp:Label ID="lblSuccessMessage" runat="server" /></asp:Panel></asp:View>
</asp:MultiView>
<asp:Panel ID="pnlInterfaceManagement" runat="server">
<asp:Panel ID="pnlInterfaceDetails" runat="server">
<h2><asp:Label ID="lblMainTitle" runat="server" Text="<%$ Resources:ControlResource, ManageInterface %>" CssClass="blue_title" /></h2>
<asp:RadioButton ID="rdbDefault" runat="server" GroupName="ui" Text="Default" /> <asp:RadioButton ID="rdbCustom" runat="server" GroupName="ui" Text="Custom" />
</asp:Panel>
<asp:Panel ID="pnlCompanyDetails" runat="server"><table>
<tr><td><asp:Label ID="lblCompanyName" runat="server" Text="Company name" /></td><td><asp:TextBox ID="txtCompanyName" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblCompanyURL" runat="server" Text="Company URL" /></td><td><asp:TextBox ID="txtCompanyURL" runat="server" /><asp:CustomValidator ID="cvlCompanyURL" runat="server" ControlToValidate="txtCompanyURL" ErrorMessage="URL is not valid." Text="*" /></td></tr>
<tr><td><asp:Label ID="lblUploadLogoImage" runat="server" Text="Logo" /></td><td><asp:FileUpload ID="fupCompanyLogo" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblImageResolution" runat="server" Text="Maximum size" /></td><td><asp:Label ID="lblImageResolutionValue" runat="server" Text="700 x 50" /></td></tr>
<tr><td><asp:Label ID="lblFormatSupported" runat="server" Text="Formats" /></td><td><asp:Label ID="lblFormatSupportedValue" runat="server" Text="JPG, GIF, PNG, BMP" /></td></tr>
<tr><td><asp:Label ID="lblFileSize" runat="server" Text="Maximum file size" /></td><td><asp:Label ID="lblFileSizeValue" runat="server" Text="25 KB" /></td></tr>
<tr><td><asp:Label ID="lblCompanyLogo" runat="server" Text="Current logo" /></td><td><asp:Image ID="imgLogo" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/company_logo.gif" /></td></tr>
</table></asp:Panel>
<asp:Panel ID="pnlStyleDetails" runat="server"><table class="colors">
<tr><th><asp:Label ID="lblColorHeader" runat="server" Text="Colour" /></th><th><asp:Label ID="lblFontHeader" runat="server" Text="Value" /></th><th></th><th><asp:Label ID="lblPreview" runat="server" Text="Preview" /></th></tr>
<tr><td><asp:Label ID="lblButtonBGColor" runat="server" Text="Button background colour" /></td><td><div id="div1stylefillcolor" runat="server" class="swatch"></div><div id="div1stylecolor" runat="server"></div><asp:HiddenField ID="hdndiv1stylecolor" runat="server" /></td><td><asp:ImageButton ID="imgButtonBGColor" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/button_bg.png" AlternateText="Pick" OnClientClick="return pickColor(1);" /></td><td><asp:Image ID="img1stylepreview" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/header-bg.gif" /></td></tr>
<tr><td><asp:Label ID="lblButtonTextColor" runat="server" Text="Button text colour" /></td><td><div id="div2stylefillcolor" runat="server" class="swatch"></div><div id="div2stylecolor" runat="server"></div><asp:HiddenField ID="hdndiv2stylecolor" runat="server" /></td><td><asp:ImageButton ID="imgButtonTextColor" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/button_bg.png" AlternateText="Pick" OnClientClick="return pickColor(2);" /></td><td><asp:Image ID="img2stylepreview" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/header-bg.gif" /></td></tr>
<tr><td><asp:Label ID="lblPageTextColor" runat="server" Text="Page text colour" /></td><td><div id="div3stylefillcolor" runat="server" class="swatch"></div><div id="div3stylecolor" runat="server"></div><asp:HiddenField ID="hdndiv3stylecolor" runat="server" /></td><td><asp:ImageButton ID="imgPageTextColor" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/button_bg.png" AlternateText="Pick" OnClientClick="return pickColor(3);" /></td><td><asp:Image ID="img3stylepreview" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/header-bg.gif" /></td></tr>
<tr><td><asp:Label ID="lblTitleStripColor" runat="server" Text="Title strip colour" /></td><td><div id="div4stylefillcolor" runat="server" class="swatch"></div><div id="div4stylecolor" runat="server"></div><asp:HiddenField ID="hdndiv4stylecolor" runat="server" /></td><td><asp:ImageButton ID="imgTitleStrip" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/button_bg.png" AlternateText="Pick" OnClientClick="return pickColor(4);" /></td><td><asp:Image ID="img4stylepreview" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/header-bg.gif" /></td></tr>
<tr><td><asp:Label ID="lblTitleTextColor" runat="server" Text="Title text colour" /></td><td><div id="div5stylefillcolor" runat="server" class="swatch"></div><div id="div5stylecolor" runat="server"></div><asp:HiddenField ID="hdndiv5stylecolor" runat="server" /></td><td><asp:ImageButton ID="imgTitleTextColor" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/button_bg.png" AlternateText="Pick" OnClientClick="return pickColor(5);" /></td><td><asp:Image ID="img5stylepreview" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/header-bg.gif" /></td></tr>
<tr><td><asp:Label ID="lblPageFontName" runat="server" Text="Page font" /></td><td><uc:FontPicker ID="wucFontPicker" runat="server" /><asp:HiddenField ID="hdndiv6selectedfont" runat="server" /></td><td></td><td><asp:Image ID="img6stylepreview" runat="server" ImageUrl="~/App_Themes/NovaTheme/Images/header-bg.gif" /></td></tr>
</table>
<uc:ColorPicker ID="wucButtonBGColor" runat="server" /><asp:HiddenField ID="hdnSelectedDiv" runat="server" />
</asp:Panel>
</asp:Panel>
<asp:Panel ID="pnlButtons" runat="server"><asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" CausesValidation="false" /> <asp:Button ID="btnApply" runat="server" Text="Apply" OnClick="btnApply_Click" /></asp:Panel>
</asp:Content>
