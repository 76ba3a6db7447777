// A stand-in for the game's TaleWorlds.MountAndBlade (only what the module uses).
namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected virtual void OnSubModuleLoad()
        {
        }
    }

    public interface IAgentOriginBase
    {
    }

    public class AgentData
    {
        public IAgentOriginBase AgentOrigin { get; set; }
    }

    public class AgentBuildData
    {
        public AgentBuildData(IAgentOriginBase agentOrigin)
        {
            AgentData = new AgentData { AgentOrigin = agentOrigin };
        }

        public AgentData AgentData { get; }
        public uint AgentClothingColor1 { get; private set; }
        public uint AgentClothingColor2 { get; private set; }

        public AgentBuildData ClothingColor1(uint color)
        {
            AgentClothingColor1 = color;
            return this;
        }

        public AgentBuildData ClothingColor2(uint color)
        {
            AgentClothingColor2 = color;
            return this;
        }
    }

    public class Agent
    {
        public uint ClothingColor1 { get; internal set; }
        public uint ClothingColor2 { get; internal set; }
    }

    public class Mission
    {
        /// <summary>
        /// The game's SpawnAgent builds and places the agent in the mission; this stub only copies
        /// the two clothing colours into a new Agent.
        /// </summary>
        public Agent SpawnAgent(AgentBuildData agentBuildData)
        {
            return new Agent { ClothingColor1 = agentBuildData.AgentClothingColor1, ClothingColor2 = agentBuildData.AgentClothingColor2 };
        }
    }
}
