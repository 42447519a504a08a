/*
 * Sends a whole-byte SWP data frame as a script command, reusing the hex frame and size handling
 * of CSendCommand. Setting HexFrame recomputes Size as half the text length and refreshes the
 * command's description. The property editor is a single custom field built from a send-frame view
 * model with its received-frame part hidden. Execution converts the hex text to bytes, writes Size
 * of them into a CFrame and passes it to IRSwp.SendFrame.
 */
using System;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;

using LanraRa.ViewModels;
using System.Collections.Generic;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels.Interfaces;
using MPModel.Conversions;

namespace LanraRa.ScriptCommand.RSWP
{
    /// <summary>
    /// Command used to send a frame
    /// </summary>
    public class CRSwpSendFrame : CSendCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Category path returned by Arborescence, shared across calls.
        /// </summary>
        private readonly string[] _arborescence = { "LLC", "SWP (low level)", "Send", "Data" };
        #endregion

        #region Properties
        [XmlElement]
        public override string HexFrame
        {
            get
            {
                return base.HexFrame;
            }
            set
            {
                // The base setter runs first, and the getter then reads back what it stored. Size
                // is derived from that stored value, not from the incoming one.
                base.HexFrame = value;
                // Two hex characters make one byte. For example, "0A1B2C" gives 3, "ABC" gives 1
                // by integer division, and null gives 0.
                if (HexFrame != null)
                    Size = HexFrame.Length/2;
                else 
                    Size = 0;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return String.Format("{0}:{1}", CModules.SWP, "Send Data");
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (HexFrame != null)
                {
                    var trame = new CFrame();
                    // Writes Size bytes of the converted frame into a CFrame for display with a
                    // '-' separator.
                    trame.WriteData(0, CHexTools.ConvertHexStringToBytes(HexFrame), Convert.ToInt32(Size));

                    return trame.ToString("-");
                }

                return string.Empty;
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
        
        #region property builders
        /// <summary>
        /// A single custom field replaces separate controls, so the whole send editor comes from
        /// one view model.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Only send is managed => show only send part of the interface
            return new List<PropertyField>
                   {
                       new CustomPropertyField(BuildInterface(), this)
                   };
        }

        private IParameterViewModel BuildInterface()
        {
            // The false argument and the hidden received-frame section limit the editor to the
            // sending side.
            return new SendFramePropertyViewModel(this, false)
                   {
                       FrameReceivedVisible = false
                   };
        }
        #endregion

        #region Exists
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            // A null coupler, or a protocol object that is not an IRSwp, gives false.
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.SWP) as IRSwp;
            return protocol != null;
        }

        #endregion

        #region ToolTipText

        public override string ToolTipText
        {
            get 
            { 
                return "Send a SWP frame";
            }
        }
        #endregion

        #region DescriptionText

        public override string DescriptionText
        {
            get
            {
                return "Send a SWP frame.";
            }
        }
        #endregion

        #region Arborescence

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion
        
        #region Clone

        public override IScriptCommand CloneWithSameArgs()
        {
            // HexFrame is assigned before Size. The HexFrame setter derives a size, and the
            // explicit Size assignment that follows then overrides it with the source's value. The
            // output frame fields are copied as well.
            var clone = new CRSwpSendFrame
                           {
                               Name = Name,
                               ExpectedReturnCode = ExpectedReturnCode,
                               HexFrame = HexFrame,
                               Size = Size,
                               OutHexFrame = OutHexFrame,
                               OutSize = OutSize,
                           };

            return clone;
        }
        #endregion

        #region Execution

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This is a direct cast, so another protocol type throws InvalidCastException.
            IRSwp swp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.SWP);

            byte[] data = CHexTools.ConvertHexStringToBytes(HexFrame);
            var frame = new CFrame();
            // Size decides how many of the converted bytes go into the frame that is sent.
            frame.WriteData(0, data, Size);

            swp.SendFrame(frame);
        }


        #endregion

        #endregion
    }
}
