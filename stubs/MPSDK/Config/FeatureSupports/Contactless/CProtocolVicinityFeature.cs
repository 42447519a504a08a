// Stand-in for the SDK's ISO 15693 features of an instrument
// (MPSDK.Config.FeatureSupports.Contactless.CProtocolVicinityFeature).
namespace MPSDK.Config.FeatureSupports.Contactless
{
    public class CProtocolVicinityFeature
    {
        /// <summary>
        /// True when the instrument sends the ISO 15693 commands itself (inventory, read, lock...).
        /// </summary>
        public bool HighLevelCommands { get; set; }
    }
}
