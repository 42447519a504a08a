/*
 * A sequencer command that sets the return guard time. It has two values: a guard time in etu and
 * an additional time in clock cycles. The CParameterReturnGuardTime is created lazily, with the
 * coupler-bound constructor when a coupler exists, and is subscribed to parameter_PropertyChanged.
 * Deserialization copies both values into that object through the setter. GetProperties builds one
 * bounded editor field for each value, and ExecuteNative sends the object and records failure in
 * Result.
 */
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    /// <summary>
    /// This class describes the return guard time parameter and the way to execute it in native mode
    /// </summary>
    public class CSeqReturnGuardTime : CSeqCommandBase
    {
        private CParameterReturnGuardTime _returnGuardTime;
        readonly string[] _arborescence = { "Sequencer", "Add (Parameter)", "Return GuardTime" };

        [System.Xml.Serialization.XmlElement]
        public CParameterReturnGuardTime ReturnGuardTime
        {
            get
            {
                // Lazy creation on first read, so every member that reads ReturnGuardTime sees a
                // live object.
                if (_returnGuardTime == null)
                {
                    _returnGuardTime = CScriptPlugin.Coupler != null
                        ? new CParameterReturnGuardTime(CScriptPlugin.Coupler)
                        : new CParameterReturnGuardTime();
                    _returnGuardTime.PropertyChanged += parameter_PropertyChanged;
                }
                return _returnGuardTime;
            }
            set
            {
                if (_returnGuardTime == null)
                {
                    // If the setter runs first, the object comes from the parameterless
                    // constructor.
                    _returnGuardTime = new CParameterReturnGuardTime();
                    _returnGuardTime.PropertyChanged += parameter_PropertyChanged;
                }
                
                if (_returnGuardTime != null
                    && value != null)
                {
                    // Both values are copied together, and the existing instance keeps its event
                    // subscription.
                    _returnGuardTime.ReturnGuardTimeValue = value.ReturnGuardTimeValue;
                    _returnGuardTime.AdditionalValue = value.AdditionalValue;
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "        Return GuardTime"; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            // With a guard time of 12 and an additional value of 3, this yields "Return Guard
            // Time: 12 etu + 3 clk".
            get { return string.Concat("Return Guard Time: ", ReturnGuardTime.ReturnGuardTimeValue, " etu + ", ReturnGuardTime.AdditionalValue, " clk"); }
        }

        public override bool Exists(ICoupler coupler)
        {
            // Asks the base class whether the coupler supports the set-RGT action.
            return Exists(coupler, ESeqAction.CSeqActionProtocolSetRGT);
        }

        public override string ToolTipText
        {
            get { return "Set RGT1"; }
        }

        public override string DescriptionText
        {
            get { return "Interval between the stop bit of the last character sent by the card and the leading edge of the first character sent by the terminal"; }
        }

        public override string[] Arborescence
        {
            get { return this._arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Guard time is limited to ReturnGuardTimeMin..ReturnGuardTimeMax from the parameter
            // object.
            var field = new NumericUpDownField("Guard Time",
                    "Specifies the value of the guard time in etu",
                    PropertyHelper<CSeqReturnGuardTime>.GetProperty(t => t.ReturnGuardTime.ReturnGuardTimeValue),
                    FieldType.NumericUpDown, ReturnGuardTime.ReturnGuardTimeMin,
                    ReturnGuardTime.ReturnGuardTimeMax, this, ReturnGuardTime)
            {Unit = CMeasureUnitValues.Etu} ;

            // Additional time runs from 0 up to the same ReturnGuardTimeMax that bounds the guard
            // time.
            var numericUpDownField = new NumericUpDownField("Additional Time",
                    "Defines the duration of a 'logic 1'.",
                    PropertyHelper<CSeqReturnGuardTime>.GetProperty(t => t.ReturnGuardTime.AdditionalValue),
                    FieldType.NumericUpDown, 0,
                    ReturnGuardTime.ReturnGuardTimeMax, this, ReturnGuardTime)
            { Unit = CMeasureUnitValues.ClockCycles };
            return new List<PropertyField> { field, numericUpDownField };
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CSeqReturnGuardTime();
            // The clone's getter creates its own instance, and Copy then takes this command's
            // values.
            cloned.ReturnGuardTime.Copy(ReturnGuardTime);
            return cloned;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return from ExecuteNativeCommand sets Result.Failed.
            if (!ExecuteNativeCommand(ReturnGuardTime, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
