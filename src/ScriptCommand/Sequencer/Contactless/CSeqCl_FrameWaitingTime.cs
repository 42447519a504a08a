using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    /// <summary>Ergonomic class for the action FWT for Contactless sequencer (Add (Configure) -> Add Common -> Frame Waiting Time).</summary>
    public class CSeqCl_FrameWaitingTime : CSeqCl_CommandBase, IScriptSequence
    {
        readonly CClFrameWaitingTime _delay;
        readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Common", "Frame Waiting Time" };
        readonly CContactLessEFactory _factory = new CContactLessEFactory();
        CClUnit _unit = new CClUnit();

        /// <summary>Initializes a new instance of the <see cref="CSeqCl_FrameWaitingTime" /> class.</summary>
        public CSeqCl_FrameWaitingTime()
        {
            // The parameter object is bound to the connected coupler when one exists at
            // construction time, so commands created before a coupler is connected keep the
            // unbound instance.
            _delay = CScriptPlugin.Coupler != null ? (new CClFrameWaitingTime(CScriptPlugin.Coupler)) : (new CClFrameWaitingTime());
            // Forwarding change notifications lets the editor refresh the displayed description
            // when the delay value changes.
            _delay.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>Gets or sets the FWT Delay.</summary>
        /// <value>The delay.</value>
        [XmlElement]
        public CClFrameWaitingTime Delay
        {
            get { return _delay; }

            // The field is readonly, so deserialization and cloning copy only ParameterValue into
            // the existing instance; a null value is ignored and leaves the current delay.
            set
            {
                if (_delay != null && value != null)
                {
                    _delay.ParameterValue = value.ParameterValue;
                }
            }
        }

        /// <summary>Gets the list card type.</summary>
        /// <value>The list card type.</value>
        public CClUnit[] ListCardType
        {
            get { return _factory.ListEClSeqUnitusToms; }
        }

        /// <summary>Gets or sets the unit to manage the FWT.</summary>
        /// <value>Unit for FWT instruction.</value>
        public CClUnit Unit
        {
            get
            {
                // A unit with no label is treated as unset and replaced by the first entry of the
                // factory list, so the getter never returns null even after deserialization.
                if ((_unit == null) || (_unit.Label == null))
                {
                    _unit = _factory.ListEClSeqUnitusToms[0];
                }

                return _unit;
            }

            set
            {
                // A null value is ignored; a new unit raises the description change so the tree
                // label picks up the new unit text.
                if (_unit != null && value != null)
                {
                    _unit = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>Gets the default name.</summary>
        /// <value>The name of the default.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Frame Waiting Time"; }
        }

        /// <summary>Gets the in parameter.</summary>
        /// <value>The in parameter.</value>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string str = string.Empty;
                // Yields text such as "250 " followed by the unit's string form, shown as the
                // command's parameter summary.
                str = _delay.ParameterValue + " " + Unit;
                return str;
            }
        }

        /// <summary>Gets the properties.</summary>
        /// <returns>List of PropertyField items containing the Fwt properties.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Extensive drop down list initialization needed, cannot be simplified.")]
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The combo box maps each unit label to its unit object, so labels in the factory list
            // are expected to be distinct or ToDictionary throws.
            var comboBoxFwtUnit = new ComboBoxPropertyField("Unit", "Unit of the FWT to apply", PropertyHelper<CSeqCl_FrameWaitingTime>.GetProperty<CClUnit>(t => t.Unit), this)
            {
                PossibleValues = ListCardType.ToList().ToDictionary(t => t.Label, t => (object)t),
                DefaultValue = Unit
            };

            return new List<PropertyField>
            {
                new NumericUpDownField(
                    "Value of the FWT", "Defines the time during which the card must answer after receiving a command.", PropertyHelper<CSeqCl_FrameWaitingTime>.GetProperty<int>(t => t.Delay.ParameterValue), FieldType.NumericUpDown, 0, int.MaxValue, this, Delay),
                comboBoxFwtUnit
            };
        }

        /// <summary>Determines whether FWT action exists within the specified coupler.</summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>True if can add FWT action, false otherwise</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.FwtTi);
        }

        /// <summary>Gets the tool tip for the FWT command.</summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get { return "Frame Waiting Time"; }
        }

        /// <summary>Gets the description for the specified command.</summary>
        /// <value>The description.</value>
        public override string DescriptionText
        {
            get { return "Defines the time during which the card must answer after receiving a command."; }
        }

        /// <summary>Gets the arborescence.</summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>Clones with same args.</summary>
        /// <returns>The same command with same parameters.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Delay is applied through its setter, which copies the value into the new instance
            // rather than sharing the object.
            var fwt = new CSeqCl_FrameWaitingTime
            {
                Delay = Delay,
                Unit = Unit
            };

            return fwt;
        }

        /// <summary>Executes native command.</summary>
        /// <param name="coupler">The current coupler to perform the command with.</param>
        /// <param name="args">The scenario arguments.</param>
        /// <param name="parent">The scenario engine.</param>
        /// <overloadsummary>Executes the Contactless command FWT.</overloadsummary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A copy is sent so that the unit conversion below never changes the value stored in
            // the script.
            CClFrameWaitingTime fwt = new CClFrameWaitingTime();
            fwt.Copy(_delay);

            switch (Unit.Unit)
            {
                // Milliseconds are converted to microseconds before sending, e.g. 5 ms becomes
                // 5000; values above int.MaxValue / 1000 overflow in this unchecked
                // multiplication.
                case EClUnit.Millisecond:
                    {
                        fwt.ParameterValue = _delay.ParameterValue * 1000;
                        break;
                    }

                // Microsecond and Cdc values are sent unchanged.
                case EClUnit.Microsecond:
                    {
                        break;
                    }

                case EClUnit.Cdc:
                    {
                        break;
                    }
            }

            // A rejected native command marks the result as failed instead of throwing.
            if (!ExecuteNativeCommand(fwt, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
