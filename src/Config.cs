/*
 * Settings read from config.json by PersistColorSubModule; each flag binds to the JSON key in its
 * attribute and stays false when that key is absent.
 */
using Newtonsoft.Json;

namespace BannerColorPersistence
{
    public class Config
    {
        [JsonProperty("ignoreKingdomColorChanges")]
        public bool ShouldIgnoreAllKingdomColorChanges { get; set; }
        
        [JsonProperty("preventNPCBannerColorChanges")]
        public bool ShouldPreventNPCBannerColorChanges { get; set; }
        
        [JsonProperty("allowColorChangeOnIconsMatchingBackgroundColor")]
        public bool ShouldAllowIconColorChangesMatchingBackground { get; set; }
    }
}
