/*
 * Prefix on the ImageIdentifier constructor taking an item and a banner code that blanks the
 * banner code before the constructor runs.
 */
using HarmonyLib;
using TaleWorlds.Core;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(ImageIdentifier), MethodType.Constructor, new[] { typeof(ItemObject), typeof(string) })]
    internal class ImageIdentifierCtor
    {
        private static void Prefix(ref string bannerCode)
        {
            bannerCode = "";
        }
    }
}
