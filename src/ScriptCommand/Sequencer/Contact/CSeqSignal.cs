/*
 * An abstract base for sequencer commands that force a signal to one output state, stored as D1.
 * Each subclass must assign _signal and subscribe to it, because this class never creates it. The
 * Signal setter copies only D1 into the existing object. GetProperties builds a combo box that
 * lists every EOutputState value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public abstract class CSeqSignal : CSeqCommandBase
    {
        /// <summary>
        /// Stays null until a subclass constructor assigns it; InParameter and GetProperties read
        /// it without a null check.
        /// </summary>
        protected CSignal _signal;

        public abstract override bool Exists(ICoupler coupler);

        public abstract override string ToolTipText { get; }

        public abstract override string DescriptionText { get; }

        public abstract override string[] Arborescence { get; }

        [System.Xml.Serialization.XmlElement]
        public virtual CSignal Signal
        {
            get
            {
                return _signal;
            }
            set
            {
                // If _signal is still null, the incoming value is dropped.
                if (_signal != null 
                    && value != null)
                {
                    _signal.D1 = value.D1;
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "        Add (Signal)"; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Concat("Signal: ", _signal.D1);
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each enum value is turned into its name, and each name is then parsed back into the
            // value it maps to in PossibleValues.
            Array values = Enum.GetValues(typeof(EOutputState));
            List<string> descriptions = values.Cast<Object>().Select(value => value.ToString()).ToList(); 
            
            var contacts = new ComboBoxPropertyField
                ("State",
                    "Selects the signal state, low or high.",
                    PropertyHelper<CSeqSignal>.GetProperty(t => t.Signal.D1), 
                    this, Signal)
                {
                    PossibleValues = descriptions.ToDictionary(t => t.ToString(), t => Enum.Parse(typeof(EOutputState), t)),
                    DefaultValue = Signal.D1.ToString()
                };

            return new List<PropertyField> { contacts };
        }
    }
}
