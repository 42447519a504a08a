/*
 * Opens the SPI interface of a coupler as a script command without parameters. Exists tells
 * whether the coupler offers an SPI protocol interface, and ExecuteNative fetches that interface
 * and calls Activate on it.
 */
#region Using Directives

using MPSDK;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using System.Xml.Serialization;

#endregion

namespace LanraRa.ScriptCommand.RSpi
{
    public class SpiActivate : CAbstractCommand
    {
        readonly string[] _arborescence = new []{"SPI", "Activate"};

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Evaluates to "SPI:Activate".
                return "SPI".Trim() + ":Activate";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string strInParams = string.Empty;
                
                return strInParams;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string strOutParams = string.Empty;
                
                return strOutParams;
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (null == coupler) return false;
            // The 'as' cast yields null rather than throwing when the interface is missing or of
            // another type, so Exists returns false in that case.
            MPSDK.Protocol.IRSpi protocolOjbect = coupler.GetProtocolInterface(EProtocolInterface.ProtocolSpi) as MPSDK.Protocol.IRSpi;
            return protocolOjbect != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Activate SPI interface";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Initialize SPI communication";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get
            {
                return 0x01;
            }
        }

        /// <summary>
        /// Only ExpectedReturnCode and Name are copied, since the command holds no other settings.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new SpiActivate
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name
            };
            return command;
        }


        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A direct cast with no null check, so a coupler without a usable SPI interface makes
            // this throw instead of returning.
            MPSDK.Protocol.IRSpi feliCaCoupler = (MPSDK.Protocol.IRSpi)coupler.GetProtocolInterface(EProtocolInterface.ProtocolSpi);
            feliCaCoupler.Activate();
        }
    }
}
