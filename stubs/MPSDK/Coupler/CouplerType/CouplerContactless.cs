// Stand-in for a contactless instrument (MPSDK.Coupler.CouplerType.CouplerContactless): the
// instrument stand-in with the contactless features its creator gives it.
using System;
using MPSDK.Config.FeatureSupports.Contactless;
using MPSDK.Config.FeatureSupports.Qi;

namespace MPSDK.Coupler.CouplerType
{
    public class CouplerContactless : CCoupler
    {
        public CouplerContactless(string name, params Enum[] interfaces)
            : base(name, interfaces)
        {
            ContactlessTriggersFeatureSupported = new CContactlessTriggersFeature();
            RfGenerationFeatureSupported = new CRfGenerationFeature();
            QiFeatureSupported = new CQiFeature();
        }

        public CContactlessTriggersFeature ContactlessTriggersFeatureSupported { get; private set; }

        public CRfGenerationFeature RfGenerationFeatureSupported { get; private set; }

        public CQiFeature QiFeatureSupported { get; private set; }
    }
}
