// A stand-in for the game's SandBox assemblies (only what the module uses).
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;

namespace SandBox.GauntletUI
{
    public class GauntletSceneNotificationLayer
    {
        public uint SceneColor1 { get; private set; }
        public uint SceneColor2 { get; private set; }

        public void OpenScene(Hero hero)
        {
            SceneColor1 = hero.MapFaction.Color;
            SceneColor2 = hero.MapFaction.Color2;
        }
    }
}

namespace SandBox.View.Map
{
    public class PartyVisual
    {
        public List<(CharacterObject Character, uint Color1, uint Color2)> Icons { get; } = new List<(CharacterObject, uint, uint)>();

        /// <summary>
        /// The game builds the icon's visuals from these arguments; this stub only records them.
        /// </summary>
        public void AddCharacterToPartyIcon(CharacterObject characterObject, uint teamColor1, uint teamColor2)
        {
            Icons.Add((characterObject, teamColor1, teamColor2));
        }
    }
}
