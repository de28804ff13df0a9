using System.Web;

/// <summary>
/// Summary description for ConstantContainer
/// </summary>
public class ConstantContainer
{
    public ConstantContainer()
    {
    }
    public static string CSS_Text = "text";
    public static string CSS_Dashboard_Title = "blue_title";

    public static string CSS_Disabled = "disabled";

    public static string CSS_TextBox = "textbox";

    public static string CSS_SelectBox = "selectbox";

    public static string CSS_Button = "button";

    public static string CSS_GrantRevokeButton = "imageButton";

    public static string CSS_TextArea = "textarea";

    /// <summary>
    /// Holds the language chosen by BasePage.InitializeCulture.
    /// </summary>
    public static string UserLanguageCookie = "UserLanguage";

    public static string UserLogons = "userlogons";

    /// <summary>
    /// Query-string keys read by the BasePage properties.
    /// </summary>
    public static string QS_Language = "hl";

    public static string QS_Reply = "WReply";

    public static string QS_AppId = "appId";

    /// <summary>
    /// Appended by GetAdjustedValue, so a shortened value is 3 characters longer than the split
    /// length.
    /// </summary>
    public static string ADJUSTEDVALUE = "...";

    /// <summary>
    /// Built once from English literals. _Default compares stored logon text against this, ignoring
    /// case, to find the unchanged default. The template must match GetDefaultLogonText.
    /// </summary>
    public static string DEFAULTMAINPAGETEXT = string.Format("<DIV class=welcome_txt> <H2><SPAN id=ctl00_ContentPlaceHolder1_lblWelcomeTitle>{0}</SPAN></H2> <P><SPAN id=ctl00_ContentPlaceHolder1_lblWelcomeSubTitle>{1}</SPAN></P></DIV> <UL> <LI><SPAN id=ctl00_ContentPlaceHolder1_lblWelcomeFirstPoint>{2}</SPAN> </LI> <LI><SPAN id=ctl00_ContentPlaceHolder1_lblWelcomeSecondPoint>{3}.</SPAN> </LI> </UL>", "Welcome to Web Portal.", "Sign in to access your account.", "Your ID will allow you to access all sites in our network.", "Once you’ve logged in, you’ll be directed back to your session.");

    public static string SUCCESS_CSS = "success-box";

    public static string ERROR_CSS = "error-box";

    public static string WebPortalId = "WPID";

    public static string WebPortalUserInterfaceId = "WPUIID";

    /// <summary>
    /// Joined to file names by concatenation, for example "~/Styles/" + "ClientCSS.css".
    /// </summary>
    public static string CSSPATH = "~/Styles/";

    public static string CSSDEFAULTFILE = "Site.css";

    public static string CLIENTCSS = "ClientCSS.css";

    public static string LOGOPATH = "~/App_Themes/NovaTheme/Images/";
    public static string DEFAULTLOGO = "company_logo.gif";

    /// <summary>
    /// Base file name. The stored extension is appended to it.
    /// </summary>
    public static string CLIENTLOGO = "ClientLogo";

    
    //Button style and Text Color apply to all controls of Button style
    public static string BUTTONBACKGROUNDTEXTCOLOR=@"\.button\s*{\s*.*\s*.*\s*.*\s*}";
    //Page text color, text font and inputbox background, inputbox text color and font .
    public static string PAGETEXTCOLORFONTNAME = @"body,\s*.text,\s*.inputbox\s*{\s*.*\s*.*\s*.*\s*.*\s*}";
    //Title strip all tags of title and subtitle of the page, border , height and strip color
    public static string TITLESTRIPCOLOR = @"#header\s*{\s*background:\s*.*\s*border-bottom:\s*.*\s*min-height:\s*.*\s*height:\s*.*\s*height:\s*.*\s*width:\s*.*\s*margin:\s*.*\s*}";
    //All title tags and sub title font and color
    public static string TITLETEXTCOLOR = @"h1,\s*h2,\s*h3,\s*h4,\s*h5,\s*h6,\s*.blue_title, .blue_subtitle {\s*color:\s*.*\s*}";
}
