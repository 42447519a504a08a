/*
 * Exposes a "change data rate" card-emulation step as a script command whose PCD-to-PICC and
 * PICC-to-PCD rates are held in one CClChangeDataRate object. Exists decides whether the command
 * is offered for a coupler and, when it is, fills two static lists of allowed rates from that
 * coupler. GetProperties later reads those lists to build the two combo boxes, so the choices
 * offered depend on Exists having run first. Edits from the fields and from XML loading land in
 * the same object, and ExecuteNative hands that object to the base class.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless.Action;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_ChangeDataRate : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        /// <summary>
        /// Created once per command and never replaced, so the PropertyChanged subscription made in
        /// the constructor stays attached; setters copy values into it instead.
        /// </summary>
        private readonly CClChangeDataRate _dataRate;
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Common", "Change data rate" };
        /// <summary>
        /// Static, so every instance shares it: the rates of the last coupler for which Exists
        /// succeeded apply to all commands, and the list stays null until that happens.
        /// </summary>
        private static List<CClDataRateRx> _allowedValuesRx;
        private static List<CClDataRateTx> _allowedValuesTx;

        public CSimCl_ChangeDataRate()
        {
            // When a coupler is already known, the rate object is built against it; otherwise the
            // parameterless form is used.
            _dataRate = (CScriptPlugin.Coupler != null)
                ? new CClChangeDataRate(CScriptPlugin.Coupler)
                : new CClChangeDataRate();

            // Forwards changes of the rate object to the base class handler, so edits made through
            // the property fields reach the command.
            _dataRate.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>
        /// Defines the different data rate to use
        /// </summary>
        [XmlElement]
        public CClChangeDataRate DataRate
        {
            get { return _dataRate; }
            set
            {
                // Copies Pcd and Picc into the existing object instead of storing value, which
                // keeps the event subscription; a null value is ignored and leaves the current
                // rates.
                if ((_dataRate != null) && (value != null))
                {
                    _dataRate.Pcd = value.Pcd;
                    _dataRate.Picc = value.Picc;
                }
            }
        }



        #region Interface implementation IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Change data rate"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Reads through both Pcd and Picc and gives text of the form "PCD: <name> - PICC:
            // <name>", using each rate's display name.
            get { return "PCD: " + DataRate.Pcd.DataRate.GetDisplayName() + " - PICC: " + DataRate.Picc.DataRate.GetDisplayName(); }
        }

        /// <summary>
        /// Return the TreeView hierarchy of the IScriptCommand
        /// ex : {"ParentName", "MyName"}
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [XmlIgnore]
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Until Exists has filled the static allowed lists, only the rates set are offered. Two
        /// allowed entries with the same display name would throw on a duplicate key.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var pcd = new ComboBoxPropertyField(
                "PCD to PICC",
                "Represents the value of the data rate to use from PCD to PICC (kbits/s).\r\n"
                + "Note :\r\nIf the embedded license is available, higher data rate for transmission are available : 1695, 3390 or 6780 kbits/s. "
                + "These data rates require a higher bandwidth, therefore an antenna with a very low quality factor.",
                PropertyHelper<CSimCl_ChangeDataRate>.GetProperty(t => t.DataRate.Pcd.DataRate),
                this,
                DataRate.Pcd)
            {
                PossibleValues = (_allowedValuesTx ?? new List<CClDataRateTx> { DataRate.Pcd }).ToDictionary(t => t.DataRate.GetDisplayName(), t => (object)t.DataRate),
                DefaultValue = DataRate.Pcd.DataRate
            };

            var picc = new ComboBoxPropertyField(
                "PICC to PCD",
                "Represents the value of the data rate to use from PICC to PCD (kbits/s).",
                PropertyHelper<CSimCl_ChangeDataRate>.GetProperty(t => t.DataRate.Picc.DataRate),
                this,
                DataRate.Picc)
            {
                PossibleValues = (_allowedValuesRx ?? new List<CClDataRateRx> { DataRate.Picc }).ToDictionary(t => t.DataRate.GetDisplayName(), t => (object)t.DataRate),
                DefaultValue = DataRate.Picc.DataRate
            };

            return new List<PropertyField>() {pcd, picc};
        }

        public override bool Exists(ICoupler coupler)
        {
            // Only the base check for the AddConfigure action decides the result; loading the
            // rates below does not change it.
            bool val = Exists(coupler, ESimAction.AddConfigure);
            
            // Only a coupler that passes refreshes the static lists; a failing one leaves any
            // lists loaded for an earlier coupler in place.
            if (val) SetAllowedDataRates(coupler);

            return val;
        }

        private void SetAllowedDataRates(ICoupler coupler)
        {
            CouplerContactless couplerContactless = coupler as CouplerContactless;
            // A coupler that is not contactless keeps the previous lists, or null if none were
            // loaded, so the fields fall back to offering only the current rates.
            if (couplerContactless == null) return;
                
            // The card-emulation Rx list feeds the PICC-to-PCD field and the Tx list feeds the
            // PCD-to-PICC field.
            _allowedValuesRx = couplerContactless.GetAllowedDataRateCardEmulationRx();
            _allowedValuesTx = couplerContactless.GetAllowedDataRateCardEmulationTx();
        }

        /// <summary>
        /// Return the tool tip text
        /// </summary>
        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "Change Data Rate"; }
        }

        /// <summary>
        /// Return the description text of the IScriptCommand
        /// </summary>
        [XmlIgnore]
        public override string DescriptionText
        {
            get { return "Usually the initial data rate is equal to 106 kbits in each direction. "
                       + "It is recommended to start the scenario with a call to this API giving parameter 106 for the PCD and the PICC. "
                       + "Then if the PCD asks to change the data rate by sending a PPS request command for type A or ATTRIB command for type B, this API must be called with the adequate parameters.\n"
                       + "This command is not compatible with Vicinity: Use \"Vicinity Data Rate\" instead.";
            }
        }

        /// <summary>
        /// Return a clone of this script command, this clone must have the same parameters
        /// but it must be declared into the Sequencer
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var val = new CSimCl_ChangeDataRate();

            if (DataRate != null)
            {
                // Goes through the DataRate setter, which copies Pcd and Picc from the clone into
                // the new command's own rate object, so the new command keeps its own object and
                // its event subscription.
                val.DataRate = DataRate.Clone();
            }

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
            // The base step runs first; then the rate object is sent, and a false result marks the
            // command as failed instead of throwing.
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNative(_dataRate, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
