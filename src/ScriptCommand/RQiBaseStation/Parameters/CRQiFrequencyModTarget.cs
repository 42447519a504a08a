using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
    
namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// This classe wrap CRQiFrequencyModTarget command.
    /// </summary>
    public class CRQiFrequencyModTarget : CAbstractCommand
    {
        #region Fields

        /// <summary>
        /// Created by GetProperties and filled by InitializeRange, so it stays null until the
        /// property grid has been built.
        /// </summary>
        private ComboBoxPropertyField _modTargetProperty;

        /// <summary>
        /// Default target used when a new step is created and the XML holds no ModTarget element.
        /// </summary>
        private EQiModFrequencyTarget _modTarget = EQiModFrequencyTarget.OperatingFrequency;

        private readonly EnumTypeConverter _enumTypeConverter =
            new EnumTypeConverter(typeof(EQiModFrequencyTarget));

        private readonly string[] _arborescence = { "Qi", "Power Transmitter Emulation", "Initial Parameters", "Modulation Frequency" };

        #endregion

        #region Properties

        [XmlElement]
        public EQiModFrequencyTarget ModTarget
        {
            get { return _modTarget; }
            set
            {
                // Returning on an unchanged value avoids raising a UI refresh when the same value
                // is assigned again, as happens during XML load and cloning.
                if (_modTarget == value) return;

                _modTarget = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Modulation Frequency"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // The step block shows the converter's display text for the target, not the enum
                // identifier.
                return _enumTypeConverter.ConvertToString(_modTarget);
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field is rebuilt on every call, and the next line fills its choices, so the list
            // always reflects the coupler that is current at that moment.
            _modTargetProperty = new ComboBoxPropertyField("Modulation Frequency", "Set modulation frequency target",
                                                PropertyHelper<CRQiFrequencyModTarget>.GetProperty(t => t.ModTarget), this);

            InitializeRange();

            var properties = new List<PropertyField> { _modTargetProperty };
            return properties;
        }

        #region Actions
        /// <summary>
        /// Test if command match with the ConnectionString.
        /// Overiden from <see cref="IScriptCommand"/>.
        /// </summary>
        /// <param name="coupler">The tester's coupler</param>
        /// <returns>Returns true if command match with the connectionString given in parameter.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            // The step is offered only when the coupler exposes a base-station interface of the
            // expected type.
            return (coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation != null);
        }

        /// <summary>
        /// Gets the tooltip text. This information is display on step block.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText { get { return "Modulation Frequency Target"; } }

        /// <summary>
        /// Gets the description text. This information is display on a tooltip in the toolbar.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get { return "Set modulation frequency target.\nThis command should be called before starting the charging loop"; }
        }

        /// <summary>
        /// Gets the arborescence of the command in the tree view.
        /// </summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence { get { return _arborescence; } }

        #endregion

        /// <summary>
        /// Initialize ranges of properties
        /// </summary>
        private void InitializeRange()
        {
            // Guards a call made before GetProperties has created the combo box.
            if (_modTargetProperty == null)
            {
                return;
            }
            var item = new Dictionary<string, object>();
            // With no coupler, or no base-station interface, the dictionary stays empty and the
            // combo box offers no choices.
            if (CScriptPlugin.Coupler != null)
            {
                var baseStation = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
                if (baseStation != null)
                {
                    foreach (EQiModFrequencyTarget target in Enum.GetValues(typeof(EQiModFrequencyTarget)))
                    {
                        String value = _enumTypeConverter.ConvertToString(target);
                        // Enum values whose converter text is null or empty are left out of the
                        // list. Two values that share the same text would make Add throw.
                        if (!String.IsNullOrEmpty(value))
                        {
                            item.Add(value, target);
                        }
                    }
                }
            }
                       
            // The dictionary is assigned even when empty, which clears any choices left from an
            // earlier coupler.
            _modTargetProperty.PossibleValues = item;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CRQiFrequencyModTarget();
            command.ExpectedReturnCode = ExpectedReturnCode;
            command.Name = Name;

            // Goes through the property setter, so the clone raises its own description-changed
            // event.
            command.ModTarget = _modTarget;

            return command;

        }

        /// <summary>
        /// Executes the native.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent">The parent.</param>
        public override void ExecuteNative(ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);


            // Direct cast: this relies on Exists having accepted this coupler. A coupler without
            // the interface fails here with an exception instead of skipping the step.
            var baseStation = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation);
            baseStation.FrequencyModulationTarget = _modTarget;
        }

    }


}
