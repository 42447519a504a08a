/*
 * A script command that sends a hex frame while the coupler acts as an active NFC target. The
 * frame, its size and CRC setting live in the CSendCommand base and are edited through one custom
 * field wrapping a SendFrameAsFramePropertyViewModel. ExecuteNative passes the size and
 * upper-cased frame to the IRNfc interface.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RNFC
{
    public class CRNFC_SendFrameAsTarget : CSendCommand
    {
        #region Properties

        /// <summary>
        /// Returns the command type
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType => EScriptCommandType.ScriptContactLessCommand;

        #endregion

        #region IScriptCommand Members

        [XmlIgnore]
        public override string DefaultName => "NFC".Trim() + ":Send Frame as Target";

        /// <summary>
        /// For example, Size 3 with HexFrame "0a0b0c" gives "Bytes Nb: 3 - Frame: 0A0B0C".
        /// </summary>
        [XmlIgnore]
        public override string InParameter => "Bytes Nb: " + Size + " - Frame: " + HexFrame.ToUpper();

        [XmlIgnore]
        public override string OutParameter => string.Empty;

        public override IEnumerable<PropertyField> GetProperties()
        {
            var ret = new List<PropertyField> { new CustomPropertyField(BuildInterface(), this) };
            return ret;
        }

        /// <summary>
        /// Internal and virtual, so a derived class in this assembly can return another view model
        /// for the custom field.
        /// </summary>
        internal virtual SendFrameAsFramePropertyViewModel BuildInterface()
        {
            return new SendFrameAsFramePropertyViewModel(this);
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // active is needed for type A simulation configuration, but feature is not only relevant for type A
            var card = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            // A null or non-contactless coupler fails the cast and is rejected, as is one lacking
            // either card emulation or active mode.
            if (card == null || !card.CardEmulationAvailable || !card.ActiveModeAvailable)
            {
                return false;
            }

            return true;
        }

        public override string ToolTipText => "Send Frame as Target";

        public override string DescriptionText =>
            "Provided that the NFC target Active Mode is selected, this API allows to send a frame to an initiator in active mode.";

        readonly string[] m_arborescence = { "NFC", "Active Target", "Send Frame as Target" };
        public override string[] Arborescence => m_arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            // The frame is copied upper-cased, so a clone's HexFrame can differ in case from its
            // source.
            var el = new CRNFC_SendFrameAsTarget
                {
                    Name = Name,
                    ExpectedReturnCode = ExpectedReturnCode,
                    HexFrame = HexFrame.ToUpper(),
                    Size = Size,
                    CurrentCRC = CurrentCRC,
                    ScriptCommandType = ScriptCommandType,
                };
            return el;
        }

        #endregion

        #region INativeScriptCommand Members

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args,
                                           INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var rnfcprotocol = (IRNfc)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.EInterfaceRNfc);
            // Sends without checking the stored NFC configuration, unlike the wait-and-send
            // command.
            rnfcprotocol.SendFrameAsTarget(Size, HexFrame.ToUpper());

        }

        #endregion

    }
}
