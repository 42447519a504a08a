/*
 * Defines the Type B version of the select-data-rate command, reusing the two rate settings of
 * CR14443_SelectDataRate. ExecuteNative passes the DataRate of PCDToPICCDataRate and then of
 * PICCToPCDDataRate to SelectDataRate on the coupler's Type B protocol interface. Exists checks
 * for that interface. The two clone methods either keep the Type B class or fall back to the plain
 * base class with the Commented flag.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443.TypeB.Configure
{
    public class CR14443_B_SelectDataRate : CR14443_SelectDataRate, IScriptCommand
    {
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessTypeBCommand;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO14443    ".Trim() + " Type B:Select Data Rate";
            }
        }

        [XmlIgnore]
        public override bool Visible
        {
            get
            {
                // Hidden, as the Type A versions that override Visible in these files are.
                return false;
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // Queries the Type B interface, not Type A. A null coupler, or one without Type B
            // support, gives false.
            IR14443_TypeB protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB) as IR14443_TypeB;
            return protocolInterface != null;
        }

        private readonly string[] _arborescence = new[] { "ISO14443    ", "Type B", "Configure", "Select Data Rate" };
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies both rate settings along with the name and expected return code, and keeps
            // the Type B class.
            CR14443_B_SelectDataRate command = new CR14443_B_SelectDataRate
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                PCDToPICCDataRate = PCDToPICCDataRate,
                PICCToPCDDataRate = PICCToPCDDataRate,
            };

            return command;
        }

        public override IScriptCommand CloneWithoutType()
        {
            // Returns the base CR14443_SelectDataRate and also carries over Commented.
            CR14443_SelectDataRate command = new CR14443_SelectDataRate
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                PCDToPICCDataRate = PCDToPICCDataRate,
                PICCToPCDDataRate = PICCToPCDDataRate,
                Commented = Commented
            };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A direct cast, so a coupler without the Type B interface throws here or on the next
            // call.
            IR14443_TypeB contactLessBasedProtocol = (IR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB);

            // Reads DataRate from both settings, so each must be non-null. The first argument is
            // the PCD-to-PICC rate and the second the PICC-to-PCD rate. Nothing is logged.
            contactLessBasedProtocol.SelectDataRate(PCDToPICCDataRate.DataRate, PICCToPCDDataRate.DataRate);
        }
    }
}
