/*
 * Sequencer parameter command holding one bit-sampling value, in clock cycles, applied to all bits
 * of an incoming character. The value lives in a CParameterBitSampling created in the constructor,
 * and the editor changes it through AllBitSampling, which stores it and raises a user-interface
 * change notification. XML loading copies the value into the existing object, and cloning copies
 * it into a new command. Execution runs the base step, then sends the parameter object through
 * ExecuteNativeCommand and marks the result failed on false.
 */
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqBitSampling : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Parameter)", "Bit sampling" };
        readonly CParameterBitSampling _bitSampling;
        public CSeqBitSampling()
        {
            if (CScriptPlugin.Coupler != null)
            {
                _bitSampling = new CParameterBitSampling();
            }
            else
            {
                _bitSampling = new CParameterBitSampling();
            }
            // Subscribed once; the object is never replaced, because the field is readonly.
            _bitSampling.PropertyChanged += parameter_PropertyChanged;
        }
        public Int32 AllBitSampling
        {
            get { return _bitSampling.AllBitSampling; }
            set
            {
                _bitSampling.AllBitSampling = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public CParameterBitSampling BitSampling
        {
            get { return _bitSampling; }
            // Only AllBitSampling is taken from a loaded value; the object itself stays the one
            // built in the constructor.
            set
            {
                if (_bitSampling != null && value != null)
                {
                    _bitSampling.AllBitSampling = value.AllBitSampling;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Bit sampling"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // A value of 16, for example, gives "16 clk".
                return _bitSampling.AllBitSampling + " clk";
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The range comes from the parameter's BitsSamplingMin and BitsSamplingMax.
            var property1 = new NumericUpDownField("Bit Sampling", "Defines bit sampling for all bits",
                                                    PropertyHelper<CSeqBitSampling>.GetProperty(t => t.AllBitSampling), FieldType.NumericUpDown,
                                                    _bitSampling.BitsSamplingMin,
                                                    _bitSampling.BitsSamplingMax, this)
                            {
                                Unit = CMeasureUnitValues.ClockCycles
                            };

            return new List<PropertyField>
                   {
                       property1
                   };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Passes the Activation action kind to the base Exists overload, the same kind the Etu
            // width command uses.
            return Exists(coupler, ESeqAction.Activation);
        }

        public override string ToolTipText
        {
            get { return "Bit sampling (on pin C7)"; }
        }

        public override string DescriptionText { get { return "For the incoming character, the sampling of each bit can be defined with a precision of one clock cycle. "; } }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqBitSampling();
            clone.BitSampling.Copy(BitSampling);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Uses the readonly field directly, which always holds the object built in the
            // constructor.
            if (!ExecuteNativeCommand(_bitSampling, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
