/*
 * Wraps a single clock-source parameter as a sequencer script command. The ClockSource property
 * lazily builds the parameter object, bound to the plugin's current coupler when one exists, and
 * subscribes to its change events. GetProperties exposes the parameter's D1 value as a combo box
 * of every EClockSource value, and ExecuteNative hands the parameter to the shared native-command
 * path. Every member reads the parameter through ClockSource, so the parameter is created on first
 * access, whichever member runs first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact{

    public class CSeqClockSource : CSeqCommandBase, IScriptCommand {

        #region Atributes

        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Parameter)", "Clock source" };

        private CParameterClockSource _clockSource;

        #endregion

        #region Properties

        [XmlElement]
        public CParameterClockSource ClockSource {
            get {
                // The parameter is created on first read rather than in a constructor. The
                // PropertyChanged subscription is made only here, so replacing _clockSource
                // elsewhere would leave the new instance unsubscribed.
                if (_clockSource == null) {
                    _clockSource = CScriptPlugin.Coupler != null ? new CParameterClockSource(CScriptPlugin.Coupler) : new CParameterClockSource();
                    _clockSource.PropertyChanged += parameter_PropertyChanged;
                }
                return _clockSource;
            }

            // The setter copies D1 into the instance the getter keeps (creating it if needed), so
            // the subscription made in the getter survives deserialization. A null value is
            // ignored.
            set {
                if (value != null) {
                    ClockSource.D1 = value.D1;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName {
            get { return "        Clock source"; }
        }

        [XmlIgnore]
        public override string InParameter {
            get { return "Clock source: " + ClockSource.D1; }
        }
        #endregion

        #region Method

        public override IEnumerable<PropertyField> GetProperties() {

            var mgdType = typeof(EClockSource); 
            // Keys are the display names shown in the combo box and values are the boxed enum
            // members, so two members sharing a display name would make ToDictionary throw.
            var mydict = Enum.GetValues(mgdType).Cast<EClockSource>().ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object)t);

            // The binding targets D1 on the ClockSource object rather than a wrapper property on
            // this command, and the default shown is D1's current display name.
            var clockSource = new ComboBoxPropertyField("Source", "Select the internal or external clock", PropertyHelper<CSeqClockSource>.GetProperty(t => t.ClockSource.D1), this, ClockSource)
                                 {
                                     PossibleValues = mydict,
                                     DefaultValue = EnumTypeConverter.GetDisplayName(ClockSource.D1)
                                 };

            return new List<PropertyField> {
                                               clockSource
                                           };

        }

        public override bool Exists(MPSDK.ICoupler coupler) {
            return Exists(coupler, ESeqAction.ClockSource);
        }

        #endregion

        #region IScriptCommand Members

        public override string ToolTipText {
            get { return "Clock source"; }
        }

        public override string DescriptionText {
            get { return "Select the internal or external clock"; }
        }
        public override string[] Arborescence {
            get { return _arborescence; }
        }
        
        public override IScriptCommand CloneWithSameArgs() {
            var clone = new CSeqClockSource();

            // Reading clone.ClockSource creates and subscribes the clone's own parameter before
            // Copy fills it, so the clone holds its own parameter instance rather than this one.
            clone.ClockSource.Copy(ClockSource);
            return clone;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent) {
            base.ExecuteNative(coupler, args, parent);
            // The base call runs first; a false return from the shared native path then marks this
            // command's Result as failed.
            if (!ExecuteNativeCommand(ClockSource, coupler, args, parent)) {
                Result.Failed = true;
            }
        }
        #endregion
    }
}
