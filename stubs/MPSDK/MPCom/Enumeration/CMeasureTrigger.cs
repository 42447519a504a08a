// Stand-in for the SDK's triggers of the contact measurement series
// (MPSDK.MPCom.Enumeration.CMeasureTrigger). A trigger code leaves its low bits free for the
// number of the character the series starts on.
using System.Collections.Generic;

namespace MPSDK.MPCom.Enumeration
{
    public class CMeasureTrigger
    {
        public static readonly CMeasureTrigger IMMEDIATE = new CMeasureTrigger { Label = "Immediate", Value = 0x1000 };
        public static readonly CMeasureTrigger BEGINNING_CHAR_ICC = new CMeasureTrigger { Label = "Beginning of ICC character", Value = 0x2000 };
        public static readonly CMeasureTrigger BEGINNING_CHAR_IFD = new CMeasureTrigger { Label = "Beginning of IFD character", Value = 0x3000 };
        public static readonly CMeasureTrigger END_CHAR_ICC = new CMeasureTrigger { Label = "End of ICC character", Value = 0x4000 };
        public static readonly CMeasureTrigger END_CHAR_IFD = new CMeasureTrigger { Label = "End of IFD character", Value = 0x5000 };
        public static readonly CMeasureTrigger BEGINNING_CHAR_CLF = new CMeasureTrigger { Label = "Beginning of CLF character", Value = 0x6000 };
        public static readonly CMeasureTrigger BEGINNING_CHAR_UICC = new CMeasureTrigger { Label = "Beginning of UICC character", Value = 0x7000 };
        public static readonly CMeasureTrigger BEGINNING_CHAR_USB_HOST = new CMeasureTrigger { Label = "Beginning of USB host character", Value = 0x8000 };
        public static readonly CMeasureTrigger BEGINNING_CHAR_USB_SLAVE = new CMeasureTrigger { Label = "Beginning of USB slave character", Value = 0x9000 };

        /// <summary>
        /// The triggers of a current series, the first being the default.
        /// </summary>
        public static readonly IList<CMeasureTrigger> MeasureTriggerList = new List<CMeasureTrigger>
        {
            IMMEDIATE, BEGINNING_CHAR_ICC, BEGINNING_CHAR_IFD, END_CHAR_ICC, END_CHAR_IFD, BEGINNING_CHAR_CLF,
            BEGINNING_CHAR_UICC, BEGINNING_CHAR_USB_HOST, BEGINNING_CHAR_USB_SLAVE
        };

        /// <summary>
        /// The triggers of a voltage series, the first being the default.
        /// </summary>
        public static readonly IList<CMeasureTrigger> MeasureVoltageTriggerList = new List<CMeasureTrigger>
        {
            IMMEDIATE, BEGINNING_CHAR_ICC, BEGINNING_CHAR_IFD, END_CHAR_ICC, END_CHAR_IFD
        };

        public string Label { get; set; }

        public uint Value { get; set; }

        /// <summary>
        /// Adapts the code to the version of the instrument's board; the stand-in has one version.
        /// </summary>
        public void UpdateVersion()
        {
        }

        public override string ToString()
        {
            return Label;
        }
    }
}
