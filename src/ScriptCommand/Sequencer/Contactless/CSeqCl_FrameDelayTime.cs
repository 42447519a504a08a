/*
 * Sets the reader's frame delay time, a value in nanoseconds, through a wrapped sequencer action.
 * The command is available when the coupler supports the common frame delay time action. The
 * single editable value is bound straight to the action's ParameterValue. Execution hands that
 * action to the shared base logic.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_FrameDelayTime : CSeqCl_CommandBase,
                                         IScriptCommand,
                                         IScriptSequence
    {
        #region ATTRIBUTES

        /// <summary>
        /// Readonly; the Delay setter copies the value in, so this instance and its PropertyChanged
        /// subscription stay in place.
        /// </summary>
        private readonly CClFrameDelayTime _delay;

        private readonly string[] _arborescence = new[]
        {
            "Reader Sequencer", "Add (Configure)", "Add Common", "Frame Delay Time",
        };
        #endregion


        #region CONSTRUCTEUR

        public CSeqCl_FrameDelayTime()
        {
            // Binds the action to the plugin's current coupler when one exists.
            _delay = CScriptPlugin.Coupler != null
                             ? new CClFrameDelayTime(CScriptPlugin.Coupler)
                             : new CClFrameDelayTime();
            _delay.PropertyChanged += parameter_PropertyChanged;
        }
        #endregion

        #region PROPERTIES
        [XmlElement]
        public CClFrameDelayTime Delay
        {
            get { return _delay; }
            set
            {
                // A null value is ignored; otherwise only ParameterValue is copied.
                if (_delay != null && value != null)
                {
                    _delay.ParameterValue = value.ParameterValue;
                }
            }
        }
        #endregion
        #region IScriptCommand
      
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Frame Delay Time";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // For example, a ParameterValue of 1000 is shown as "Delay: 1000 ns".
                return "Delay: " + _delay.ParameterValue + " ns";
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Bound to the action's ParameterValue within 0 to MaxDelay.
            var field = new NumericUpDownField("Value of the FDT",
                                               "The frame delay time is ns: min = 0ns and max = 1 000 000 000ns.",
                                               PropertyHelper<CSeqCl_FrameDelayTime>.GetProperty(t => t.Delay.ParameterValue),
                                               FieldType.NumericUpDown, 0, MaxDelay, this, Delay)
                          { Unit = "ns" };
            return new List<PropertyField>(){field};
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.ClCommonFrameDelayTime);
        }

        public override string ToolTipText
        {
            get { return "Frame Delay Time"; }
        }

        public override string DescriptionText
        {
            get { 
                return "Program the frame delay time of the simulator." +
                       "For type A card: Delay value represents the time between the last modulation of the previous answer coming from the card and the first pause transmitted by the reader (it is the frame delay time PICC to PCD according to ISO/IEC 14443-3)." 
                                    + "\n" +
                        "For type B card: Delay value represents the time between the start of the EOF (falling edge) of the previous answer coming from the card and the start of the SOF (falling edge) transmitted by the reader (it is the timing before the PCD SOF according to ISO/IEC 14443-3).";
            }
        }

        public override string[] Arborescence
        {
				get { return _arborescence; }
        }

        #endregion

        #region IScriptSequence
        /// <summary>
        /// 1 000 000 000 ns, which is one second.
        /// </summary>
        private const int MaxDelay = 1000000000;

        public override IScriptCommand CloneWithSameArgs()
        {
            // Assigning through the setter copies ParameterValue into the clone's own action, so
            // the two commands do not share it.
            return new CSeqCl_FrameDelayTime { Delay = Delay };
        }


        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return from the shared execution marks this command's result as failed.
            if(!ExecuteNativeCommand(_delay, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
        #endregion
    }
}
