using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
/// <summary>
/// Summary description for BasePage
/// </summary>
public class BasePage : System.Web.UI.Page
{
    #region Properties
    /// <summary>
    /// Gets the language from query string.
    /// </summary>
    /// <value>The language.</value>
    public string Language
    {
        // Returns null when the "hl" parameter is absent. An empty value comes back as an empty
        // string, and InitializeCulture treats that the same as absent.
        get
        {
            string strLanguage = null;


            if (Request.QueryString[ConstantContainer.QS_Language] != null)
            {
                strLanguage = Request.QueryString[ConstantContainer.QS_Language];
            }
            return strLanguage;
        }
    }
    /// <summary>
    /// Gets the reply from query string.
    /// </summary>
    /// <value>The reply.</value>
    public string Reply
    {
        get
        {
            string strValue = null;
            // Null when the "WReply" parameter is absent. The value is returned as given, without
            // decoding or checks.
            if (Request.QueryString[ConstantContainer.QS_Reply] != null)
            {
                strValue = Request.QueryString[ConstantContainer.QS_Reply];
            }
            return strValue;
        }

    }

    /// <summary>
    /// Gets the application id from query string.
    /// </summary>
    /// <value>The app id.</value>
    public string AppId
    {
        get
        {
            string strValue = null;
            // Null when the "appId" parameter is absent.
            if (Request.QueryString[ConstantContainer.QS_AppId] != null)
            {
                strValue = Request.QueryString[ConstantContainer.QS_AppId];
            }
            return strValue;
    }
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Disables the page controls.
    /// </summary>
    /// <param name="collection">The collection.</param>
    protected void DisablePageControls(ControlCollection collection)
    {
        // Children are handled before their parent, so every nested container's controls are
        // disabled too.
        foreach (Control ctrl in collection)
        {
            DisablePageControls(ctrl.Controls);

            if (ctrl is TextBox)
            {
                (ctrl as TextBox).Enabled = false;
            }
            else if (ctrl is ImageButton)
            {
                (ctrl as ImageButton).Enabled = false;
            }
            else if (ctrl is LinkButton)
            {
                (ctrl as LinkButton).Enabled = false;
                (ctrl as LinkButton).CssClass = ConstantContainer.CSS_Disabled;
            }
            else if (ctrl is DropDownList)
            {
                (ctrl as DropDownList).Enabled = false;
                (ctrl as DropDownList).CssClass = string.Empty;
            }
            else if (ctrl is RadioButton)
            {
                (ctrl as RadioButton).Enabled = false;
                (ctrl as RadioButton).CssClass = ConstantContainer.CSS_Disabled;
            }
            else if (ctrl is CheckBox)
            {
                (ctrl as CheckBox).Enabled = false;
                (ctrl as CheckBox).CssClass = string.Empty;
            }
            else if (ctrl is Button)
            {
                (ctrl as Button).Enabled = false;
                (ctrl as Button).CssClass = string.Empty;
            }
        }
    }

    /// <summary>
    /// Enables the default controls of master page.
    /// </summary>
    protected void EnableDefaultControlsOfMainMasterPage()
    {
        //Control
        ImageButton imgLogo = (ImageButton)Master.FindControl("imgLogo");
        // Each named control must exist on the master page. If one is missing, FindControl returns
        // null and the next line throws NullReferenceException.
        imgLogo.Enabled = true;
        imgLogo.CssClass = string.Empty;

        LinkButton lnkLogOut = (LinkButton)Master.FindControl("lnkLogOut");
        lnkLogOut.Enabled = true;
        lnkLogOut.CssClass = string.Empty;

        LinkButton lnkManageUserLogons = (LinkButton)Master.FindControl("lnkManageUserLogons");
        lnkManageUserLogons.Enabled = true;
        lnkManageUserLogons.CssClass = string.Empty;

        LinkButton lnkManageUserInterface = (LinkButton)Master.FindControl("lnkManageUserInterface");
        lnkManageUserInterface.Enabled = true;
        lnkManageUserInterface.CssClass = string.Empty;

        LinkButton lnkManageLogonText = (LinkButton)Master.FindControl("lnkManageLogonText");
        lnkManageLogonText.Enabled = true;
        lnkManageLogonText.CssClass = string.Empty;

        LinkButton lnkHelp = (LinkButton)Master.FindControl("lnkHelp");
        ImageButton imgHelp = (ImageButton)Master.FindControl("imgHelp");
        
        lnkHelp.Enabled = true;
        lnkHelp.CssClass = string.Empty;

    }

    /// <summary>
    /// Enable page controls.
    /// </summary>
    /// <param name="collection">The collection.</param>
    protected void EnablePageControls(ControlCollection collection)
    {
        foreach (Control ctrl in collection)
        {
            // Recurses first, like DisablePageControls, so whole subtrees are enabled.
            EnablePageControls(ctrl.Controls);

            if (ctrl is TextBox)
            {
                (ctrl as TextBox).Enabled = true;
                (ctrl as TextBox).CssClass = ConstantContainer.CSS_TextBox;
                // Multi-line text boxes replace the textbox class just set with the textarea
                // class.
                if ((ctrl as TextBox).TextMode == TextBoxMode.MultiLine)
                {
                    (ctrl as TextBox).CssClass = ConstantContainer.CSS_TextArea;
                }
            }
            else if (ctrl is DropDownList)
            {
                (ctrl as DropDownList).Enabled = true;
                (ctrl as DropDownList).CssClass = ConstantContainer.CSS_SelectBox;
            }
            else if (ctrl is CheckBox)
            {
                (ctrl as CheckBox).Enabled = true;
                (ctrl as CheckBox).CssClass = ConstantContainer.CSS_Text;
            }
            else if (ctrl is RadioButton)
            {
                (ctrl as RadioButton).Enabled = true;
                (ctrl as RadioButton).CssClass = ConstantContainer.CSS_Text;
            }
            else if (ctrl is Button)
            {
                (ctrl as Button).Enabled = true;
                // btnGrant and btnRevoke are enabled, but their own CSS class is left as it is.
                if (ctrl.ID != "btnGrant" && ctrl.ID != "btnRevoke")
                {
                    (ctrl as Button).CssClass = ConstantContainer.CSS_Button;
                }
            }
            else if (ctrl is LinkButton)
            {
                (ctrl as LinkButton).Enabled = true;
                (ctrl as LinkButton).CssClass = string.Empty;
            }
            else if (ctrl is ImageButton)
            {
                (ctrl as ImageButton).Enabled = true;
                (ctrl as ImageButton).CssClass = string.Empty;
            }
        }
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Override the culture of the page through overriding this method which is called before any other page events
    /// </summary>
    protected override void InitializeCulture()
    {
        // Priority is query string, then cookie, then browser. Only the browser-derived choice is
        // written to the cookie, with a day count of 0.
        // A query-string name that no culture has counts as absent.
        string strLanguage = Language;
        if (string.IsNullOrEmpty(strLanguage) || !System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures).Any(c => string.Equals(c.Name, strLanguage, System.StringComparison.OrdinalIgnoreCase)))
        {
            strLanguage = CommonShared.ReadCookie(ConstantContainer.UserLanguageCookie);
            if (string.IsNullOrEmpty(strLanguage))
            {
                strLanguage = CommonShared.GetPreferredBrowserLanguage();
                CommonShared.WriteCookie(ConstantContainer.UserLanguageCookie, strLanguage, 0);
            }
        }
        // This runs before controls are created, so resource lookups on the page use this
        // language. The query-string value is not checked against SupportedLanguages, and a cookie
        // name .NET does not recognise throws here.
        UICulture = strLanguage;
        Culture = strLanguage;
        // CreateSpecificCulture turns a neutral name into a specific one, for example "fr" into
        // "fr-FR", which number and date formatting need. The UI culture may stay neutral for
        // resource lookup.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(strLanguage);
        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(strLanguage);

        base.InitializeCulture();
    }

    #endregion
}
