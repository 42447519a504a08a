using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RUsb.ISO7816
{
    /// <summary>
    /// USB De-activate for ISO command
    /// </summary>
    public class CRUsbDeactivate : CAbstractCommand, IScriptCommand
    {
        #region Properties

        /// <summary>
        /// Default Command Name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("USB:Deactivate");
            }
        }

        /// <summary>
        /// Script parameter column
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return (string.Empty);
            }
        }

        /// <summary>
        /// Script result column
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return (string.Empty);
            }
        }

        /// <summary>
        /// Check hardware
        /// </summary>
        /// <param name="coupler">Coupler</param>
        /// <returns>true if hardware interface exists otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            var usb = coupler.GetProtocolInterface(EProtocolInterface.RUsbL2) as IRUsb;

            return !(usb == null);
        }

        /// <summary>
        /// Tool tip text
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return ("Switch off the power as well as all signals applied to the card.");
            }
        }

        /// <summary>
        /// Command description text
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return ("Deactivate ISO7816-3. Power-off the card.");
            }
        }

        private readonly string[] _arborescence = { "USB", "ISO7816-12", "Deactivate" };
        /// <summary>
        /// Command arborescence in the treeview control
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return (_arborescence);
            }
        }

        #region IScriptCommand Members

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return (2); }
        }
        #endregion

        /// <summary>
        /// New instance with same parameters as this one
        /// </summary>
        /// <returns>new instance</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The command has no parameters, so a new instance is an exact copy.
            var result = new CRUsbDeactivate();
            return (result);
        }

        /// <summary>
        /// Execute method
        /// </summary>
        /// <param name="coupler">Coupler on which command will be executed</param>
        /// <param name="args">Contextual data</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Get usb L2 interface
            var usb = (IRUsb)coupler.GetProtocolInterface(EProtocolInterface.RUsbL2);

            // Process command
            usb.Deactivate();
        }
        #endregion
    }
}
