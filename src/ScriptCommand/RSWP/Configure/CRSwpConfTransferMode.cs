/*
 * Sets the SWP transfer mode, buffer or frame, as a script command, with BUFFER as the default.
 * The TransferMode property stores the choice and refreshes the description, and the description
 * text explains the two modes. ExecuteNative passes the enum's numeric value to
 * IRSwp.TransferMode. Exists returns false for every coupler.
 */
using System;
using System.Xml.Serialization;

using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Bases;
using LanraRa.BusinessObjects;
using LanraRa.ViewModels;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RSwp;

namespace LanraRa.ScriptCommand.RSWP.Configure
{
    /// <summary>
    /// Command used to set the transfert mode
    /// </summary>
    public class CRSwpConfTransferMode : CAbstractCommand, IScriptCommand
    {
        #region Constants
        [XmlIgnore]
        public const ESwpCpTransfertMode DEFAULT_TRANSFERT_MODE = ESwpCpTransfertMode.BUFFER;

        #endregion

        #region Fields
        /// <summary>
        /// Selected mode, starting from BUFFER.
        /// </summary>
        private ESwpCpTransfertMode _transferMode = DEFAULT_TRANSFERT_MODE;
        private readonly string[] _arborescence = { "LLC", "SWP (low level)", "Configure", "Transfer Mode" };
        #endregion

        #region Properties
        [XmlElement]
        public ESwpCpTransfertMode TransferMode
        {
            get { return _transferMode; }
            set
            {
                _transferMode = value;
                // Raising the event keeps the displayed in-parameter, which is the enum name, in
                // step with the choice.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return String.Format("{0}:{1}", CModules.SWP, "Transfer Mode");
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Shows the enum member name, not its numeric value.
                return _transferMode.ToString();
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region IScriptCommand Members

        #region Exists
        public override bool Exists(ICoupler coupler)
        {
            // Returns false whatever coupler is passed; no protocol lookup is made.
            return false;
        }

        #endregion

        #region ToolTipText

        public override string ToolTipText
        {
            get
            {
                return "Transfer Mode";
            }
        }
        #endregion

        #region DescriptionText

        public override string DescriptionText
        {
            get
            {
                return "SWP_CP_TRANSFER_BUFFER indicates SWP data are transferred by buffers, regardless of the number of frames received/to send.\nSWP_CP_TRANSFER_FRAME indicates SWP data are transferred by frames. If this mode is selected, the reception of multiple frames will require multiple calls to SWP Receive.";
            }
        }
        #endregion

        #region Arborescence

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        #region ImageIndex

        #endregion

        #region Clone

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the mode through the property, which also fires the description event on the
            // new instance.
            return new CRSwpConfTransferMode
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                TransferMode = _transferMode
            };
        }
        #endregion

        #region Execution

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This is a direct cast, so a protocol object that is not an IRSwp throws
            // InvalidCastException.
            IRSwp swp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.SWP);
            // The interface takes an int, so the enum is cast to its underlying numeric value.
            swp.TransferMode = (int) _transferMode;
        }


        #endregion

        #endregion
    }
}
