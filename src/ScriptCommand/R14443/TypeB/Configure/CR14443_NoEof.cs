/*
 * Script command that tells a contactless coupler whether an ISO 14443 Type B PICC ends its
 * responses with an End Of Frame. The single flag EoFSent is edited through a two-choice radio
 * field and written, inverted, to the Type B interface's ModeNoEof when the command runs. Exists
 * offers the command only on couplers that report TypeBMissingEofHandlingAvailable.
 */
using System.Collections.Generic;
using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.Enums;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using System;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.TypeB.Configure
{
    [UsedImplicitly]
    public class CR14443_NoEof : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// True means the PICC sends EOF. The field itself defaults to false, so the constructor's
        /// assignment of true counts as a real change.
        /// </summary>
        bool _eofSent;
        private readonly string[] _arborescence = { "ISO14443    ", "Type B", "Configure", "PICC EOF presence" };


        /// <summary>
        /// New commands default to EOF present, set through the setter so the change notification
        /// is raised.
        /// </summary>
        public CR14443_NoEof()
        {
            EoFSent = true;
        }

        public CR14443_NoEof(CR14443_NoEof toCLone)
        {
            // A null source returns early without chaining to the parameterless constructor, so
            // that copy keeps EoFSent false, the "Not present" state.
            if (null == toCLone)
            {
                return;
            }

            EoFSent = toCLone.EoFSent;
        }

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
                return "ISO14443    ".Trim() + " Type B:PICC EOF presence";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if(!EoFSent)
                {
                    return "PICC End of Frames are not present";
                }
                return "PICC End of Frames are present";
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

        public override string ToolTipText
        {
            get
            {
                return "Indicates if the Picc type B sends or doesn’t send the End Of Frame.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "Indicates if the Picc type B sends or doesn’t send the End Of Frame.\r\nWhen a PICC type B doesn’t send EOF, it is mandatory to inform the system in order to detect the end of transmission as soon as the subcarrier disappears.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public bool EoFSent
        {
            get
            {
                return _eofSent;
            }
            set
            {
                if (_eofSent != value)
                {
                    _eofSent = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The radio labels map to the value stored in EoFSent: "Present" to true, "Not
            // present" to false.
            var _radioButtonPropertyFieldEof = new RadioButtonPropertyField(
                "PICC EOF"
                , "If \"Not present\" is checked, indicates that the PICC does not send End of Frames in its responses.\r\nIf \"Present\" is checked, indicates that the EOF are present."
                , PropertyHelper<CR14443_NoEof>.GetProperty(t => t.EoFSent)
                , true
                , this, EStackPanelOrientation.Vertical)
            { ValueMapping = new Dictionary<string, object>() { { "Present", true }, { "Not present", false } } };
            return new List<PropertyField> { _radioButtonPropertyFieldEof };
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_NoEof copy = new CR14443_NoEof(this);

            return copy;
        }

        public override bool Exists(ICoupler coupler)
        {
            // Requires a CouplerContactless whose 14443 feature set reports Type B missing-EOF
            // handling; any other coupler type, or null, gives false.
            CouplerContactless coupler14443 = coupler as CouplerContactless;
            return null != coupler14443 && coupler14443.Protocol14443FeatureSupported.TypeBMissingEofHandlingAvailable;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
    
            IR14443_TypeB iR14443_TypeB = (IR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB);
            // Inverted because the interface takes the no-EOF mode: EoFSent true writes ModeNoEof
            // false, and "Not present" writes true.
            iR14443_TypeB.ModeNoEof = (!EoFSent);

        }
    }
}
