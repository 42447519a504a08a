/*
 * Describes a deactivation step for the sequencer as three nanosecond delays, RstToClk, ClkToVpp
 * and IoToVcc, held in a lazily created parameter object. The wrapper properties forward each
 * delay to that object and raise a description change so InParameter's summary can be rebuilt.
 * GetProperties exposes the delays as long numeric fields bounded by limits the parameter object
 * supplies. ExecuteNative passes the parameter to the shared native-command path and marks the
 * Result as failed when the path reports failure.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact{
    public class CSeqDeactivation : CSeqCommandBase, IScriptCommand {
        #region Attributes

        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Activation)", "Deactivation" };

        private CDeactivation _deactivation;

        #endregion

        #region Properties

        [XmlElement]
        public CDeactivation Deactivation {
            get {
                // The parameter is bound to the plugin's coupler when one exists, and its
                // PropertyChanged is subscribed once, at creation.
                if (_deactivation == null) {
                    _deactivation = CScriptPlugin.Coupler != null ? new CDeactivation(CScriptPlugin.Coupler) : new CDeactivation();
                    _deactivation.PropertyChanged += parameter_PropertyChanged;
                }
                return _deactivation;
            }

            set {
                // All three delays are copied into the existing instance so that subscription is
                // kept. Nothing is copied while _deactivation is still null or when value is null.
                if (_deactivation != null && value != null) {
                    _deactivation.RstToClk = value.RstToClk;
                    _deactivation.ClkToVpp = value.ClkToVpp;
                    _deactivation.IoToVcc = value.IoToVcc;
                }
            }
        }

        public long RstToClk {
            // Each wrapper reads and writes through Deactivation, which creates the parameter on
            // first access.
            get { return Deactivation.RstToClk; }
            set {
                Deactivation.RstToClk = value;
                // Notifying after the write lets the summary in InParameter pick up the new delay.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public long ClkToVpp {
            get { return Deactivation.ClkToVpp; }
            set {
                Deactivation.ClkToVpp = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public long IoToVcc {
            get { return Deactivation.IoToVcc; }
            set {
                Deactivation.IoToVcc = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName {
            get { return "        Deactivation"; }
        }

        [XmlIgnore]
        public override string InParameter {
            // Each delay is printed in nanoseconds; for example, with RstToClk at 100 the text
            // starts "Reset low to clock off: 100 ns".
            get { return "Reset low to clock off: " + Deactivation.RstToClk + " ns " + " Clock off to IO Low: " + Deactivation.ClkToVpp + " ns " + "I/O Off to Vcc Off: " + Deactivation.IoToVcc + " ns"; }
        }

        #endregion

        #region Method

        public override IEnumerable<PropertyField> GetProperties() {
            // Bounds come from the parameter object's min and max properties. The field works with
            // long values, matching the long delay properties it binds to.
            var rstToClk = new LongNumericUpDownField("RST Low to CLK Off",
                                                  "Defines the time between reset low and clock off. Physically, the timing specified will be respect," +
                                                  " but due to some analog reasons, a latency may be observed in the spy data provided by the MP300",
                                                  PropertyHelper<CSeqDeactivation>.GetProperty(t => t.RstToClk), FieldType.LongNumericUpDown, Deactivation.RstToClkMin, Deactivation.RstToClkMax, this) {
                                                      Unit = CMeasureUnitValues.Nanosecond
                                                  };

            var clkToVpp = new LongNumericUpDownField("CLK Off to I/O Low", "Defines the time between clock off and IO Low", PropertyHelper<CSeqDeactivation>.GetProperty(t => t.ClkToVpp), FieldType.LongNumericUpDown, Deactivation.ClkToVppMin, Deactivation.ClkToVppMax, this) {
                Unit = CMeasureUnitValues.Nanosecond
            };

            var ioToVcc = new LongNumericUpDownField("I/O Low to Vcc Low", "Defines the time between I/O low and Vcc low", PropertyHelper<CSeqDeactivation>.GetProperty(t => t.IoToVcc), FieldType.LongNumericUpDown, Deactivation.IoToVccMin, Deactivation.IoToVccMax, this) {
                Unit = CMeasureUnitValues.Nanosecond
            };

            // The fields are returned in the same order the delays appear in the summary in
            // InParameter.
            return new List<PropertyField> {rstToClk, clkToVpp, ioToVcc };
        }

        public override bool Exists(MPSDK.ICoupler coupler) {
            return Exists(coupler, ESeqAction.DecativationAction);
        }

        #endregion

        #region IScriptCommand Members

        public override string ToolTipText {
            get { return "Deactivation"; }
        }

        public override string DescriptionText {
            get { return "Deactivation\r\nReset is set to low, clock is set to low, C6 is deactivated, I/O is set to low and VCC is deactivated."; }
        }
        public override string[] Arborescence {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs() {
            var clone = new CSeqDeactivation();

            // Reading clone.Deactivation creates the clone's own subscribed parameter before Copy
            // fills it from this command's values.
            clone.Deactivation.Copy(Deactivation);
            return clone;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent) {
            // Base execution runs first; a false return from the native path then sets
            // Result.Failed.
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(Deactivation, coupler, args, parent)) {
                Result.Failed = true;
            }
        }
        #endregion
    }
}
