/// <summary>
/// Contract for pages that adjust controls by user access and set their help link.
/// </summary>
public interface iPage
{
    /// <summary>
    /// Set pages Dependant controls values according to accessibility settings
    /// </summary>
    void SetUserAccess();

    /// <summary>
    /// Set help url in Help UserControl
    /// </summary>
    void SetHelpURL();
}
