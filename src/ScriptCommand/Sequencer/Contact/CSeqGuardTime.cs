/*
 * Defines a sequencer step that sets the guard time as a whole number of etu plus an extra count
 * of clock cycles, both held in one lazily created CParameterGuardTime. Edits come in through the
 * GuardTimeValue and AdditionalTimeValue wrappers that GetProperties binds to editor fields. Each
 * edit raises a description change so the InParameter text can refresh. CloneWithSameArgs copies
 * the values into a fresh instance, and ExecuteNative passes the same parameter object to the base
 * native execution.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqGuardTime : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// Menu path returned by Arborescence; the same array instance is handed out on every call.
        /// </summary>
        private readonly string[] _arborescence = { "Sequencer", "Add (Parameter)", "Guard Time" };

        /// <summary>
        /// Set Guard Time of the APDU.
        /// </summary>
        private CParameterGuardTime _guardTime;

        /// <summary>
        /// Marked XmlElement so the parameter object is written to and read from the script XML.
        /// </summary>
        [XmlElement]
        public CParameterGuardTime GuardTime
        {
            get
            {
                // The object is created on first access. The coupler-aware constructor is used
                // only when CScriptPlugin.Coupler is set at that moment; otherwise the
                // parameterless form is kept.
                if (_guardTime == null)
                {
                    _guardTime = CScriptPlugin.Coupler != null
                        ? new CParameterGuardTime(CScriptPlugin.Coupler)
                        : new CParameterGuardTime();
                    // Subscribed once, at creation, so changes inside the parameter are forwarded
                    // to parameter_PropertyChanged.
                    _guardTime.PropertyChanged += parameter_PropertyChanged;
                }

                return _guardTime;
            }
            set
            {
                // Values are copied into the existing object instead of replacing it, which keeps
                // the PropertyChanged subscription attached. A null value, or an object not yet
                // created, leaves everything unchanged.
                if (_guardTime != null && value != null)
                {
                    _guardTime.GuardTimeValue = value.GuardTimeValue;
                    _guardTime.AdditionalValue = value.AdditionalValue;
                }
            }
        }

        public int GuardTimeValue
        {
            // Reads through the GuardTime getter, so reading this value also triggers the lazy
            // creation.
            get { return GuardTime.GuardTimeValue; }
            set
            {
                GuardTime.GuardTimeValue = value;
                
                // Raised after the value is stored, because InParameter embeds it and the
                // displayed description would otherwise be stale.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        public int AdditionalTimeValue
        {
            get { return GuardTime.AdditionalValue; }
            set
            {
                GuardTime.AdditionalValue = value;
                
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Guard Time"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Example: a guard time of 2 and an additional value of 100 give "Guard Time: 2 etu +
            // 100 clk".
            get { return string.Format("Guard Time: {0} etu + {1} clk", GuardTime.GuardTimeValue, GuardTime.AdditionalValue); }
        }

        /// <summary>
        /// Gets the dynamic keys for the new SequencerParameter.
        /// </summary>
        /// <returns>
        /// The list of properties.
        /// </returns>
        public override IEnumerable<PropertyField> GetProperties()
        {

            // Guard time accepts 1 up to GuardTimeMax etu. The field is bound to GuardTimeValue,
            // so edits go through its setter and raise the description change.
            var fieldGuardTime =
                   new NumericUpDownField("Guard Time",
                                                 "Specifies the value of the guard time in etu",
                                                 PropertyHelper<CSeqGuardTime>.GetProperty(t => t.GuardTimeValue),
                                                 FieldType.NumericUpDown,
                                                 1,
                                                 GuardTime.GuardTimeMax,
                                                 this)
                   {
                       Unit = CMeasureUnitValues.Etu
                   };

            // Additional time may be 0, unlike the guard time, and it shares the same GuardTimeMax
            // upper bound.
            var fieldAdditionalTime =
                   new NumericUpDownField("Additional Time",
                                                 "Additional value express in clock cycle " +
                                                 "(i.e to get guard time of 1.8 Etu - with one Etu = 312 clocks - additional parameter = 1298)",
                                                 PropertyHelper<CSeqGuardTime>.GetProperty(t => t.AdditionalTimeValue),
                                                 FieldType.NumericUpDown,
                                                 0,
                                                 GuardTime.GuardTimeMax,
                                                 this)
                   {
                       Unit = CMeasureUnitValues.ClockCycles
                   };

            return new List<PropertyField>
                       {
                           fieldGuardTime,
                           fieldAdditionalTime
                       };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Delegates to the base check using the generic Parameter sequencer action.
            return Exists(coupler, ESeqAction.Parameter);
        }
        #region ICommand Members

        public override string ToolTipText
        {
            get { return "Set GuardTime"; }
        }

        public override string DescriptionText
        {
            get { return "Specify the value of the guard time in etu, and an additional value express in clock cycles"; }
        }

        /// Gets the arborescence.
        /// Example : { "Media", "Receive", "Pulsed Encode" }
        /// Represent the following tree view
        /// -Media
        ///  -Receive
        ///   Pulsed Encode.
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The new instance builds its own parameter on first GuardTime access, and Copy then
            // transfers this command's values into it. The two commands therefore hold separate
            // parameter objects.
            var clone = new CSeqGuardTime();
            clone.GuardTime.Copy(GuardTime);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Base execution runs first; only after it is the guard time parameter sent.
            base.ExecuteNative(coupler, args, parent);

            // A false return is turned into a failed Result; nothing is thrown here.
            if (!ExecuteNativeCommand(GuardTime, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
