/*
 * Postfix on PartyVM.RefreshCurrentCharacterInformation that sets the selected character's armor
 * to the clan colors of the party owning that roster side. The current character's side picks the
 * left or right owner party, and that party's leader hero decides through ShouldUseClanColor.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.PartyScreenLogic;
using TaleWorlds.CampaignSystem.ViewModelCollection;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(PartyVM), "RefreshCurrentCharacterInformation")]
    internal class PartyVM_RefreshCurrentCharacterInformation
    {
        private static void Postfix(PartyVM __instance)
        {
            // Prisoners keep the colors the original method set.
            if (!__instance.CurrentCharacter.IsPrisoner)
            {
                // Stays null for any side other than Left or Right, and a null owner party skips
                // recoloring.
                PartyBase ownerParty = null;

                if (__instance.CurrentCharacter.Side == PartyRosterSide.Right)
                {
                    ownerParty = __instance.PartyScreenLogic.RightOwnerParty;
                }
                else if (__instance.CurrentCharacter.Side == PartyRosterSide.Left)
                {
                    ownerParty = __instance.PartyScreenLogic.LeftOwnerParty;
                }

                if (ownerParty != null && PersistColorSubModule.ShouldUseClanColor(ownerParty.LeaderHero))
                {
                    __instance.SelectedCharacter.ArmorColor1 = ownerParty.LeaderHero.Clan.Color;
                    __instance.SelectedCharacter.ArmorColor2 = ownerParty.LeaderHero.Clan.Color2;
                }
            }
        }
    }
}
