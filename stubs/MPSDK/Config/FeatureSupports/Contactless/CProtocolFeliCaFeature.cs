// Stand-in for the SDK's FeliCa features of an instrument
// (MPSDK.Config.FeatureSupports.Contactless.CProtocolFeliCaFeature).
namespace MPSDK.Config.FeatureSupports.Contactless
{
    public class CProtocolFeliCaFeature
    {
        public bool FeliCaDutyCycleAndBitCodingProgrammable { get; set; }
    }
}
