/*
 * Transpiler for GauntletSceneNotificationLayer.OpenScene that redirects each callvirt to a method
 * named get_MapFaction to the Hero.Clan getter, so the scene reads the clan instead of the map
 * faction.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;
using SandBox.GauntletUI;
using TaleWorlds.CampaignSystem;

namespace BannerColorPersistence
{
    [HarmonyPatch(typeof(GauntletSceneNotificationLayer), "OpenScene")]
    internal class GauntletSceneNotificationLayer_OpenScene_Transpiler
    {
        private static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            var getClanMethod = AccessTools.PropertyGetter(typeof(Hero), nameof(Hero.Clan));
            foreach (var instruction in instructions)
            {
                if (instruction.opcode == OpCodes.Callvirt)
                {
                    // The match is by method name alone, so every get_MapFaction callvirt in the
                    // method is redirected, whatever its declaring type.
                    if ((instruction.operand as MethodInfo)?.Name == "get_MapFaction")
                    {
                        instruction.operand = getClanMethod;
                    }
                }
            }
            
            // Returns the same sequence, with operands changed in place.
            return instructions;
        }
    }
}
