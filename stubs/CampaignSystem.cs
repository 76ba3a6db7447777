// A stand-in for the game's TaleWorlds.CampaignSystem (only what the module uses).
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace TaleWorlds.CampaignSystem
{
    public interface IFaction
    {
        uint Color { get; }
        uint Color2 { get; }
    }

    public class Kingdom : IFaction
    {
        public uint Color { get; set; }
        public uint Color2 { get; set; }
        public uint PrimaryBannerColor { get; set; }
    }

    public class Clan : IFaction
    {
        /// <summary>
        /// In the game this static is read-only and comes from the running campaign; in this stub
        /// it is a settable property the host assigns.
        /// </summary>
        public static Clan PlayerClan { get; set; }
        public uint Color { get; set; }
        public uint Color2 { get; set; }
        public Banner Banner { get; set; }
        public Kingdom Kingdom { get; set; }
        public Hero Leader { get; set; }

        public void UpdateBannerColorsAccordingToKingdom()
        {
            if (Kingdom == null) return;
            Color = Kingdom.Color;
            Color2 = Kingdom.Color2;
            Banner?.ChangePrimaryColor(Kingdom.PrimaryBannerColor);
        }
    }

    public class Hero
    {
        public Clan Clan { get; set; }
        public float Age { get; set; }
        public IFaction MapFaction => (IFaction)Clan?.Kingdom ?? Clan;
        public bool IsHumanPlayerCharacter => CharacterObject.PlayerCharacter?.HeroObject == this;
    }

    public class CharacterObject
    {
        /// <summary>
        /// As with Clan.PlayerClan, the game reads this from the current game, while here the host
        /// sets it.
        /// </summary>
        public static CharacterObject PlayerCharacter { get; set; }
        public Hero HeroObject { get; set; }
    }

    public class PartyBase
    {
        public Hero LeaderHero { get; set; }
    }

    public struct TroopRosterElement
    {
        public CharacterObject Character { get; set; }
    }

    public class TroopRoster
    {
        private readonly CharacterObject[] _characters;

        public TroopRoster(bool isPrisonRoster, params CharacterObject[] characters)
        {
            IsPrisonRoster = isPrisonRoster;
            _characters = characters;
        }

        public bool IsPrisonRoster { get; }

        public TroopRosterElement GetElementCopyAtIndex(int index)
        {
            return new TroopRosterElement { Character = _characters[index] };
        }
    }

    public class SimpleAgentOrigin : IAgentOriginBase
    {
        public PartyBase Party { get; set; }
    }

    public class PartyAgentOrigin : IAgentOriginBase
    {
        public PartyBase Party { get; set; }
    }

    public class PartyGroupAgentOrigin : IAgentOriginBase
    {
        public PartyBase Party { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.PartyScreenLogic
{
    public enum PartyRosterSide
    {
        Left,
        Right
    }

    public class PartyScreenLogic
    {
        public PartyBase LeftOwnerParty { get; set; }
        public PartyBase RightOwnerParty { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection
{
    using TaleWorlds.CampaignSystem.PartyScreenLogic;

    public static class CampaignUIHelper
    {
        public static CharacterCode GetCharacterCode(CharacterObject character)
        {
            return CodeOf(character);
        }

        // The game's screens draw a character in the colours of its hero's map faction; the other
        // screens call this, not the patched method, so only their own patch applies.
        internal static CharacterCode CodeOf(CharacterObject character)
        {
            var faction = character.HeroObject?.MapFaction;
            var code = new CharacterCode { Color1 = faction?.Color ?? 0, Color2 = faction?.Color2 ?? 0 };
            return CharacterCode.CreateFrom(code.CreateNewCodeString());
        }
    }

    public class HeroViewModel
    {
        public uint ArmorColor1 { get; set; }
        public uint ArmorColor2 { get; set; }

        public void FillFrom(Hero hero)
        {
            Paint(hero);
        }

        // The other screens call this, not the patched FillFrom, so only their own patch applies.
        internal void Paint(Hero hero)
        {
            ArmorColor1 = hero?.MapFaction.Color ?? 0;
            ArmorColor2 = hero?.MapFaction.Color2 ?? 0;
        }
    }

    public class PartyCharacterVM
    {
        public CharacterObject Character { get; set; }
        public PartyRosterSide Side { get; set; }
        public bool IsPrisoner { get; set; }
        public TroopRoster Troops { get; set; }

        public CharacterCode GetCharacterCode(CharacterObject character, PartyRosterSide side)
        {
            return CampaignUIHelper.CodeOf(character);
        }
    }

    public class PartyVM
    {
        public PartyScreenLogic PartyScreenLogic { get; set; }
        public PartyCharacterVM CurrentCharacter { get; set; }
        public HeroViewModel SelectedCharacter { get; } = new HeroViewModel();

        public void RefreshCurrentCharacterInformation()
        {
            SelectedCharacter.Paint(CurrentCharacter.Character.HeroObject);
        }
    }

    public class SPInventoryVM
    {
        public TroopRoster TroopRoster { get; set; }
        public HeroViewModel MainCharacter { get; } = new HeroViewModel();

        public void UpdateCurrentCharacterIfPossible(int characterIndex)
        {
            MainCharacter.Paint(TroopRoster.GetElementCopyAtIndex(characterIndex).Character.HeroObject);
        }
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement
{
    public static class ClanPartyItemVM
    {
        public static CharacterCode GetCharacterCode(CharacterObject character)
        {
            return CampaignUIHelper.CodeOf(character);
        }
    }
}
