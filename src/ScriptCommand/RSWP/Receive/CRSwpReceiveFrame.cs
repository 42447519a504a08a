using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Enums;
using MPModel.Exceptions;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.Tools;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;

namespace LanraRa.ScriptCommand.RSWP.Receive {

    /// <summary>
    /// Provide command to receive a SIO frame
    /// </summary>
    public class CRSwpReceiveFrame : CSendCommand, IScriptCommand {
        private readonly string[] _arborescence = {
            "LLC", "SWP (low level)", "Receive", "Frame"
        };

        /// <summary>
        /// <see cref="ICommand.DefaultName"/>
        /// </summary>
        [XmlIgnore]
        public override string DefaultName {
            get {
                return "SWP:Receive frame"; // no localization
            }
        }

        /// <summary>
        /// <see cref="ICommand.InParameter"/>
        /// </summary>
        [XmlIgnore]
        public override string InParameter {
            get {
                return string.Empty;
            }
        }

        /// <summary>
        /// <see cref="ICommand.OutParameter"/>
        /// </summary>
        [XmlIgnore]
        public override string OutParameter {
            get {
                // Null is turned into an empty string so that the IsNullOrWhiteSpace test and the
                // display never see null.
                return OutHexFrame != null ? OutHexFrame : string.Empty;
            }
        }

        public override bool Exists( MPSDK.ICoupler coupler ) {
            if( coupler == null )
                return false;
            var protocol = coupler.GetProtocolInterface( EProtocolInterface.Swp ) as IRSwp;
            return protocol != null;
        }

        /// <summary>
        /// <see cref="ICommand.ToolTipText"/>
        /// </summary>
        public override string ToolTipText {
            get {
                return "Wait for a SWP frame";
            }
        }

        /// <summary>
        /// <see cref="ICommand.DescriptionText"/>
        /// </summary>
        public override string DescriptionText {
            get {
                return "Wait for a SWP frame. ";
            }
        }

        /// <summary>
        /// <see cref="ICommand.Arborescence"/>
        /// </summary>
        public override string[] Arborescence {
            get {
                return _arborescence;
            }
        }

        /// <summary>
        /// <see cref="ICommand.GetProperties"/>
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties() {
            
            return new List<PropertyField> {
                   new CustomPropertyField( BuildInterface(), this )
               };
        }

        /// <summary>
        /// Build the interface part for the Graphical user interface of receive command
        /// </summary>
        /// <returns></returns>
        private IParameterViewModel BuildInterface() {
            // The view model is reused from the send command, with the sent-frame part hidden
            // because this command only receives.
            return new SendFramePropertyViewModel( this, false ) {FrameSentVisible = false};
        }

        /// <summary>
        /// <see cref="ICommand.CloneWithSameArgs"/>
        /// </summary>
        public override IScriptCommand CloneWithSameArgs() {
            // OutHexFrame and OutSize are copied so the clone checks for the same expected frame.
            CRSwpReceiveFrame command = new CRSwpReceiveFrame {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,

                OutHexFrame = OutHexFrame,
                OutSize = OutSize
            };

            return command;
        }


        /// <summary>
        /// <see cref="ICommand.ExecuteNative"/>
        /// </summary>
        public override void ExecuteNative( MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent ) {
            base.ExecuteNative( coupler, args, parent );

            IRSwp swpProtocol = (IRSwp) coupler.GetProtocolInterface(EProtocolInterface.Swp);

            // A null return means no frame arrived. That case is reported in Result, and fails the
            // check when a frame is expected.
            CFrame rspFrame = swpProtocol.ReceiveFrame();

            if (rspFrame != null)
                Result.AppendLine( rspFrame.ToString( "-" ) );
            else
                Result.AppendLine( "No frame received" );

            //We don't send any additional frame so the only check is the frame expected if there is one => we don't used the framesent decorator class
            if (!String.IsNullOrWhiteSpace(OutParameter) && (rspFrame == null || 
                !CStringTools.EqualsWithChar(OutHexFrame, rspFrame.ToString(), "xX", true))) 
            {
                // This failure marks the step as not matching the expected result. It is separate
                // from the return-code check.
                throw new CMPException( EErrorCode.ToolsDefineStatus, "Expected result not found in the test", "", null );
            }
        }

    }
}
