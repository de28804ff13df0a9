using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Configuration;
using VGEntity;
using Talmerex.VisualGuard.Security;
using System.Web.Security;
using System.Security.Principal;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;


/// <summary>
/// Summary description for Common
/// </summary>
public  class CommonShared
{
    /// <summary>
    /// Decrypt string.
    /// </summary>
    /// <param name="toDecrypt">string to decrypt.</param>
    /// <returns>decrypted string</returns>
    internal static string DecryptString(string toDecrypt)
    {
        // This only reverses Base64 and UTF-8. Spaces go back to '+' because a '+' in a query
        // string arrives as a space, so "a b" becomes "a+b". Invalid Base64 throws
        // FormatException, and null input throws NullReferenceException.
        byte[] bytes = Convert.FromBase64String(toDecrypt.Replace(" ", "+"));
        return System.Text.Encoding.UTF8.GetString(bytes);
    }

    #region Public Methods

    /// <summary>
    /// Gets the default logon text in the current language.
    /// </summary>
    /// <returns></returns>
    public static string GetDefaultLogonText()
    {
        // Same template as ConstantContainer.DEFAULTMAINPAGETEXT, but filled from resources in the
        // current UI culture. _Default compares stored text against that constant, so the two
        // templates must stay identical.
        return string.Format("<DIV class=welcome_txt> <H2><SPAN id=ctl00_ContentPlaceHolder1_lblWelcomeTitle>{0}</SPAN></H2> <P><SPAN id=ctl00_ContentPlaceHolder1_lblWelcomeSubTitle>{1}</SPAN></P></DIV> <UL> <LI><SPAN id=ctl00_ContentPlaceHolder1_lblWelcomeFirstPoint>{2}</SPAN> </LI> <LI><SPAN id=ctl00_ContentPlaceHolder1_lblWelcomeSecondPoint>{3}.</SPAN> </LI> </UL>", Resources.ControlResource.WelcomeTitle, Resources.ControlResource.WelcomeSubTitle, Resources.ControlResource.WelcomeFirstPoint, Resources.ControlResource.WelcomeSecondPoint);
    }

    /// <summary>
    /// Gets the web portal id.
    /// </summary>
    /// <returns></returns>
    public static Guid GetWebPortalId()
    {
        Guid webPortalId = Guid.Empty;

        // A missing setting yields Guid.Empty. A malformed one makes the Guid constructor throw
        // FormatException.
        if (ConfigurationManager.AppSettings[ConstantContainer.WebPortalId] != null)
        {
            webPortalId = new Guid(ConfigurationManager.AppSettings[ConstantContainer.WebPortalId]);
    }
        return webPortalId;
}

    /// <summary>
    /// Gets the web portal user interface id.
    /// </summary>
    /// <returns></returns>
    public static Guid GetWebPortalUserInterfaceId()
    {
        Guid webPortalId = Guid.Empty;

        // Same rules as GetWebPortalId: missing gives Guid.Empty, malformed throws.
        if (ConfigurationManager.AppSettings[ConstantContainer.WebPortalUserInterfaceId] != null)
        {
            webPortalId = new Guid(ConfigurationManager.AppSettings[ConstantContainer.WebPortalUserInterfaceId]);
        }
        return webPortalId;
    }

    /// <summary>
    /// Determines whether this instance is window authentication.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if this instance is window authentication; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsWindowsAuthentication()
    {
        // Reads the mode from the authentication section of the web.config.
        AuthenticationSection section = (AuthenticationSection)WebConfigurationManager.GetSection("system.web/authentication");
          
        if (section.Mode == AuthenticationMode.Windows)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gets the supported languages.
    /// </summary>
    /// <returns>List of Languages</returns>
    public static List<Language> GetSupportedLanguages()
    {
        List<Language> lstLanguage = new List<Language>();

        // The result follows the order GetCultures returns, not the order of SupportedLanguages.
        foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures))
        {
            if (IsLanguageExists(culture.Name))
            {
                Language lang = new Language();

                if (culture.Parent != null)
                {
                    lang.Abbreviation = culture.Name;
                    lang.NativeName = culture.Parent.NativeName;
                    // The text comes from the neutral parent culture, as
                    // "NativeName(DisplayName)". For fr-FR under an English UI this gives
                    // "français(French)".
                    lang.Name = string.Format("{0}({1})", culture.Parent.NativeName, culture.Parent.DisplayName);
                    lstLanguage.Add(lang);
                }
            }
        }
        return lstLanguage;
    }

    /// <summary>
    /// Determines whether [is language exists] [the specified string language].
    /// </summary>
    /// <param name="strLanguage">The string language.</param>
    /// <returns>
    ///   <c>true</c> if [is language exists] [the specified string language]; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsLanguageExists(string strLanguage)
    {
        bool isExists = false;
        if (SupportedLanguages != null && SupportedLanguages.Length > 0)
        {
            for (int langIndex = 0; langIndex < SupportedLanguages.Length; langIndex++)
            {
                // Case-insensitive match. A null name throws NullReferenceException.
                if (strLanguage.ToLower() == SupportedLanguages[langIndex].ToLower())
                {
                    isExists = true;
                }
            }
        }
        return isExists;
    }

    /// <summary>
    /// Write the cookie
    /// </summary>
    /// <param name="cookieName">Name of the cookie.</param>
    /// <param name="cookieValue">The cookie value.</param>
    /// <param name="days">The days.</param>
    public static void WriteCookie(string cookieName, string cookieValue, int days)
    {
        // Does nothing outside a request. Expires is local time: days 365 sets one year ahead, 0
        // sets now, and a negative count sets a past date.
        if (HttpContext.Current != null)
        {
            if (HttpContext.Current.Response.Cookies[cookieName] != null)
            {
                HttpContext.Current.Response.Cookies[cookieName].Expires = DateTime.Now.AddDays(-1);
            }

            DateTime expires = DateTime.Now.AddDays(days);

            HttpCookie newCookie = new HttpCookie(cookieName, cookieValue);
            newCookie.Expires = expires;
            HttpContext.Current.Response.Cookies.Add(newCookie);
        }
    }

    /// <summary>
    /// Read the cookie
    /// </summary>
    /// <param name="cookieName">Name of the cookie.</param>
    /// <returns>Value of the cookie</returns>
    public static string ReadCookie(string cookieName)
    {
        // Returns an empty string, never null, when there is no request, no cookie, or any
        // exception. Callers test the result with IsNullOrEmpty.
        try
        {
            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.Request.Cookies[cookieName] != null)
                {
                    HttpCookie requestCookie = HttpContext.Current.Request.Cookies[cookieName];

                    if (requestCookie != null && requestCookie.Value != null)
                    {
                        return requestCookie.Value;
                    }
                }
            }
        }
        catch (Exception){}
        return string.Empty;
    }

    /// <summary>
    /// Gets the preferred browser language.
    /// </summary>
    /// <returns></returns>
    public static string GetPreferredBrowserLanguage()
    {
        string strLanguage = null;

        // Comes from the Accept-Language header in the browser's order of preference. It is null
        // when the header is missing.
        string[] userLanuageCode = HttpContext.Current.Request.UserLanguages;

        if (userLanuageCode != null)
        {
            bool isDefaultSet = false;
            string strLanguageCode = string.Empty;

            //Get the default language code
            for (int ulIndex = 0; ulIndex < userLanuageCode.Length; ulIndex++)
            {
                // Removes the quality suffix, so "fr-CA;q=0.8" becomes "fr-ca".
                strLanguageCode = userLanuageCode[ulIndex].ToLower().IndexOf(';') > -1 ? userLanuageCode[ulIndex].ToLower().Substring(0, userLanuageCode[ulIndex].IndexOf(';')) : userLanuageCode[ulIndex].ToLower();

                for (int scIndex = 0; scIndex < CommonShared.SupportedLanguages.Length; scIndex++)
                {
                    // Prefix match. "fr" matches "fr-FR", but "fr-ca" matches nothing. The first
                    // browser entry that matches wins, and the result is lower-case, for example
                    // "fr-fr".
                    if (CommonShared.SupportedLanguages[scIndex].ToLower().StartsWith(strLanguageCode.ToLower()))
                    {
                        strLanguage = CommonShared.SupportedLanguages[scIndex].ToLower();
                        isDefaultSet = true;
                        break;
                    }
                }

                if (isDefaultSet)
                {
                    break;
                }
            }
        }

        //If its Empty then set default to en-US
        if (string.IsNullOrEmpty(strLanguage))
        {
            // Used when the header is missing or no entry matches a supported language.
            strLanguage = "en-US";
        }


        return strLanguage;
    }
    
    /// <summary>
    /// Signs the out.
    /// </summary>
    public static void SignOut()
    {
        // These headers keep the signed-out page out of browser history and caches.
        HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Server);
        HttpContext.Current.Response.Cache.SetAllowResponseInBrowserHistory(false);
        HttpContext.Current.Response.ExpiresAbsolute = DateTime.Now.AddDays(-1);
        HttpContext.Current.Response.Expires = -1500;
        HttpContext.Current.Response.CacheControl = "no-cache";
        
        // Abandon takes effect only at the end of the request. Clear empties the values now, so
        // LoggedInUserId reads empty for the rest of this request.
        HttpContext.Current.Session.Abandon();
        FormsAuthentication.SignOut();
        HttpContext.Current.Session.Clear();

        //If in Case of Windows Authentication still Redirect to Default.aspx
        HttpContext.Current.Response.Redirect("~/Default.aspx");
    }

    /// <summary>
    /// Gets the adjusted value.
    /// </summary>
    /// <param name="strValue">The STR value.</param>
    /// <param name="intSplitLength">Length of the int split.</param>
    /// <returns></returns>
    public static string GetAdjustedValue(string strValue, int intSplitLength)
    {
        string adjustedText = string.Empty;

        if (!string.IsNullOrEmpty(strValue))
        {
            // Example: "abcdefgh" with 5 gives "abcde...". A value exactly at the limit is
            // unchanged, and null or empty input gives "".
            adjustedText = (strValue.Length > intSplitLength) ? strValue.Substring(0, intSplitLength) + ConstantContainer.ADJUSTEDVALUE : strValue;
        }
        return adjustedText;
    }

    /// <summary>
    /// Gets the current page.
    /// </summary>
    /// <returns></returns>
    public static string GetCurrentPage()
    {
        if (HttpContext.Current.Request.Url.Segments != null)
        {
            string[] urlSegment = HttpContext.Current.Request.Url.Segments;
            // "/Portal/Admin/Users.aspx" gives "users.aspx". Any page whose parent folder does not
            // start with "admin" gives "".
            if (urlSegment.Length > 1 && urlSegment[urlSegment.Length - 2].ToLower().StartsWith("admin"))
            {
                return urlSegment[urlSegment.Length - 1].ToLower();
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Saves the custom logo.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="saveTo">The save to.</param>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="imageFormat">The image format.</param>
    public static void SaveCustomLogo(System.Drawing.Image image, string saveTo, string fileName, string imageFormat)
    {
        try
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The bytes are saved in the image's own format, whatever imageFormat says. This
                // path ignores fileName, but callers pass CLIENTLOGO, so both paths target the
                // same file.
                image.Save(ms, image.RawFormat);
                byte[] byteArray = ms.ToArray();
                using (FileStream fs = new FileStream(saveTo + ConstantContainer.CLIENTLOGO + "." + imageFormat, FileMode.Create))
                {
                    fs.Write(byteArray, 0, byteArray.Length);
                }
            }
        }
        catch (Exception)
        {
            // Re-encodes through a Bitmap. If this also fails, the exception reaches the caller.
            Bitmap b = new Bitmap(image);
            b.Save(Path.Combine(saveTo, fileName + "." + imageFormat), image.RawFormat);
            b.Dispose();
        }
    }

    /// <summary>
    /// Bytes array to image.
    /// </summary>
    /// <param name="byteArrayIn">The byte array in.</param>
    /// <returns></returns>
    public static Image byteArrayToImage(byte[] byteArrayIn)
    {
        // The stream must stay open while the returned Image is in use, because GDI+ reads from it
        // later.
        MemoryStream ms = new MemoryStream(byteArrayIn);
        Image returnImage = Image.FromStream(ms);
        return returnImage;
    }

    /// <summary>
    /// Gets the image format.
    /// </summary>
    /// <param name="extension">The extension.</param>
    /// <returns></returns>
    public static ImageFormat GetImageFormat(string extension)
    {
        ImageFormat imageFormat = ImageFormat.Gif;

        // Substring tests are case-sensitive. "jp" covers "jpg" and "jpeg", "PNG" falls through to
        // Gif, and null throws.
        if (extension.Contains("jp"))
        {
            imageFormat = ImageFormat.Jpeg;
        }
        else if (extension.Contains("gif"))
        {
            imageFormat = ImageFormat.Gif;
        }
        else if (extension.Contains("png"))
        {
            imageFormat = ImageFormat.Png;
        }
        else if (extension.Contains("bmp"))
        {
            imageFormat = ImageFormat.Bmp;
        }

        return imageFormat;
    }

    /// <summary>
    /// Compares the image.
    /// </summary>
    /// <param name="originalImage">The original image.</param>
    /// <param name="compareToImage">The compare to image.</param>
    /// <returns></returns>
    public static bool CompareImage(Bitmap originalImage, Bitmap compareToImage)
    {
        bool compareResult = true;

        // Images of different sizes are unequal with no pixel scan. Otherwise up to width×height
        // GetPixel calls run per image, for example 20,000 for 200×100. The scan stops at the
        // first difference.
        if (originalImage.Width != compareToImage.Width || originalImage.Height != compareToImage.Height)
        {
            return false;
        }

        for (int width = 0; width < originalImage.Width; width++)
        {
            for (int height = 0; height < originalImage.Height; height++)
            {
                if (originalImage.GetPixel(width, height) != compareToImage.GetPixel(width, height))
                {
                    compareResult = false;
                }
                if (!compareResult)
                {
                    break;
                }
            }
            if (!compareResult)
            {
                break;
            }
        }
        return compareResult;
    }

    public static void CheckSession()
    {
        // SignOut redirects and ends the request.
        if (!IsSessionAlive())
        {
            SignOut();
        }
    }

    public static bool IsSessionAlive()
    {
        // Requires session state. A missing key reads as an empty string.
        if (string.IsNullOrEmpty(SessionManagement.LoggedInUserId))
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Gets the value from control resource.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    public static string GetValueFromControlResource(string key)
    {
        // Returns null when the key is missing or the value is not a string.
        return HttpContext.GetGlobalResourceObject("ControlResource", key) as string;
    } 
    /// <summary>
    /// Gets the message for the result of a password change.
    /// </summary>
    /// <param name="passwordModificationStatus">The result of the password change.</param>
    /// <param name="message">The message to show.</param>
    /// <returns>Success when the password is changed; otherwise Error.</returns>
    public static MessageStatus GetPasswordModificationMessage(VGPasswordModificationState passwordModificationStatus, out string message)
    {
        if (passwordModificationStatus.Status == VGPasswordModificationStatus.Succeed)
        {
            message = string.Format(Resources.ControlResource.PasswordChangedSuccessfullyMessage,
                            "javascript:location.reload(true);");
            return MessageStatus.Success;
        }
        else if ((passwordModificationStatus.Status & VGPasswordModificationStatus.OldPasswordIncorrect)
            == VGPasswordModificationStatus.OldPasswordIncorrect)
        {
            message = Resources.ControlResource.VerifyOldPassword;
        }
        else if ((passwordModificationStatus.Status & VGPasswordModificationStatus.PolicyNotSatisfied)
            == VGPasswordModificationStatus.PolicyNotSatisfied)
        {
            message = Resources.ControlResource.ChangePasswordPolicyValidation;
        }
        else
        {
            message = "Some error has occured. Please try again.";
        }
        return MessageStatus.Error;
    }
    #endregion

    #region Public Static Variables

    /// <summary>
    /// Static fields hold one value per application domain, shared by every request and user.
    /// </summary>
    public static bool IsSignOutNeeded = true;

    public static bool IsPasswordValidation = false;

    /// <summary>
    /// Order matters: GetPreferredBrowserLanguage takes the first entry that starts with the
    /// browser code.
    /// </summary>
    public static string[] SupportedLanguages = new string[] { "en-US", "fr-FR", "es-ES", "ja-JP" };

    private static int intDefaultNumberOfDays = 365;

    /// <summary>
    /// The last unhandled error is kept in the session, so each user sees only his own error.
    /// </summary>
    public static string ErrorMessage
    {
        get { return Convert.ToString(HttpContext.Current.Session["ErrorMessage"]); }
        set { HttpContext.Current.Session["ErrorMessage"] = value; }
    }

    public static string ErrorTargetSiteName
    {
        get { return Convert.ToString(HttpContext.Current.Session["ErrorTargetSiteName"]); }
        set { HttpContext.Current.Session["ErrorTargetSiteName"] = value; }
    }

    public static string ErrorStackTrace
    {
        get { return Convert.ToString(HttpContext.Current.Session["ErrorStackTrace"]); }
        set { HttpContext.Current.Session["ErrorStackTrace"] = value; }
    }

    #endregion
}
