/*
 * Harmony postfix on ClanPartyItemVM.GetCharacterCode that gives the clan screen's party portraits
 * the leader hero's clan colors when ShouldUseClanColor allows it.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement;
using TaleWorlds.Core;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(ClanPartyItemVM), "GetCharacterCode")]
    internal class ClanPartyItemVM_GetCharacterCode
    {
        private static void Postfix(CharacterObject character, ref CharacterCode __result)
        {
            if (PersistColorSubModule.ShouldUseClanColor(character.HeroObject))
            {
                __result.Color1 = character.HeroObject.Clan.Color;
                __result.Color2 = character.HeroObject.Clan.Color2;
                // Recreating from CreateNewCodeString makes the returned code's string reflect the
                // two colors just set.
                __result = CharacterCode.CreateFrom(__result.CreateNewCodeString());
            }
        }
    }
}
