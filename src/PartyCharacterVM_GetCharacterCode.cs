/*
 * Postfix on PartyCharacterVM.GetCharacterCode that paints troops on the right side of the party
 * screen in the player clan's colors.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.PartyScreenLogic;
using TaleWorlds.CampaignSystem.ViewModelCollection;
using TaleWorlds.Core;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(PartyCharacterVM), "GetCharacterCode")]
    internal class PartyCharacterVM_GetCharacterCode
    {
        private static void Postfix(PartyCharacterVM __instance, CharacterObject character, PartyRosterSide side, ref CharacterCode __result)
        {
            // Only right-side rosters that aren't prisoner rosters are recolored. Unlike the other
            // patches, this one skips ShouldUseClanColor and uses the player clan directly.
            if (side == PartyRosterSide.Right && __instance.Troops != null && !__instance.Troops.IsPrisonRoster)
            {
                __result.Color1 = Clan.PlayerClan.Color;
                __result.Color2 = Clan.PlayerClan.Color2;
                // Rebuilding from the new code string makes the returned code carry the changed
                // colors.
                __result = CharacterCode.CreateFrom(__result.CreateNewCodeString());
            }
        }
    }
}
