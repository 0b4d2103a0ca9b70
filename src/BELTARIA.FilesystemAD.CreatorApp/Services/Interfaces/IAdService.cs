/*
 * Declares an empty public interface, so implementers need no members.
 */
namespace BELTARIA.FilesystemAd.CreatorApp.Services.Interfaces;
public interface IAdService
{
}
