/*
 * Prefix on Clan.UpdateBannerColorsAccordingToKingdom that takes over banner recoloring for the
 * player's clan, and for every clan when NPC changes are prevented. Returning false skips the
 * game's own recoloring.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(Clan), "UpdateBannerColorsAccordingToKingdom")]
    internal class Clan_UpdateBannerColorsAccordingToKingdom
    {
        private static bool Prefix(Clan __instance)
        {
            // The original runs only when NPC changes aren't prevented and the clan isn't led by
            // the human player.
            if (!PersistColorSubModule.Config.ShouldPreventNPCBannerColorChanges && !(CharacterObject.PlayerCharacter != null && __instance.Leader != null && __instance.Leader.IsHumanPlayerCharacter))
            {
                return true;
            }
            
            // With this flag the banner is left exactly as it is.
            if (PersistColorSubModule.Config.ShouldIgnoreAllKingdomColorChanges)
            {
                return false;
            }
            
            // A clan in a kingdom takes the kingdom's primary banner color; a clan without one
            // gets its own color back.
            if (__instance.Kingdom != null)
            {
                PersistColorSubModule.ChangeBannerColors(__instance.Banner, __instance.Kingdom.PrimaryBannerColor);
                return false;
            }
            
            PersistColorSubModule.ChangeBannerColors(__instance.Banner, __instance.Color);
            return false;
        }
    }
}
