/*
 * Prefix on PartyVisual.AddCharacterToPartyIcon that replaces the team colors, passed by
 * reference, with the hero's clan colors, so the map party icon is drawn with them.
 */
using HarmonyLib;
using SandBox.View.Map;
using TaleWorlds.CampaignSystem;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(PartyVisual), "AddCharacterToPartyIcon")]
    internal class PartyVisual_AddCharacterToPartyIcon
    {
        private static void Prefix(CharacterObject characterObject, ref uint teamColor1, ref uint teamColor2)
        {
            if (PersistColorSubModule.ShouldUseClanColor(characterObject.HeroObject))
            {
                teamColor1 = characterObject.HeroObject.Clan.Color;
                teamColor2 = characterObject.HeroObject.Clan.Color2;
            }
        }
    }
}
