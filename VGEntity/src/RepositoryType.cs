/*
 * Repository kinds for Language; the default value, zero, is File, not None.
 */
namespace VGEntity
{
    public enum RepositoryType
    {
        File,
        SqlServer,
        Oracle,
        None
    }
}
