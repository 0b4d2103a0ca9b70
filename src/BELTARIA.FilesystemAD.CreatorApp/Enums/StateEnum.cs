/*
 * Severity states numbered 1 to 3, so the default 0 names none.
 */
namespace BELTARIA.FilesystemAd.CreatorApp.Enums
{
    public enum StateEnum 
    { 
        Info = 1,
        Warning = 2,
        Error = 3
    }
}
