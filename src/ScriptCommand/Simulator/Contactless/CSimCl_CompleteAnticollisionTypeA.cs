/*
 * Exposes the complete Type A bitwise anticollision as a script command whose SAK byte and
 * optional '93 60' step are stored on one CClCompleteAnticollisionTypeA object. The property
 * fields edit the SAK as a hex string through Sak and the '9360' option through a Yes/No radio
 * button, and both edits end up in that object. ExecuteNative passes the object to the base class.
 * Exists offers the command only on contactless couplers that are Tcl2 based and support the
 * AddAction action.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless.Action;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_CompleteAnticollisionTypeA : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        /// <summary>
        /// Never replaced; the Anticollision setter copies values into it so the PropertyChanged
        /// subscription from the constructor stays attached.
        /// </summary>
        readonly CClCompleteAnticollisionTypeA m_Anticollision;
        private readonly string[] m_arborescence = { "Card Emulation Sequencer", "Add (Action)", "Add Type A", "Complete Anticollision Type A" };

        public CSimCl_CompleteAnticollisionTypeA()
        {
            m_Anticollision = (CScriptPlugin.Coupler != null)
                ? new CClCompleteAnticollisionTypeA(CScriptPlugin.Coupler)
                : new CClCompleteAnticollisionTypeA();

            m_Anticollision.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>
        /// Proceed the full bitwise anticollision  described in the ISO/IEC 10373-6 (Protocol test method for proximity coupling device).
        /// </summary>
        [XmlElement]
        public CClCompleteAnticollisionTypeA Anticollision
        {
            get { return m_Anticollision; }

            set 
            {
                // Copies SAK and Command9360 instead of keeping value; a null value leaves the
                // current settings unchanged.
                if ((m_Anticollision != null) && (value != null))
                {
                    m_Anticollision.SAK = value.SAK;
                    m_Anticollision.Command9360 = value.Command9360;
                }
            }
        }

        [XmlIgnore]
        public string Sak
        {
            get
            {
                // "X2" writes at least two upper-case hex digits; for example, SAK 8 gives "08"
                // and SAK 32 gives "20".
                return m_Anticollision.SAK.ToString("X2");
            }
            set
            {
                // Parses the text as hex, so "2A" stores 42; text that is not hex makes int.Parse
                // throw, and SAK is left unchanged.
                m_Anticollision.SAK = int.Parse(value, NumberStyles.HexNumber);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Complete Anticollision Type A"; }
        }

        /// <summary>
        /// Return the input parameter like a string
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                StringBuilder value = new StringBuilder();

                value.Append("SAK: " + m_Anticollision.SAK.ToString("X2"));
                    
                // Example: SAK 0x20 with the option on gives "SAK: 20 + Command '9360'"; with the
                // option off it gives only "SAK: 20".
                if(m_Anticollision.Command9360)
                {
                    value.Append(" + Command '9360'");
                }

                return value.ToString();
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {

            RadioButtonPropertyField radioCommand9360 = new RadioButtonPropertyField(
                "Optional Command '9360'",
                "This option indicates that the PCD sends the ANTICOLLISION command : '93 60 + UID‘ before the Select command '9370'.",
                PropertyHelper<CSimCl_CompleteAnticollisionTypeA>.GetProperty(t => t.Anticollision.Command9360),
                true,
                this);
            // The field's property object is the anticollision object that holds Command9360.
            radioCommand9360.PropertyObject = Anticollision;
            // Maps the radio labels to the bool stored in Command9360: "Yes" to true and "No" to
            // false.
            radioCommand9360.ValueMapping = new Dictionary<string, object>();
            radioCommand9360.ValueMapping["Yes"] = true;
            radioCommand9360.ValueMapping["No"] = false;


            // Bound to the string Sak property rather than the int, so hex conversion happens in
            // the Sak getter and setter.
            StringTextBoxPropertyField SAK = new StringTextBoxPropertyField
            (
                "Byte SAK",
                "Defines the SAK byte that will be sent in response to the Select command.",
                PropertyHelper<CSimCl_CompleteAnticollisionTypeA>.GetProperty(t => t.Sak),
                FieldType.HexaStringTextBoxNoEye,
                2, 0,
                this
            );

            return new List<PropertyField>() { radioCommand9360, SAK};
        }

        /// <summary>
        /// Return if this script command is available for this coupler
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            // A coupler without the AddAction action is rejected before the coupler type is
            // checked.
            if (!Exists(coupler, ESimAction.AddAction)) return false;
            
            CouplerContactless couplerContactless = coupler as CouplerContactless;
            // Returns false for a coupler that is not contactless, and also for one that is not
            // Tcl2 based.
            return (couplerContactless != null) && couplerContactless.Tcl2Based;
        }

        /// <summary>
        /// Return the tool tip text
        /// </summary>
        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "Complete Anticollision Type A"; }
        }

        /// <summary>
        /// Return the description text of the IScriptCommand
        /// </summary>
        [XmlIgnore]
        public override string DescriptionText
        {
            get { return "Proceed the full bitwise anticollision " +
                " described in the ISO/IEC 10373-6 (Protocol test method for proximity coupling device)."; }
        }

        /// <summary>
        /// Return the TreeView hierarchy of the IScriptCommand
        /// ex : {"ParentName", "MyName"}
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [XmlIgnore]
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Return a clone of this script command, this clone must have the same parameters
        /// but it must be declared into the Sequencer
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            CSimCl_CompleteAnticollisionTypeA val = new CSimCl_CompleteAnticollisionTypeA();
            // The setter copies SAK and Command9360 into the new command's own object, so later
            // edits to either command do not affect the other.
            val.Anticollision = this.Anticollision;
            return val;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="coupler">The coupler (never null)</param>
        /// <param name="args">The arguments (can be null)</param>
        /// <param name="parent">The script executor</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base step runs first; a false result from sending the anticollision object marks
            // the command as failed.
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNative(m_Anticollision, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
