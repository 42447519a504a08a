/*
 * Selects the coupler's modulation generation mode through the ISO 14443 interface, with Fast as
 * the default. The combo box of modes comes from a static dictionary that Exists rebuilds from the
 * coupler's supported modes. GetProperties therefore needs Exists to have run first, and the list
 * is shared by every instance. When the script runs, the selected enumeration value is passed to
 * the coupler as an int.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using CouplerContactless = MPSDK.Coupler.CouplerType.CouplerContactless;

namespace LanraRa.ScriptCommand.R14443
{
    /// SelectModulationGeneration Command
    /// EMVCO 2.6 & EMVCO 3.1
    /// SLtest 2.0
    public class SelectModulationGeneration : CAbstractCommand, IScriptCommand
    {
        #region members
        private readonly string[] _arborescence = new[]
                                                     {
                                                         "Contactless Common",                                                         
                                                         "Select Modulation Generation"
                                                     };

        #endregion
        /// <summary>
        /// Static and shared by all instances: it maps each mode's display name to the boxed
        /// enumeration value, is null until Exists first runs, and is replaced by each later call.
        /// </summary>
        private static Dictionary<string, Object> _possibleModulationGenaration;
        /// <summary>
        /// Starts as Fast in the constructor.
        /// </summary>
        private EModulationGeneration _selectedModulationGeneration;

        #region Constructors
        public SelectModulationGeneration()
        {
            _selectedModulationGeneration = EModulationGeneration.Fast;
        }
        #endregion

        /// <summary>
        /// A null coupler returns silently, but a coupler without the ISO 14443 interface throws.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            if (coupler == null)
                return;
            IR14443 r14443 = coupler.GetProtocolInterface(EProtocolInterface.Iso14443_TypeA) as IR14443;
            if (r14443 == null)
            {
                throw new Exception("This coupler is not able to Selected Modulation Generation");
            }

            // The enumeration is sent as its underlying integer value.
            r14443.SelectModulationGeneration((int)SelectedModulationGeneration);
        }

        public override string DefaultName
        {
            get { return ("Contactless Common".Trim()) + ":Select Modulation Generation"; }
        }

        public override string InParameter
        {
            get
            {
                return "Generation mode: " + SelectedModulationGeneration.Name();
            }
        }

        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ToolTipText
        {
            get
            {
                return "Select the customizable modulation mode or the classical linear mode.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Select the customizable modulation mode or the classical linear mode.";
            }
        }
         
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Only the selected mode is copied; the name and expected return code are not set on the
        /// clone.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            SelectModulationGeneration cloned = new SelectModulationGeneration
            {
                SelectedModulationGeneration = _selectedModulationGeneration
            };
            return cloned;
        }

        public EModulationGeneration SelectedModulationGeneration
        {
            get
            {
                return _selectedModulationGeneration;
            }
            set
            {
                // The event fires only when the mode actually changes.
                if (_selectedModulationGeneration != value)
                {
                    _selectedModulationGeneration = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// As a side effect, it rebuilds the shared mode dictionary from this coupler before
        /// reporting its capability flag. ToDictionary throws if two supported modes have the same
        /// display name.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            CouplerContactless couplerC2C = coupler as CouplerContactless;
            if (couplerC2C == null)
                return false;

            // Keys come from Name(), the same text that InParameter shows for the selected mode.
            _possibleModulationGenaration = couplerC2C.MeasurementFeatureSupported.SupportedModulationGeneration.ToDictionary(t => t.Name(),
                                                                                       t => (Object)t);
            return couplerC2C.MeasurementFeatureSupported.SelectModulationGenerationAvalaible;
        }

        /// <summary>
        /// The combo box uses the shared dictionary as it stands; before any call to Exists its
        /// PossibleValues is null.
        /// </summary>
        public override IEnumerable<ScriptCommand.PropertyParameters.PropertyField> GetProperties()
        {
            return new List<ScriptCommand.PropertyParameters.PropertyField> { 
                    new ScriptCommand.PropertyParameters.ComboBoxPropertyField("Mode: ", "Select the customizable modulation mode", 
                                               PropertyParameters.PropertyHelper<SelectModulationGeneration>.GetProperty(t => t.SelectedModulationGeneration),
                                               this) {PossibleValues = _possibleModulationGenaration, DefaultValue = this.SelectedModulationGeneration},
            };
        }
    }
}
