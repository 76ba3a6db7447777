/*
 * Postfix on SPInventoryVM.UpdateCurrentCharacterIfPossible that sets the inventory screen's main
 * character armor to the clan colors of the character at the given roster index.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem.ViewModelCollection;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(SPInventoryVM), "UpdateCurrentCharacterIfPossible")]
    internal class SPInventoryVM_UpdateCurrentCharacterIfPossible
    {
        private static void Postfix(SPInventoryVM __instance, int characterIndex)
        {
            // Reads the same roster index as the original method. A null HeroObject makes
            // ShouldUseClanColor return false, so the colors stay unchanged.
            var character = __instance.TroopRoster.GetElementCopyAtIndex(characterIndex).Character;
            if (PersistColorSubModule.ShouldUseClanColor(character.HeroObject))
            {
                __instance.MainCharacter.ArmorColor1 = character.HeroObject.Clan.Color;
                __instance.MainCharacter.ArmorColor2 = character.HeroObject.Clan.Color2;
            }
        }
    }
}
