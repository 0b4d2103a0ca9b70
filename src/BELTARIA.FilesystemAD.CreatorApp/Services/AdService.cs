/*
 * Implements IAdService with an empty body, so it adds no members of its own.
 */
using BELTARIA.FilesystemAd.CreatorApp.Services.Interfaces;

namespace BELTARIA.FilesystemAd.CreatorApp.Services;
public class AdService : IAdService
{
}
