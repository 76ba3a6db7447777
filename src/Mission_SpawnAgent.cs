/*
 * Prefix on Mission.SpawnAgent that, before an agent is built, sets its clothing colors to the
 * clan colors of the leader of the party behind the agent's origin. Three origin types are checked
 * in turn, and agents with any other origin pass through unchanged.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.MountAndBlade;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(Mission), "SpawnAgent")]
    internal class Mission_SpawnAgent
    {
        private static bool Prefix(ref AgentBuildData agentBuildData)
        {
            var agentOrigin = agentBuildData.AgentData.AgentOrigin;
            // Each branch runs the same test on its own origin type. A party must exist, and its
            // leader hero must pass ShouldUseClanColor, which also returns false for a null
            // leader.
            if (agentOrigin is SimpleAgentOrigin origin)
            {
                if (origin.Party != null && PersistColorSubModule.ShouldUseClanColor(origin.Party.LeaderHero))
                {
                    agentBuildData.ClothingColor1(origin.Party.LeaderHero.Clan.Color);
                    agentBuildData.ClothingColor2(origin.Party.LeaderHero.Clan.Color2);
                }
            }
            else if (agentOrigin is PartyAgentOrigin partyOrigin)
            {
                if (partyOrigin.Party != null && PersistColorSubModule.ShouldUseClanColor(partyOrigin.Party.LeaderHero))
                {
                    agentBuildData.ClothingColor1(partyOrigin.Party.LeaderHero.Clan.Color);
                    agentBuildData.ClothingColor2(partyOrigin.Party.LeaderHero.Clan.Color2);
                }
            }
            else if (agentOrigin is PartyGroupAgentOrigin partyGroupOrigin)
            {
                if (partyGroupOrigin.Party != null && PersistColorSubModule.ShouldUseClanColor(partyGroupOrigin.Party.LeaderHero))
                {
                    agentBuildData.ClothingColor1(partyGroupOrigin.Party.LeaderHero.Clan.Color);
                    agentBuildData.ClothingColor2(partyGroupOrigin.Party.LeaderHero.Clan.Color2);
                }
            }

            // Returning true always lets the original SpawnAgent run with the adjusted build data.
            return true;
        }
    }
}
