/*
 * Tests that a loaded module changes which colours the game's screens, agents and banners end up
 * with. The static constructor loads the module once, as the game does: it fills the banner
 * palette, writes config.json, creates the class SubModule.xml names and calls OnSubModuleLoad,
 * then keeps the options it read. xUnit builds a new instance for each test, and that constructor
 * creates fresh clans and characters, sets the static player clan and character, and turns every
 * option off. Because the options live in the shared PersistColorSubModule.Config, the tests run
 * one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using HarmonyLib;
using SandBox.GauntletUI;
using SandBox.View.Map;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.PartyScreenLogic;
using TaleWorlds.CampaignSystem.ViewModelCollection;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using Xunit;

// The tests share the loaded module and its Config, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BannerColorPersistence.Tests
{
    public class ModuleTests
    {
        private const uint Red = 0xFFAA2222, Gold = 0xFFDDBB33, Blue = 0xFF2244AA, White = 0xFFEEEEEE, Green = 0xFF228833;
        /// <summary>
        /// Each code is two colours in X8 hex: kingdom blue then white, clan red then gold.
        /// </summary>
        private const string KingdomCode = "FF2244AAFFEEEEEE", ClanCode = "FFAA2222FFDDBB33";
        /// <summary>
        /// Config and SubModule.xml are looked for in the folder of the assembly that holds
        /// PersistColorSubModule.
        /// </summary>
        private static readonly string Folder = Path.GetDirectoryName(typeof(PersistColorSubModule).Assembly.Location);
        private static readonly string ConfigPath = Path.Combine(Folder, "config.json");
        /// <summary>
        /// The options as read from the file at load, kept before any test constructor resets them.
        /// </summary>
        private static readonly (bool, bool, bool) Loaded;
        private readonly Kingdom _kingdom = new Kingdom { Color = Blue, Color2 = White, PrimaryBannerColor = Blue };
        private readonly Clan _playerClan, _npcClan;
        private readonly CharacterObject _player, _lord;

        // The module is loaded once, as the game does: the class that SubModule.xml names, then OnSubModuleLoad.
        static ModuleTests()
        {
            // The palette is static and filled once, giving ids red 0, gold 1, blue 2, white 3,
            // green 4.
            BannerManager.ColorPalette.AddRange(new[] { Red, Gold, Blue, White, Green });
            // Written before OnSubModuleLoad, so the load reads these three options.
            File.WriteAllText(ConfigPath,
                "{ \"ignoreKingdomColorChanges\": false, \"preventNPCBannerColorChanges\": true, \"allowColorChangeOnIconsMatchingBackgroundColor\": true }");
            var name = XDocument.Load(Path.Combine(Folder, "SubModule.xml")).Descendants("SubModuleClassType").First().Attribute("value").Value;
            var subModule = Activator.CreateInstance(typeof(PersistColorSubModule).Assembly.GetType(name));
            typeof(MBSubModuleBase).GetMethod("OnSubModuleLoad", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(subModule, null);
            // Captured here because every test constructor later sets all options off.
            Loaded = Options();
        }

        public ModuleTests()
        {
            // Background red 0/0, then three icons: red 0/0, gold 1/1 and red-gold 0/1, so icon
            // recolouring can be told apart per entry.
            _playerClan = new Clan { Color = Red, Color2 = Gold, Kingdom = _kingdom, Banner = new Banner { BannerDataList = { new BannerData(0, 0), new BannerData(0, 0), new BannerData(1, 1), new BannerData(0, 1) } } };
            _npcClan = new Clan { Color = Green, Color2 = White, Kingdom = _kingdom };
            _player = new CharacterObject { HeroObject = new Hero { Clan = _playerClan, Age = 30 } };
            _lord = new CharacterObject { HeroObject = new Hero { Clan = _npcClan, Age = 40 } };
            _playerClan.Leader = _player.HeroObject;
            _npcClan.Leader = _lord.HeroObject;
            // The statics are shared, so each test sets them to its own objects.
            Clan.PlayerClan = _playerClan;
            CharacterObject.PlayerCharacter = _player;
            // Resets the options a previous test may have changed.
            SetOptions(false, false, false);
        }

        private static (bool, bool, bool) Options()
        {
            var config = PersistColorSubModule.Config;
            // Order is ignore, prevent NPC, icons, matching SetOptions.
            return (config.ShouldIgnoreAllKingdomColorChanges, config.ShouldPreventNPCBannerColorChanges, config.ShouldAllowIconColorChangesMatchingBackground);
        }

        private static void SetOptions(bool ignore, bool preventNpc, bool icons)
        {
            PersistColorSubModule.Config.ShouldIgnoreAllKingdomColorChanges = ignore;
            PersistColorSubModule.Config.ShouldPreventNPCBannerColorChanges = preventNpc;
            PersistColorSubModule.Config.ShouldAllowIconColorChangesMatchingBackground = icons;
        }

        private string BannerIds() => string.Join(" ", _playerClan.Banner.BannerDataList.Select(data => $"{data.ColorId}/{data.ColorId2}"));

        private static (uint, uint) Armor(HeroViewModel model) => (model.ArmorColor1, model.ArmorColor2);

        private static (uint, uint) Spawn(IAgentOriginBase origin)
        {
            // Asks for the kingdom's blue and white and returns what the agent ends up wearing.
            var agent = new Mission().SpawnAgent(new AgentBuildData(origin).ClothingColor1(Blue).ClothingColor2(White));
            return (agent.ClothingColor1, agent.ClothingColor2);
        }

        [Fact]
        public void Load_ReadsConfigAndAppliesEveryPatch()
        {
            // Matches the JSON written in the static constructor: false, true, true.
            Assert.Equal((false, true, true), Loaded);
            // Counts the module's [HarmonyPatch] types and expects one patched method for each.
            var patchClasses = typeof(PersistColorSubModule).Assembly.GetTypes().Count(type => type.IsDefined(typeof(HarmonyPatch)));
            Assert.Equal(patchClasses, Harmony.GetAllPatchedMethods().Count());
        }

        [Fact]
        public void Options_BadOrNullFileLeavesAllOff()
        {
            // LoadConfig is private and static, so it is called through reflection.
            var loadConfig = typeof(PersistColorSubModule).GetMethod("LoadConfig", BindingFlags.Static | BindingFlags.NonPublic);
            File.WriteAllText(ConfigPath, "not json");
            loadConfig.Invoke(null, null);
            Assert.Equal((false, false, false), Options());
            // Options are switched on first, so the null case shows they are reset rather than
            // left as they were.
            SetOptions(true, true, true);
            File.WriteAllText(ConfigPath, "null");
            loadConfig.Invoke(null, null);
            Assert.Equal((false, false, false), Options());
        }

        [Fact]
        public void Banner_PlayerClanKeepsItsColours()
        {
            // The player's clan keeps red and gold, while the background moves to blue, id 2; the
            // icons are untouched.
            _playerClan.UpdateBannerColorsAccordingToKingdom();
            Assert.Equal((Red, Gold), (_playerClan.Color, _playerClan.Color2));
            Assert.Equal("2/2 0/0 1/1 0/1", BannerIds());
            _playerClan.Kingdom = null;
            _playerClan.UpdateBannerColorsAccordingToKingdom();
            // Leaving the kingdom puts the background back to red, 0/0.
            Assert.Equal("0/0 0/0 1/1 0/1", BannerIds());
        }

        [Fact]
        public void Banner_OptionsAndNpcClans()
        {
            SetOptions(true, false, false);
            // With the ignore option the banner keeps its ids.
            _playerClan.UpdateBannerColorsAccordingToKingdom();
            Assert.Equal("0/0 0/0 1/1 0/1", BannerIds());
            SetOptions(false, false, true);
            // A colour not in the palette gives GetColorId -1, so ChangePrimaryColor leaves the
            // banner as it is and no icon changes.
            _kingdom.PrimaryBannerColor = 0xFF000000;
            _playerClan.UpdateBannerColorsAccordingToKingdom();
            Assert.Equal("0/0 0/0 1/1 0/1", BannerIds());
            _kingdom.PrimaryBannerColor = Blue;
            _playerClan.UpdateBannerColorsAccordingToKingdom();
            // With the icons option, the icon whose ids 0/0 matched the old red background also
            // turns blue, 2/2, while 1/1 and 0/1 stay.
            Assert.Equal("2/2 2/2 1/1 0/1", BannerIds());
            _npcClan.UpdateBannerColorsAccordingToKingdom();
            // An NPC clan takes the kingdom's colours by default.
            Assert.Equal((Blue, White), (_npcClan.Color, _npcClan.Color2));
            _npcClan.Color = Green;
            SetOptions(false, true, false);
            _npcClan.UpdateBannerColorsAccordingToKingdom();
            // With the prevent-NPC option the clan keeps green.
            Assert.Equal((Green, White), (_npcClan.Color, _npcClan.Color2));
        }

        [Fact]
        public void Troops_WearTheirLeadersClanColours()
        {
            // A party led by the player should dress its agents in red and gold; a null party
            // leaves the requested blue and white.
            foreach (var party in new[] { new PartyBase { LeaderHero = _player.HeroObject }, null })
            {
                var expected = party == null ? (Blue, White) : (Red, Gold);
                Assert.Equal(expected, Spawn(new SimpleAgentOrigin { Party = party }));
                Assert.Equal(expected, Spawn(new PartyAgentOrigin { Party = party }));
                Assert.Equal(expected, Spawn(new PartyGroupAgentOrigin { Party = party }));
            }
        }

        [Fact]
        public void CharacterCodes_CarryClanColours()
        {
            Assert.Equal(ClanCode, CampaignUIHelper.GetCharacterCode(_player).Code);
            Assert.Equal(ClanCode, ClanPartyItemVM.GetCharacterCode(_player).Code);
            Assert.Equal(KingdomCode, CampaignUIHelper.GetCharacterCode(_lord).Code);
            SetOptions(false, true, false);
            // With the prevent-NPC option the lord's code carries his own clan's green and white.
            Assert.Equal("FF228833FFEEEEEE", CampaignUIHelper.GetCharacterCode(_lord).Code);
            _npcClan.Color2 = 0;
            // An NPC clan with Color2 of 0 falls back to the kingdom's code.
            Assert.Equal(KingdomCode, CampaignUIHelper.GetCharacterCode(_lord).Code);
        }

        [Fact]
        public void CharacterCodes_PartyScreenRosters()
        {
            var troop = new PartyCharacterVM { Troops = new TroopRoster(false, _lord) };
            // A lord in the right-hand roster that is not a prison roster gets the player clan's
            // code; the left side and a prison roster keep the kingdom's.
            Assert.Equal(ClanCode, troop.GetCharacterCode(_lord, PartyRosterSide.Right).Code);
            Assert.Equal(KingdomCode, troop.GetCharacterCode(_lord, PartyRosterSide.Left).Code);
            troop.Troops = new TroopRoster(true, _lord);
            Assert.Equal(KingdomCode, troop.GetCharacterCode(_lord, PartyRosterSide.Right).Code);
        }

        [Fact]
        public void Previews_HeroAndInventory()
        {
            var preview = new HeroViewModel();
            preview.FillFrom(_player.HeroObject);
            Assert.Equal((Red, Gold), Armor(preview));
            preview.FillFrom(new Hero { Clan = _playerClan, Age = 8 });
            // A child of the player's clan keeps the kingdom's blue and white.
            Assert.Equal((Blue, White), Armor(preview));
            var inventory = new SPInventoryVM { TroopRoster = new TroopRoster(false, _lord, _player) };
            // Index 1 of the roster is the player.
            inventory.UpdateCurrentCharacterIfPossible(1);
            Assert.Equal((Red, Gold), Armor(inventory.MainCharacter));
        }

        [Fact]
        public void Previews_PartyScreenSides()
        {
            SetOptions(false, true, false);
            var screen = new PartyVM { PartyScreenLogic = new PartyScreenLogic { LeftOwnerParty = new PartyBase { LeaderHero = _lord.HeroObject }, RightOwnerParty = new PartyBase { LeaderHero = _player.HeroObject } } };
            (uint, uint) Preview(PartyRosterSide side, bool isPrisoner)
            {
                // The character has no hero, so the preview colours come from the side and
                // prisoner flag alone.
                screen.CurrentCharacter = new PartyCharacterVM { Character = new CharacterObject(), Side = side, IsPrisoner = isPrisoner };
                screen.RefreshCurrentCharacterInformation();
                return Armor(screen.SelectedCharacter);
            }
            // The left side is the lord's party, so with the prevent-NPC option it shows his
            // clan's green and white; the right side shows the player's clan, and a prisoner there
            // gets 0, 0.
            Assert.Equal((Green, White), Preview(PartyRosterSide.Left, false));
            Assert.Equal((Red, Gold), Preview(PartyRosterSide.Right, false));
            Assert.Equal((0u, 0u), Preview(PartyRosterSide.Right, true));
        }

        [Fact]
        public void MapIcon_TintedWithClanColours()
        {
            var visual = new PartyVisual();
            visual.AddCharacterToPartyIcon(_player, Blue, White);
            // The icon is asked for blue and white but should end up red and gold.
            Assert.Equal((Red, Gold), (visual.Icons[0].Color1, visual.Icons[0].Color2));
        }

        [Fact]
        public void SceneNotification_ShowsClanColours()
        {
            var scene = new GauntletSceneNotificationLayer();
            scene.OpenScene(_player.HeroObject);
            Assert.Equal((Red, Gold), (scene.SceneColor1, scene.SceneColor2));
        }

        [Fact]
        public void ItemImage_HasNoBannerCode()
        {
            // Expects the banner code handed in to end up empty.
            Assert.Equal("", new ImageIdentifier(new ItemObject(), "11.45.45").BannerCode);
        }
    }
}
