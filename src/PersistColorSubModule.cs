/*
 * Mod entry point that loads config.json from the folder of the mod's assembly and then applies
 * every Harmony patch in the assembly. It also holds the shared config and the helpers the patches
 * call: ShouldUseClanColor picks which heroes get clan colors, and ChangeBannerColors recolors a
 * banner's background.
 */
using System.IO;
using System.Reflection;
using HarmonyLib;
using Newtonsoft.Json;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace BannerColorPersistence
{
    public class PersistColorSubModule : MBSubModuleBase
    {
        private static readonly string ConfigurationFilePath =
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "config.json");

        /// <summary>
        /// Starts with all flags false and keeps that if the file is missing, can't be read or
        /// parses to null.
        /// </summary>
        public static Config Config { get; private set; } = new Config();

        public static void ChangeBannerColors(Banner banner, uint color)
        {
            if (banner == null) return;
            // Icons are recolored before the background changes, because the match is made against
            // the current background color ids.
            if (Config.ShouldAllowIconColorChangesMatchingBackground)
            {
                ChangeIconColorsIfMatchWithBackground(banner, color);
            }
            banner.ChangePrimaryColor(color);
        }
        
        public static void ChangeIconColorsIfMatchWithBackground(Banner banner, uint color)
        {
            // A color missing from the banner manager's palette yields a negative id and leaves
            // the icons unchanged.
            var colorId = BannerManager.GetColorId(color);
            if (colorId < 0) return;
            // Layer 0 counts as the background. An icon layer whose two ids both equal the
            // background's gets both set to the new id: background (3,3), icon (3,3) and new id 7
            // give an icon of (7,7), while an icon of (3,5) stays.
            var baseColorId = banner.BannerDataList[0].ColorId;
            var baseColor2Id = banner.BannerDataList[0].ColorId2;
            for (var i = 1; i < banner.BannerDataList.Count; i++)
            {
                if (banner.BannerDataList[i].ColorId != baseColorId ||
                    banner.BannerDataList[i].ColorId2 != baseColor2Id) continue;
                banner.BannerDataList[i].ColorId = colorId;
                banner.BannerDataList[i].ColorId2 = colorId;
            }
        }

        public static bool ShouldUseClanColor(Hero hero)
        {
            // True when the hero has a clan, that clan is the player's (or any clan if NPC changes
            // are prevented), and both clan colors are nonzero. A null hero gives false.
            return hero?.Clan != null &&
                   (hero.Clan == Clan.PlayerClan || Config.ShouldPreventNPCBannerColorChanges) &&
                   hero.Clan.Color != 0 && hero.Clan.Color2 != 0;
        }

        protected override void OnSubModuleLoad()
        {
            base.OnSubModuleLoad();
            LoadConfig();
            // Config is loaded first so the patches read the file's settings from their first
            // call.
            new Harmony("Custom Banner Color Correction").PatchAll();
        }

        private static void LoadConfig()
        {
            if (!File.Exists(ConfigurationFilePath)) return;
            try
            {
                // A null result falls back to defaults. Any read or parse error is swallowed, and
                // the defaults stay in place.
                Config = JsonConvert.DeserializeObject<Config>(File.ReadAllText(ConfigurationFilePath)) ?? new Config();
            }
            catch
            {
                // ignored
            }
        }
    }
}
