/// <summary>
/// Summary description for SavedUserValues
/// </summary>
public class SavedUserValues
{
    public SavedUserValues()
    {
        
    }

    /// <summary>
    /// A plain holder: every property starts null and nothing is validated.
    /// </summary>
    public string UserLogon { get; set; }

    public string AuthenticationMode { get; set; }

    public string ServerId { get; set; }
    
}
