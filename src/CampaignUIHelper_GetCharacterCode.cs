/*
 * Harmony postfix on CampaignUIHelper.GetCharacterCode that swaps the two colors of the returned
 * character code for the hero's clan colors whenever ShouldUseClanColor allows it.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ViewModelCollection;
using TaleWorlds.Core;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(CampaignUIHelper), "GetCharacterCode")]
    internal class CampaignUIHelper_GetCharacterCode
    {
        private static void Postfix(CharacterObject character, ref CharacterCode __result)
        {
            if (PersistColorSubModule.ShouldUseClanColor(character.HeroObject))
            {
                __result.Color1 = character.HeroObject.Clan.Color;
                __result.Color2 = character.HeroObject.Clan.Color2;
                // Rebuilds the code from its regenerated string so the new colors are carried in
                // the code string too, not only in the fields.
                __result = CharacterCode.CreateFrom(__result.CreateNewCodeString());
            }
        }
    }
}
