/*
 * Defines the two tier levels, T1 and T2, as an enumeration.
 */
namespace BELTARIA.FilesystemAd.CreatorApp.Enums
{
    public enum EnumTierLevel
    {
        T1,
        T2
    }
}
