/*
 * Script command that sets how many S(DESELECT) frames the ISO14443 Type A protocol layer sends
 * once its half-duplex error recovery has been tried. The count is kept in one field, saved as an
 * XML element and edited through a single numeric property field. It reaches the coupler only when
 * ExecuteNative writes it to the protocol interface. Exists limits the command to contactless
 * couplers that report deselect and R(NAK) management, and ExecuteNative depends on that interface
 * being present.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443
{
    public class CR14443_ProtocolNBDeselect : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Backing store for NbDeselect; the parameterless constructor starts it at 2.
        /// </summary>
        private int _nbDeselect;
        private readonly String[] _arborescence = new String[] { "ISO14443    ", "Error recovery: S(DESELECT)" };

        public CR14443_ProtocolNBDeselect()
        {
            _nbDeselect = 2;
        }

        /// <summary>
        /// Copy constructor used by CloneWithSameArgs; it does not chain to the parameterless
        /// constructor, so a null source leaves the count at the field default of 0.
        /// </summary>
        public CR14443_ProtocolNBDeselect(CR14443_ProtocolNBDeselect toClone)
        {
            if (toClone == null)
                return;
            // Goes through the setter, so the change event fires unless the copied value is 0, the
            // field's starting value here.
            NbDeselect = toClone.NbDeselect;
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            // Yields "Contactless Common:Error recovery: S(DESELECT)".
            get { return "Contactless Common".Trim() + ":Error recovery: S(DESELECT)"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // With NbDeselect at 2 this reads "Number of S(DESELECT) = 2".
                var returnString = "Number of S(DESELECT) = " + NbDeselect;
                return returnString;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override string ToolTipText
        {
            get { return "Defines the number of the transmission of S(DESELECT) after having tried the error recovery method defined in the half-duplex 14443-4 protocol"; }
        }

        public override string DescriptionText
        {
            get { return "Defines the number of the transmission of S(DESELECT) after having tried the error recovery method defined in the half-duplex 14443-4 protocol (wrong CRC, no PICC answer, frame not compliant with the protocol, etc…).\r\nIf the number of transmission of S(DESELECT) is set to 0, no S(DESELECT) will be sent.\r\nThis command must be called after selection of the type of card as the command \"Force Card Type\" set the number of S(DESELECT) to 2."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlElement]
        public int NbDeselect
        {
            get { return _nbDeselect; }
            set
            {
                // The UI notification is raised only on a real change; the setter applies no range
                // check, so values outside 0 to 5 are accepted when set from code or XML.
                if (_nbDeselect != value)
                {
                    _nbDeselect = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor limits input to 0 through 5 in steps of 1.
            var nbDeselectProperty = new NumericUpDownField("Nb S(DESELECT)",
                "Defines the number of the transmission of S(DESELECT) after having tried the error recovery method defined in the half-duplex 14443-4 protocol.\r\nIf the number of transmission of S(DESELECT) is set to 0, no S(DESELECT) will be sent.",
                PropertyHelper<CR14443_ProtocolNBDeselect>.GetProperty(t => t.NbDeselect),
                FieldType.NumericUpDown, 0, 5, this) { Step = 1 };
            return new List<PropertyField> { nbDeselectProperty };
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CR14443_ProtocolNBDeselect(this);
            return command;
        }

        public override bool Exists(ICoupler coupler)
        {
            // Requires both a CouplerContactless and its DeselectAndRNakManagement feature flag;
            // any other coupler type yields false.
            return (coupler is CouplerContactless) &&
                   (coupler as CouplerContactless).Protocol14443FeatureSupported.DeselectAndRNakManagement;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args,
                                          INativeCommandParent parent)
        {
            // Base processing runs before the value is pushed, and the direct cast expects the
            // coupler to hand back an IR14443_TypeA.
            base.ExecuteNative(coupler, args, parent);
            var protocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443TypeA);
            protocol.NbDeselect = NbDeselect;
        }
    }
}
