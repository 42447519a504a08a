using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    /// <summary>
    ///  Ergonomic class for the action Framing Type B for ContactLess sequencer (Add (Configure) ->
    /// Add Type B-> Framing Type B)
    /// </summary>
    public class CSeqCl_FramingTypeB : CSeqCl_CommandBase, IScriptSequence
    {
        readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Type B", "Framing Type B" };
        readonly CClFramingTypeB _framingTypeB = new CClFramingTypeB();
        /// <summary>
        /// Every value of the enum is offered in the bit selection list, in declaration order.
        /// </summary>
        List<CClFramingTypeB.EType> _bitTypeValues = Enum.GetValues(typeof(CClFramingTypeB.EType)).Cast<CClFramingTypeB.EType>().Select(value => value).ToList();

        /// <summary>Initializes a new instance of the <see cref="CSeqCl_FramingTypeB" /> class.</summary>
        public CSeqCl_FramingTypeB()
        {
            // Binds to the connected coupler when one exists; this replaces the instance created
            // by the field initializer.
            _framingTypeB = CScriptPlugin.Coupler != null ? (new CClFramingTypeB(CScriptPlugin.Coupler)) : (new CClFramingTypeB());
            _framingTypeB.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>Gets or sets the type B framing.</summary>
        /// <value>The type B framing.</value>        
        [XmlElement]
        public CClFramingTypeB FramingTypeB
        {
            get
            {
                return _framingTypeB;
            }

            set
            {
                // Both the duration and the selected bit are copied so a cloned or deserialized
                // command keeps the same bit; a null value is ignored.
                if (_framingTypeB != null && value != null)
                {
                    _framingTypeB.ParameterValue = value.ParameterValue;
                    _framingTypeB.CommandType = value.CommandType;
                }
            }
        }

        /// <summary>Gets the default name.</summary>
        /// <value>The name of the default.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Framing Type B"; }
        }

        /// <summary>Gets the in parameters.</summary>
        /// <value>The in parameter.</value>        
        [XmlIgnore]
        public override string InParameter
        {
            // Duration is shown in clock cycles, e.g. "Type: X - Value: 64 clk".
            get { return "Type: " + _framingTypeB.CommandType + " - Value: " + _framingTypeB.ParameterValue + " clk"; }
        }

        /// <summary>Gets the properties.</summary>
        /// <returns>
        /// List of PropertyField items containing
        /// the properties of the CLFramingTypeB command.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Extensive drop down list initialization needed, cannot be simplified.")]
        public override IEnumerable<PropertyField> GetProperties()
        {
            var comboBoxFramingTypeB = new ComboBoxPropertyField(
                "Bit", "The bit whose duration will be changed.", PropertyHelper<CSeqCl_FramingTypeB>.GetProperty<CClFramingTypeB.EType>(t => t.FramingTypeB.CommandType), this)
                {
                    PropertyObject = FramingTypeB,
                    PossibleValues = _bitTypeValues.ToDictionary(t => t.GetDisplayName(), t => (object)t),
                    DefaultValue = FramingTypeB.CommandType
                };

            // Duration is limited in the editor to 0 to 10000 clock cycles.
            var propertyTypeBValue = new NumericUpDownField(
                "Duration", "Duration of the bit in clock cycles.", PropertyHelper<CSeqCl_FramingTypeB>.GetProperty<int>(t => t.FramingTypeB.ParameterValue), FieldType.NumericUpDown, 0, 10000, this)
                {
                    Unit = "clock cycles",
                    PropertyObject = FramingTypeB
                };

            return new List<PropertyField>
            {
                comboBoxFramingTypeB,
                propertyTypeBValue
            };
        }

        /// <summary>Determines whether this action exists within the specified coupler.</summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>
        /// True if can add FramingTypeB action, false otherwise
        /// </returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.FramingTypeB);
        }

        /// <summary>Gets the tool tip for the command.</summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get { return "Framing Type B"; }
        }

        /// <summary>Gets the description for the specified command.</summary>
        /// <value>The description.</value>
        public override string DescriptionText
        {
            get { return "Allows to change each bit duration."; }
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
            var framingTypeB = new CSeqCl_FramingTypeB
            {
                FramingTypeB = FramingTypeB
            };

            return framingTypeB;
        }

        /// <summary>Executes command using specified coupler.</summary>
        /// <param name="coupler">The current coupler to perform the command with.</param>
        /// <param name="args">The scenario arguments.</param>
        /// <param name="parent">The scenario engine.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // The stored instance is sent as is since no unit conversion applies here.
            if (!ExecuteNativeCommand(_framingTypeB, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
