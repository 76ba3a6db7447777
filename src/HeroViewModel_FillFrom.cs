/*
 * Postfix on HeroViewModel.FillFrom that overrides the filled model's armor colors with the hero's
 * clan colors.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ViewModelCollection;
using TaleWorlds.Core;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(HeroViewModel), "FillFrom")]
    internal class HeroViewModel_FillFrom
    {
        private static void Postfix(HeroViewModel __instance, Hero hero)
        {
            // Heroes at child maturity or younger keep the colors the original method set.
            if (FaceGen.GetMaturityTypeWithAge(hero.Age) <= BodyMeshMaturityType.Child) return;
            
            if (PersistColorSubModule.ShouldUseClanColor(hero))
            {
                __instance.ArmorColor1 = hero.Clan.Color;
                __instance.ArmorColor2 = hero.Clan.Color2;
            }
        }
    }
}
