/*
 * Lets an administrator switch the web portal between its default look and a custom one with
 * company name, link, logo, five colors and a font. On the first GET, Page_Load fills the font
 * list, loads the stored interface and parses the chosen stylesheet into swatch divs and hidden
 * fields. Apply reads those hidden fields back, rewrites four rule blocks of the default
 * stylesheet and saves everything through WebPortalAdmin. It then writes the client stylesheet
 * file and redirects to the same URL, so the first-load path runs again. Each request passes the
 * whole control tree to DisablePageControls at init; the management and button panels go to
 * EnablePageControls only after the permission check in SetUserAccess passes.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using VGEntity;
using VGLibrary;
using Talmerex.VisualGuard.Security.Membership;
using System.Drawing;
using System.Drawing.Imaging;
using Image = System.Web.UI.WebControls.Image;


public class Admin_ManageUserInterface : BasePage, iPage
{
    #region Controls

    protected ValidationSummary vsmSummary;
    protected MultiView mvStatusMessage;
    protected View errorView;
    protected Panel pnlErrorMessage;
    protected Label lblErrorMessage;
    protected View successView;
    protected Panel pnlSuccessMessage;
    protected Label lblSuccessMessage;

    protected Panel pnlInterfaceManagement;
    protected Panel pnlInterfaceDetails;
    protected Label lblMainTitle;
    protected RadioButton rdbDefault;
    protected RadioButton rdbCustom;
    protected Panel pnlCompanyDetails;
    protected Label lblCompanyName;
    protected TextBox txtCompanyName;
    protected Label lblCompanyURL;
    protected TextBox txtCompanyURL;
    protected CustomValidator cvlCompanyURL;
    protected Label lblUploadLogoImage;
    protected FileUpload fupCompanyLogo;
    protected Label lblImageResolution;
    protected Label lblFormatSupported;
    protected Label lblFileSize;
    protected Label lblImageResolutionValue;
    protected Label lblFormatSupportedValue;
    protected Label lblFileSizeValue;
    protected Label lblCompanyLogo;
    protected Image imgLogo;
    protected Panel pnlStyleDetails;
    protected Label lblColorHeader;
    protected Label lblFontHeader;
    protected Label lblPreview;

    /// <summary>
    /// Each numbered group pairs a hidden field with a div showing its hex text and a div filled
    /// with that color. The hidden fields carry the chosen colors between requests: SetCSS writes
    /// them on first load and GetCustomCSS reads their posted values on Apply.
    /// </summary>
    protected Label lblButtonBGColor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div1stylecolor;
    protected ImageButton imgButtonBGColor;
    protected Image img1stylepreview;
    protected HiddenField hdndiv1stylecolor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div1stylefillcolor;

    protected Label lblButtonTextColor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div2stylecolor;
    protected ImageButton imgButtonTextColor;
    protected Image img2stylepreview;
    protected HiddenField hdndiv2stylecolor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div2stylefillcolor;

    protected Label lblPageTextColor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div3stylecolor;
    protected ImageButton imgPageTextColor;
    protected Image img3stylepreview;
    protected HiddenField hdndiv3stylecolor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div3stylefillcolor;

    protected Label lblTitleStripColor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div4stylecolor;
    protected ImageButton imgTitleStrip;
    protected Image img4stylepreview;
    protected HiddenField hdndiv4stylecolor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div4stylefillcolor;

    protected Label lblTitleTextColor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div5stylecolor;
    protected ImageButton imgTitleTextColor;
    protected Image img5stylepreview;
    protected HiddenField hdndiv5stylecolor;
    protected System.Web.UI.HtmlControls.HtmlGenericControl div5stylefillcolor;

    protected Label lblPageFontName;
    /// <summary>
    /// Holds the font-family value read from the stylesheet; GetCustomCSS writes this value back
    /// into the body rule as it stands.
    /// </summary>
    protected HiddenField hdndiv6selectedfont;
    protected VisualGuard_Settings_UserControls_wucFontPicker wucFontPicker;
    protected Image img6stylepreview;

    protected Panel pnlButtons;
    protected Button btnReset;
    protected Button btnApply;

    protected VisualGuard_Settings_UserControls_wucColorPicker wucButtonBGColor;
    protected HiddenField hdnSelectedDiv;

    #endregion

    #region Private Method
    /// <summary>
    /// To disable server controls in init event
    /// </summary>  
    protected override void OnInit(EventArgs e)
    {
        // Base initialization runs first, then every control of the page is handed to
        // DisablePageControls before SetUserAccess has run.
        base.OnInit(e);
        DisablePageControls(Controls);
    }
    #endregion
    #region Override Events
    /// <summary>
    /// To set user access in Load overload method, before any click handler runs
    /// </summary>
    /// <param name="e">object e</param>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Runs on every request, postbacks included; Response.Redirect to NoAccess ends the
        // response, so an Apply or Reset click from a user without permission never reaches its
        // handler.
        SetUserAccess();
    }
    #endregion
    /// <summary>
    /// Page Load event, first time sets title and read the values of customer.
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">object e</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only on a GET, including the one after Apply's redirect; on a postback the posted
        // hidden-field values must not be overwritten by stored ones.
        if (!Page.IsPostBack)
        {
            // The font list must be filled before ReadCustomInterface, because SetCSS selects the
            // stored font in this list and skips the selection when the font is not found.
            wucFontPicker.GetSystemFont();

            ReadCustomInterface();
            SetTitles();
            SetHelpURL();
        }
    }
    #region Control Events
    /// <summary>
    /// Apply button click event, inser customer details
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">object e</param>
    protected void btnApply_Click(object sender, EventArgs e)
    {
        InsertInterfaceDetails();
    }
    /// <summary>
    /// Reset button click event, redirect to same page
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">object e</param>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Redirecting discards all unsaved picks; the following GET reloads everything from
        // storage.
        Response.Redirect("~/Admin/ManageUserInterface.aspx");
    }
    #endregion
    #region

    /// <summary>
    /// Read the customer interface from database, 
    /// if result is NULL then set default interface, 
    /// IsActive false 
    /// otherwise Read the values from VGWebUserInterface and assign in compatible control.
    /// </summary>
    private void ReadCustomInterface()
    {
        // A null interface from storage leaves every control as the markup declares it.
        String cssDirectory = Server.MapPath(ConstantContainer.CSSPATH);
        VGWebUserInterface userInterface = VGLibrary.WebPortalAdmin.GetCustomUserInterface(CommonShared.GetWebPortalUserInterfaceId());
        if (userInterface != null)
        {
            // An inactive interface means the default look: swatches come from the default
            // stylesheet, and the default logo is written to the client logo file with the stored
            // extension, so the image URL set below points at a file that exists.
            if (!userInterface.IsActive)
            {

                rdbDefault.Checked = true;
                SetCSS(Path.Combine(cssDirectory, ConstantContainer.CSSDEFAULTFILE));
                txtCompanyName.Text = string.Empty;
                txtCompanyURL.Text = string.Empty;
                CommonShared.SaveCustomLogo(VGLibrary.WebPortalAdmin.GetDefaultLogoImage(), Server.MapPath(ConstantContainer.LOGOPATH), ConstantContainer.CLIENTLOGO, userInterface.ImageExt);
                imgLogo.ImageUrl = Path.Combine(ConstantContainer.LOGOPATH, (ConstantContainer.CLIENTLOGO + "." + userInterface.ImageExt));

            }
            else
            {
                rdbCustom.Checked = true;


                // The client stylesheet is written by Apply; when that file is absent, the
                // swatches fall back to the default stylesheet while name and link still come from
                // storage.
                if (File.Exists(Path.Combine(cssDirectory, ConstantContainer.CLIENTCSS)))
                {
                    SetCSS(Path.Combine(cssDirectory, ConstantContainer.CLIENTCSS));
                }
                else
                {
                    SetCSS(Path.Combine(cssDirectory, ConstantContainer.CSSDEFAULTFILE));
                }
                txtCompanyName.Text = userInterface.CompanyName;
                txtCompanyURL.Text = userInterface.CompanyUrl;
                // The images made for the comparison are disposed after it.
                using (System.Drawing.Image imgDefault = VGLibrary.WebPortalAdmin.GetDefaultLogoImage())
                using (Bitmap bmpDefault = new Bitmap(imgDefault))
                using (Bitmap bmpSrc = new Bitmap(userInterface.Image))
                {
                    // CompareImage decides which logo is written; when the stored image equals the
                    // default, the freshly fetched default is saved. The save happens inside the
                    // using block, before imgDefault is disposed.
                    if (CommonShared.CompareImage(bmpDefault, bmpSrc))
                    {
                        CommonShared.SaveCustomLogo(imgDefault, Server.MapPath(ConstantContainer.LOGOPATH), ConstantContainer.CLIENTLOGO, userInterface.ImageExt);
                    }
                    else
                    {
                        CommonShared.SaveCustomLogo(userInterface.Image, Server.MapPath(ConstantContainer.LOGOPATH), ConstantContainer.CLIENTLOGO, userInterface.ImageExt);
                    }
                }

                imgLogo.ImageUrl = Path.Combine(ConstantContainer.LOGOPATH, (ConstantContainer.CLIENTLOGO + "." + userInterface.ImageExt));
                // The master page's logo button gets the client logo, the company name as tooltip
                // and a click script opening the company URL in a named window.
                // JavaScriptStringEncode escapes quotes and backslashes so the URL stays inside
                // the single-quoted string, and return false stops the postback.
                ImageButton masterLogo = (ImageButton)this.Master.FindControl("imgLogo");
                if (masterLogo != null)
                {
                    masterLogo.ImageUrl = Path.Combine(ConstantContainer.LOGOPATH, (ConstantContainer.CLIENTLOGO + "." + userInterface.ImageExt));
                    masterLogo.ToolTip = userInterface.CompanyName;
                    masterLogo.Attributes.Add("onclick", "javascript:window.open('" + HttpUtility.JavaScriptStringEncode(userInterface.CompanyUrl) + "', 'newwindow'); return false;");
                }


            }

        }

    }
    /// <summary>
    /// Read the given CSS file and retrive the values and set in compatible controls
    /// </summary>
    /// <param name="cssPath">string cssPath</param>
    private void SetCSS(string cssPath)
    {

        // Each of four rule patterns from ConstantContainer is first matched against the whole
        // stylesheet. Narrower patterns then search only inside that matched block, so each color
        // is taken from its own rule. A missing block or property leaves its controls untouched.
        string strCss = null;
        string strRegEx = null;
        StreamReader sr = File.OpenText(cssPath);
        strCss = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();
        Regex ColorButtonReg = new Regex(ConstantContainer.BUTTONBACKGROUNDTEXTCOLOR);
        Match myMatch = ColorButtonReg.Match(strCss);
        if (myMatch.Success)
        {
            strRegEx = myMatch.Value;
            Regex BackgroundColorReg = new Regex("background-color:\\s*#\\w{3,6}");
            myMatch = BackgroundColorReg.Match(strRegEx);
            if(myMatch.Success)
            {
                // Remove cuts everything before the '#': 'background-color: #1a2b3c' gives
                // '#1a2b3c', which becomes the visible text, the hidden value and the fill div's
                // background.
                div1stylecolor.InnerText = hdndiv1stylecolor.Value = myMatch.Value.Remove(0, myMatch.Value.IndexOf("#"));
                div1stylefillcolor.Attributes.Add("style", "background-color:" + div1stylecolor.InnerText);
            }
            // The lookbehind needs whitespace before 'color', so the 'color' inside
            // 'background-color', which follows a '-', is not taken as the text color.
            Regex TextColorReg = new Regex("(?<=\\s)color:\\s*#\\w{3,6}");
            myMatch = TextColorReg.Match(strRegEx);
            if (myMatch.Success)
            {
                div2stylecolor.InnerText = hdndiv2stylecolor.Value = myMatch.Value.Remove(0, myMatch.Value.IndexOf("#"));
                div2stylefillcolor.Attributes.Add("style", "background-color:" + div2stylecolor.InnerText);
            }
        }
        Regex ColorPageReg = new Regex(ConstantContainer.PAGETEXTCOLORFONTNAME);
        myMatch = ColorPageReg.Match(strCss);
        if (myMatch.Success)
        {
            strRegEx = myMatch.Value;
            Regex TextColorReg = new Regex("color:\\s*#\\w{3,6}");
            myMatch = TextColorReg.Match(strRegEx);
            if (myMatch.Success)
            {
                div3stylecolor.InnerText = hdndiv3stylecolor.Value = myMatch.Value.Remove(0, myMatch.Value.IndexOf("#"));
                div3stylefillcolor.Attributes.Add("style", "background-color:" + div3stylecolor.InnerText);
            }
            // The '.' does not match a line break, so at most 100 characters of that line are
            // taken. The value after the colon is trimmed and cut at the first ';', so
            // 'font-family: Verdana; font-size:11px' yields 'Verdana'.
            Regex FontNameReg = new Regex("font-family:.{0,100}");
            myMatch = FontNameReg.Match(strRegEx);
            if (myMatch.Success)
            {
                string fontName = myMatch.Value.Remove(0, myMatch.Value.IndexOf(":") + 1).Trim();
                if (fontName.IndexOf(';') != -1)
                {
                    fontName = fontName.Substring(0, fontName.IndexOf(';'));
                }
                hdndiv6selectedfont.Value = fontName;
                DropDownList ddlFonts = (DropDownList)wucFontPicker.FindControl("ddlFonts");
                if (ddlFonts != null)
                {
                    // FindByValue needs an exact match; a stored font missing from the list leaves
                    // the selection as it is, while the hidden field still keeps the stored name.
                    ListItem fontItem = ddlFonts.Items.FindByValue(hdndiv6selectedfont.Value);
                    if (fontItem != null)
                    {
                        ddlFonts.SelectedValue = fontItem.Value;
                    }
                }

            }
        }
        Regex ColorTitleStripReg = new Regex(ConstantContainer.TITLESTRIPCOLOR);
        myMatch = ColorTitleStripReg.Match(strCss);
        if (myMatch.Success)
        {
            strRegEx = myMatch.Value;

            // The greedy '.*' lets width and style sit between the property name and the color;
            // with 'border-bottom:5px solid #336699;' the text from the first '#' is '#336699'.
            Regex BorderColorReg = new Regex("border-bottom:\\s*.*#\\w{3,6}");
            myMatch = BorderColorReg.Match(strRegEx);
            if (myMatch.Success)
            {
                div4stylecolor.InnerText = hdndiv4stylecolor.Value = myMatch.Value.Remove(0, myMatch.Value.IndexOf("#"));
                div4stylefillcolor.Attributes.Add("style", "background-color:" + div4stylecolor.InnerText);
            }

        }
        Regex ColorTitleTextReg = new Regex(ConstantContainer.TITLETEXTCOLOR);
        myMatch = ColorTitleTextReg.Match(strCss);
        if (myMatch.Success)
        {
            strRegEx = myMatch.Value;
            Regex TextColorReg = new Regex("color:\\s*#\\w{3,6}");
            myMatch = TextColorReg.Match(strRegEx);
            if (myMatch.Success)
            {
                div5stylecolor.InnerText = hdndiv5stylecolor.Value = myMatch.Value.Remove(0, myMatch.Value.IndexOf("#"));
                div5stylefillcolor.Attributes.Add("style", "background-color:" + div5stylecolor.InnerText);
            }


        }
    }
    /// <summary>
    /// Set the page title
    /// </summary>
    private void SetTitles()
    {
        Label mainTitle = (Label)this.Page.Master.FindControl("lblRightPanelTitle");
        mainTitle.Text = CommonShared.GetValueFromControlResource("ManageInterface");
    }
    /// <summary>
    /// convert file to bytes from the given file path
    /// </summary>
    /// <param name="filePath">string filePath</param>
    /// <returns>byte[]</returns>
    public byte[] GetBytes(string filePath)
    {
        // Maps the virtual path and reads the whole file into one array sized by the stream
        // length.
        FileStream fs = new FileStream(this.Page.Server.MapPath(filePath), FileMode.Open, FileAccess.Read);
        BinaryReader br = new BinaryReader(fs);
        byte[] bytes = br.ReadBytes((Int32)fs.Length);
        br.Close();
        fs.Close();
        return bytes;
    }
    /// <summary>
    /// Add CSS path to page master object
    /// </summary>
    /// <param name="strCssFile">string strCssFile</param>
    private void SetCSSFile(string strCssFile)
    {
        HtmlLink link = (HtmlLink)this.Page.Master.FindControl("style");
        link.Attributes.Add("href", strCssFile);
    }
    /// <summary>
    /// To replace color codes in original css file.
    /// </summary>
    /// <returns>string</returns>
    private string GetCustomCSS()
    {
        // Always starts from the default stylesheet, not the existing client file, so each Apply
        // rebuilds every custom block. The four passes are chained: each sets original to the
        // latest replaced text, so later replacements work on earlier output. If none of the four
        // patterns matches, strReplaced stays null and null is returned.
        string strReplaced = null;
        string original = null;
        string strRegEx = null;
        using (StreamReader sr = File.OpenText(Path.Combine(Server.MapPath(ConstantContainer.CSSPATH), ConstantContainer.CSSDEFAULTFILE)))
        {
            original = sr.ReadToEnd();
        }

        strRegEx = ConstantContainer.BUTTONBACKGROUNDTEXTCOLOR;
        original = strReplaced == null ? original : strReplaced;
        Regex ColorButtonReg = new Regex(strRegEx);
        if (ColorButtonReg.Match(original).Success)
        {
            // The swatch divs are set from the posted hidden values, so a page rendered after this
            // call shows the same colors that go into the stylesheet.
            div1stylecolor.InnerText = hdndiv1stylecolor.Value;
            div1stylefillcolor.Attributes.Add("style", "background-color:" + hdndiv1stylecolor.Value);

            div2stylecolor.InnerText = hdndiv2stylecolor.Value;
            div2stylefillcolor.Attributes.Add("style", "background-color:" + hdndiv2stylecolor.Value);
        }
        if (Regex.IsMatch(original, strRegEx))
        {

            // The whole matched block becomes a fixed .button rule that keeps its background image
            // and takes the two posted colors; '#fff' and '#000' give 'background-color:#fff;
            // color:#000;'.
            strReplaced = Regex.Replace(original, strRegEx, ".button {background:url(../App_Themes/NovaTheme/Images/button_bg.png) repeat-x; background-color:" + hdndiv1stylecolor.Value + "; color:" + hdndiv2stylecolor.Value + "; }", RegexOptions.Compiled);
        }

        strRegEx = ConstantContainer.PAGETEXTCOLORFONTNAME;
        original = strReplaced == null ? original : strReplaced;
        Regex ColorPageReg = new Regex(strRegEx);
        if (ColorPageReg.Match(original).Success)
        {
            div3stylecolor.InnerText = hdndiv3stylecolor.Value;
            div3stylefillcolor.Attributes.Add("style", "background-color:" + hdndiv3stylecolor.Value);
        }
        if (Regex.IsMatch(original, strRegEx))
        {
            // Font size and text decoration are fixed text; only font family and color come from
            // the hidden fields.
            strReplaced = Regex.Replace(original, strRegEx, "body, .text, .inputbox { font-family:" + hdndiv6selectedfont.Value + "; font-size:11px; color:" + hdndiv3stylecolor.Value + "; text-decoration: none !important; }", RegexOptions.Compiled);
        }

        strRegEx = ConstantContainer.TITLESTRIPCOLOR;
        original = strReplaced == null ? original : strReplaced;
        Regex ColorTitleStripReg = new Regex(strRegEx);
        if (ColorTitleStripReg.Match(original).Success)
        {
            div4stylecolor.InnerText = hdndiv4stylecolor.Value;
            div4stylefillcolor.Attributes.Add("style", "background-color:" + hdndiv4stylecolor.Value);
        }
        if (Regex.IsMatch(original, strRegEx))
        {
            // Only the border color varies; background image, border width, heights and width of
            // the header rule are fixed.
            strReplaced = Regex.Replace(original, strRegEx, "#header { background:url(../App_Themes/NovaTheme/Images/header-bg.gif) repeat-x; border-bottom:5px solid " + hdndiv4stylecolor.Value + "; min-height:55px; height:auto !important; height:55px; width:970px; margin:0 auto; }", RegexOptions.Compiled);
        }

        strRegEx = ConstantContainer.TITLETEXTCOLOR;
        original = strReplaced == null ? original : strReplaced;
        Regex ColorTitleTextReg = new Regex(strRegEx);
        if (ColorTitleTextReg.Match(original).Success)
        {
            div5stylecolor.InnerText = hdndiv5stylecolor.Value;
            div5stylefillcolor.Attributes.Add("style", "background-color:" + hdndiv5stylecolor.Value);
        }
        if (Regex.IsMatch(original, strRegEx))
        {
            strReplaced = Regex.Replace(original, strRegEx, "h1, h2, h3, h4, h5, h6, .blue_title, .blue_subtitle { color:" + hdndiv5stylecolor.Value + "; } ", RegexOptions.Compiled);
        }
        return strReplaced;
    }
    /// <summary>
    /// Delete the exisitng client logo and clientcss files
    /// </summary>
    private void DeleteClientLogoAndCss()
    {
        // The wildcard removes the client logo under any extension, for example both
        // ClientLogo.png and ClientLogo.gif, so a logo saved in another format earlier does not
        // stay beside the new one. Client stylesheet files under Styles are removed the same way.
        String logoDirectory = Server.MapPath("~/App_Themes/NovaTheme/Images");
        String searchPattern = "*ClientLogo.*";
        string[] logoFiles = System.IO.Directory.GetFiles(logoDirectory, searchPattern);
        foreach (string logoFile in logoFiles)
        {
            File.Delete(logoFile);
        }
        String cssDirectory = Server.MapPath("~/Styles");
        searchPattern = "*ClientCSS.*";
        string[] cssFiles = System.IO.Directory.GetFiles(cssDirectory, searchPattern);
        foreach (string cssFile in cssFiles)
        {
            File.Delete(cssFile);
        }
    }
    /// <summary>
    /// Insert interface details, if the llogo is exist then verify the image size, format and other compatable details
    /// otherwise access other inputs 
    /// finally insert VGWebUserInterface values by calling VGLibrary.WebPortalAdmin
    /// </summary>
    private void InsertInterfaceDetails()
    {
        // Any exception below, including the three upload checks, is caught and its message shown
        // in the error view; a failed check stops the method before the update call, so nothing is
        // saved.
        try
        {
            VGWebUserInterface userInterface = VGLibrary.WebPortalAdmin.GetCustomUserInterface(CommonShared.GetWebPortalUserInterfaceId());
            string fileExtension = null;
            // Custom branch order: logo checks, then name and link, then the generated stylesheet;
            // the stored interface is updated before the stylesheet file is written.
            if (rdbCustom.Checked)
            {
                string clientCss = null;

                if (fupCompanyLogo.HasFile)
                {

                    fileExtension = Path.GetExtension(fupCompanyLogo.FileName).ToLower();
                    // 25600 bytes is 25 × 1024, so an upload of exactly 25 KB passes and one byte
                    // more is refused.
                    if (fupCompanyLogo.PostedFile.ContentLength > 25600)
                    {
                        throw new Exception(Resources.ControlResource.LogoSizeException);
                    }
                    // The extension is lower-cased first, and '.jp' covers both '.jpg' and
                    // '.jpeg', so 'Logo.JPEG' passes.
                    if (!fileExtension.Contains(".jp") && !fileExtension.Contains(".gif") && !fileExtension.Contains(".png") && !fileExtension.Contains(".bmp"))
                    {
                        throw new Exception(Resources.ControlResource.LogoExtensionException);
                    }
                    // FromStream throws on content that is not a readable image, and the catch
                    // reports it.
                    System.Drawing.Image uploadedImage = System.Drawing.Image.FromStream(fupCompanyLogo.PostedFile.InputStream);
                    if (uploadedImage != null)
                    {
                        // Width over 700 or height over 50 pixels is refused; an image of exactly
                        // 700 × 50 passes.
                        if (uploadedImage.Width > 700 || uploadedImage.Height > 50)
                        {
                            throw new Exception(Resources.ControlResource.LogoHeightWidthException);
                        }
                    }
                    userInterface.Image = uploadedImage;
                }
                else
                {
                    // The images made for the comparison are disposed after it.
                    using (System.Drawing.Image imgDefault = VGLibrary.WebPortalAdmin.GetDefaultLogoImage())
                    using (Bitmap bmpDefault = new Bitmap(imgDefault))
                    using (Bitmap bmpSrc = new Bitmap(userInterface.Image))
                    {
                        // Without an upload the stored logo is kept, unless CompareImage finds it
                        // equal to the default; then a new default image is fetched, because
                        // imgDefault is disposed when the using block ends and cannot be stored.
                        if (CommonShared.CompareImage(bmpDefault, bmpSrc))
                        {
                            userInterface.Image = VGLibrary.WebPortalAdmin.GetDefaultLogoImage();

                        }
                    }

                }
                userInterface.CompanyName = txtCompanyName.Text.Trim();
                userInterface.CompanyUrl = txtCompanyURL.Text.Trim();
                clientCss = GetCustomCSS();
                userInterface.CSSData = clientCss;
                // Old client logo and stylesheet files are removed before the update and the new
                // write; the logo file is written again by ReadCustomInterface on the next load.
                DeleteClientLogoAndCss();
                userInterface.IsActive = true;
                VGLibrary.WebPortalAdmin.UpdateCustomInterface(userInterface);
                String cssDirectory = Server.MapPath(ConstantContainer.CSSPATH);
                // File.Create creates or truncates the file and is disposed at once, so its handle
                // does not block the StreamWriter that opens the same path next; append: false
                // writes from the start of the file.
                using (System.IO.File.Create(Path.Combine(cssDirectory, ConstantContainer.CLIENTCSS))) { }
                using (StreamWriter sw = new StreamWriter(Path.Combine(cssDirectory, ConstantContainer.CLIENTCSS), append: false))
                {
                    sw.Write(clientCss);
                }
            }
            else if (rdbDefault.Checked)
            {

                // The default branch stores an empty name and link and the default logo with
                // IsActive false, so the next load takes the default stylesheet.
                userInterface.CompanyName = string.Empty;
                userInterface.CompanyUrl = string.Empty;
                userInterface.Image = VGLibrary.WebPortalAdmin.GetDefaultLogoImage();
                userInterface.IsActive = false;
                VGLibrary.WebPortalAdmin.UpdateCustomInterface(userInterface);
                DeleteClientLogoAndCss();
            }
            // These headers mark the response as expired (absolute expiry one day back, relative
            // expiry -1500 minutes) and not cacheable by the browser. The redirect then sends the
            // browser to the same URL with a GET, so the first-load path rebuilds the page from
            // stored data.
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Server);
            HttpContext.Current.Response.Cache.SetAllowResponseInBrowserHistory(false);
            HttpContext.Current.Response.ExpiresAbsolute = DateTime.Now.AddDays(-1);
            HttpContext.Current.Response.Expires = -1500;
            HttpContext.Current.Response.CacheControl = "no-cache";
            Response.Redirect(Request.Url.AbsoluteUri);
        }
        catch (Exception ex)
        {
            ShowMessage(MessageStatus.Error, ex.Message);
        }
    }

    /// <summary>
    /// Show message.
    /// </summary>
    /// <param name="status">VGEntity.MessageStatus status</param>
    /// <param name="message">The message.</param>
    private void ShowMessage(VGEntity.MessageStatus status, string message)
    {
        // Only Error and Success switch the view; any other status leaves the message area as it
        // was.
        switch (status)
        {
            case MessageStatus.Error:
                mvStatusMessage.SetActiveView(errorView);
                lblErrorMessage.Text = message;
                break;

            case VGEntity.MessageStatus.Success:
                mvStatusMessage.SetActiveView(successView);
                lblSuccessMessage.Text = message;
                break;
        }
    }
    #endregion
    #region iPage Members
    /// <summary>
    /// To Set the default controls master page template properties
    /// </summary>
    public void SetUserAccess()
    {
        // Permission is checked on every request; without it the user is sent to NoAccess and the
        // two panels are never passed to EnablePageControls.
        EnableDefaultControlsOfMainMasterPage();
        if (PermissionManagement.CanUpdateWebUserInterface())
        {
            EnablePageControls(pnlInterfaceManagement.Controls);
            EnablePageControls(pnlButtons.Controls);
        }
        else
        {
            Response.Redirect("~/NoAccess.aspx");
        }
    }
   
    /// <summary>
    /// To Set the page help URL
    /// </summary>
    public void SetHelpURL()
    {
        ImageButton imgHelp = (ImageButton)this.Master.FindControl("imgHelp");
        LinkButton lnkHelp = (LinkButton)this.Master.FindControl("lnkHelp");
        if (imgHelp != null && lnkHelp != null)
        {
            // ResolveClientUrl turns the app-relative path into one the browser can resolve from
            // this page. Both help controls get the same script, and returning its result lets the
            // script decide whether the click goes on. Nothing is attached when either control is
            // missing from the master page.
            string url = this.Page.ResolveClientUrl("~/HelpManual/index.htm#page=VG-Web-Portal/Web-Portal-Admin-Console/Manage-User-Interface.html");
            imgHelp.Attributes.Add("onclick", "return OpenHelpFile('" + url + "', 'OpenHelp');");
            lnkHelp.Attributes.Add("onclick", "return OpenHelpFile('" + url + "', 'OpenHelp');");
        }
    }
    #endregion
}
