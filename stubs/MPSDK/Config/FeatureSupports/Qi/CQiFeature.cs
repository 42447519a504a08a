// Stand-in for the SDK's Qi features of an instrument (MPSDK.Config.FeatureSupports.Qi.CQiFeature):
// the test power receivers it has, none until its creator gives some.
using System.Collections.Generic;
using MPSDK.Protocol.RQiMobileDevice;

namespace MPSDK.Config.FeatureSupports.Qi
{
    public class CQiFeature
    {
        public CQiFeature()
        {
            SupportedTprList = new List<EQiTPR>();
        }

        public List<EQiTPR> SupportedTprList { get; set; }
    }
}
