/*
 * Loads a module the way the game does and prints, in colour names, what each of the game's colour
 * paths produces for a small campaign. Main reads SubModule.xml from the executable's folder to
 * find the DLL and the class to create, then calls that class's protected OnSubModuleLoad through
 * reflection. It then builds a kingdom with the player's clan and an NPC clan, sets the static
 * player clan, player character and banner palette, and passes the same objects through agents,
 * character codes, previews, the map icon and a scene notification. It ends by running the clan
 * banner update inside and outside the kingdom.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using SandBox.GauntletUI;
using SandBox.View.Map;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.PartyScreenLogic;
using TaleWorlds.CampaignSystem.ViewModelCollection;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace Example
{
    internal static class Program
    {
        private const uint Red = 0xFFAA2222, Gold = 0xFFDDBB33, Blue = 0xFF2244AA, White = 0xFFEEEEEE, Green = 0xFF228833;
        /// <summary>
        /// Order matters: BannerManager.GetColorId returns a colour's index in
        /// BannerManager.ColorPalette, which Main fills from this array, so banner ids 0 to 4 mean
        /// red, gold, blue, white and green.
        /// </summary>
        private static readonly uint[] Palette = { Red, Gold, Blue, White, Green };
        /// <summary>
        /// Parallel to Palette by index, so Show can turn a colour back into its name.
        /// </summary>
        private static readonly string[] Names = { "red", "gold", "blue", "white", "green" };

        /// <summary>
        /// Each colour is looked up by its index in Palette; a colour outside it, such as 0, gives
        /// index -1, and Names[-1] throws IndexOutOfRangeException.
        /// </summary>
        private static void Show(string what, uint color1, uint color2) => Console.WriteLine($"{what}: {Names[Array.IndexOf(Palette, color1)]} {Names[Array.IndexOf(Palette, color2)]}");

        private static void Main()
        {
            // The game's part: the module's SubModule.xml names its DLL and the class to create.
            var module = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "SubModule.xml"));
            // Takes the value attribute of the first element with that name anywhere in the file;
            // First throws if there is none, and a missing attribute gives a
            // NullReferenceException.
            string Value(string name) => module.Descendants(name).First().Attribute("value").Value;
            var assembly = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, Value("DLLName")));
            // GetType returns null for a class name not in the DLL, and CreateInstance then throws
            // ArgumentNullException.
            var subModule = Activator.CreateInstance(assembly.GetType(Value("SubModuleClassType")));
            // The MethodInfo comes from the base class because the method is protected there;
            // reflection calls virtual methods virtually, so the loaded subclass's override runs.
            typeof(MBSubModuleBase).GetMethod("OnSubModuleLoad", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(subModule, null);
            Console.WriteLine($"Loaded {subModule.GetType().FullName}");
            // A code is two eight-digit hex values from CharacterCode.CreateNewCodeString, so red
            // then gold prints FFAA2222FFDDBB33.
            Console.WriteLine("Player clan red gold, NPC clan green white, kingdom blue white; codes are the two colours in hex");

            // A small campaign: the player's clan and an NPC clan in one kingdom.
            BannerManager.ColorPalette.AddRange(Palette);
            // PrimaryBannerColor blue is palette id 2, the id a kingdom update writes into the
            // banner's background.
            var kingdom = new Kingdom { Color = Blue, Color2 = White, PrimaryBannerColor = Blue };
            // Entry 0 is the background, red with ids 0/0; the icons are red 0/0 and gold 1/1.
            var banner = new Banner { BannerDataList = { new BannerData(0, 0), new BannerData(0, 0), new BannerData(1, 1) } };
            var playerClan = new Clan { Color = Red, Color2 = Gold, Banner = banner, Kingdom = kingdom };
            var npcClan = new Clan { Color = Green, Color2 = White, Kingdom = kingdom };
            var player = new CharacterObject { HeroObject = new Hero { Clan = playerClan, Age = 30 } };
            var lord = new CharacterObject { HeroObject = new Hero { Clan = npcClan, Age = 40 } };
            // Hero.IsHumanPlayerCharacter compares against CharacterObject.PlayerCharacter, so
            // both statics must be set before any colours are asked for.
            Clan.PlayerClan = playerClan;
            CharacterObject.PlayerCharacter = player;
            playerClan.Leader = player.HeroObject;
            npcClan.Leader = lord.HeroObject;
            var playerParty = new PartyBase { LeaderHero = player.HeroObject };

            // Two origins carry the player's party and one carries the lord's; each agent asks for
            // the kingdom's blue and white, and the stub's SpawnAgent copies whatever colours are
            // in the build data.
            foreach (var origin in new IAgentOriginBase[] { new SimpleAgentOrigin { Party = playerParty }, new PartyAgentOrigin { Party = new PartyBase { LeaderHero = lord.HeroObject } }, new PartyGroupAgentOrigin { Party = playerParty } })
            {
                var agent = new Mission().SpawnAgent(new AgentBuildData(origin).ClothingColor1(Blue).ClothingColor2(White));
                Show($"Agent of {origin.GetType().Name}", agent.ClothingColor1, agent.ClothingColor2);
            }

            // The stub's CodeOf colours a character by its hero's map faction, which is the
            // kingdom for a clan that has one, giving FF2244AAFFEEEEEE.
            Console.WriteLine($"Character codes: player {CampaignUIHelper.GetCharacterCode(player).Code}, NPC lord {ClanPartyItemVM.GetCharacterCode(lord).Code}");
            // The lord sits on the right side, in a roster that is not a prison roster.
            var right = new PartyCharacterVM { Character = lord, Side = PartyRosterSide.Right, Troops = new TroopRoster(false, lord) };
            Console.WriteLine($"Party screen code, NPC lord in the player's roster: {right.GetCharacterCode(lord, PartyRosterSide.Right).Code}");
            var preview = new HeroViewModel();
            preview.FillFrom(player.HeroObject);
            Show("Hero preview, player", preview.ArmorColor1, preview.ArmorColor2);
            // Age 8 is under FaceGen's threshold of 18, so this hero counts as a child of the
            // player's clan.
            preview.FillFrom(new Hero { Clan = playerClan, Age = 8 });
            Show("Hero preview, child", preview.ArmorColor1, preview.ArmorColor2);
            // RefreshCurrentCharacterInformation paints SelectedCharacter from CurrentCharacter's
            // hero, here the lord.
            var partyScreen = new PartyVM { PartyScreenLogic = new PartyScreenLogic { RightOwnerParty = playerParty }, CurrentCharacter = right };
            partyScreen.RefreshCurrentCharacterInformation();
            Show("Party screen preview, NPC lord in the player's party", partyScreen.SelectedCharacter.ArmorColor1, partyScreen.SelectedCharacter.ArmorColor2);
            var inventory = new SPInventoryVM { TroopRoster = new TroopRoster(false, player) };
            // Index 0 of the roster is the player.
            inventory.UpdateCurrentCharacterIfPossible(0);
            Show("Inventory, player", inventory.MainCharacter.ArmorColor1, inventory.MainCharacter.ArmorColor2);
            var visual = new PartyVisual();
            // The icon is handed the kingdom's blue and white; Icons[0] records whatever colours
            // reach the stub.
            visual.AddCharacterToPartyIcon(player, Blue, White);
            Show("Map icon, player", visual.Icons[0].Color1, visual.Icons[0].Color2);
            var scene = new GauntletSceneNotificationLayer();
            scene.OpenScene(player.HeroObject);
            Show("Scene notification, player", scene.SceneColor1, scene.SceneColor2);
            // The quotes make an empty banner code visible in the output.
            Console.WriteLine($"Item image banner code: \"{new ImageIdentifier(new ItemObject(), "11.45.45").BannerCode}\"");

            // Banner colour ids are places in the palette: red gold blue white green.
            string Ids() => string.Join(" ", banner.BannerDataList.Select(data => $"{data.ColorId}/{data.ColorId2}"));
            Console.WriteLine($"Player banner: {Ids()}");
            // The stub copies the kingdom's blue and white into the clan and sets the background
            // to id 2.
            playerClan.UpdateBannerColorsAccordingToKingdom();
            Console.WriteLine($"Player banner in the kingdom: {Ids()}");
            Show("Player clan in the kingdom", playerClan.Color, playerClan.Color2);
            playerClan.Kingdom = null;
            // With no kingdom the stub's update returns at once, so this line shows the banner as
            // it stands after leaving.
            playerClan.UpdateBannerColorsAccordingToKingdom();
            Console.WriteLine($"Player banner out of the kingdom: {Ids()}");
            // The NPC clan has no banner, so only its Color and Color2 can change here.
            npcClan.UpdateBannerColorsAccordingToKingdom();
            Show("NPC clan in the kingdom", npcClan.Color, npcClan.Color2);
        }
    }
}
