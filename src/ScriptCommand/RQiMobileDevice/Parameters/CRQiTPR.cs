/*
 * Configures the power receiver emulation of a Qi mobile device coupler, either by sending one
 * preset TPR value or by sending hand-entered custom parameters: light load, Cs, Cd, Vr limits,
 * modulator type, circuit switches and FOD support. The public properties hold the command's state
 * and are serialized. GetProperties builds the editor fields bound to them; until it runs, the
 * setters only change state, because every field reference is still null. In preset mode, the TPR
 * setter and GetProperties load the preset's numbers through UpdateCustomValues so the disabled
 * fields show them. The Modulator, FodSupport and switch setters keep the switch flags, the
 * circuit set and the displayed modulator value consistent, and ExecuteNative writes either the
 * preset or the custom values to the device interface.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

using MPModel.Tools.Enums;

using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    /// <summary>
    /// Serialized state is the set of XmlElement properties. The XmlIgnore members are derived
    /// text, and the editor fields are recreated each time GetProperties runs.
    /// </summary>
    public class CRQiTPR : CAbstractCommand
    {
        #region Constants

        /// <summary>
        /// Range of the Light Load editor field, in the ohm unit that GetProperties assigns to it;
        /// the Load property itself does no clamping.
        /// </summary>
        private const double MinLoad = 3.5;
        private const double MaxLoad = 255;

        /// <summary>
        /// Range of the Cs editor field, in nanofarads.
        /// </summary>
        private const double MinCapaCs = 0.5;
        private const double MaxCapaCs = 500;

        /// <summary>
        /// Range of the Cd editor field, in nanofarads, entered with three decimals.
        /// </summary>
        private const double MinCapaCd = 0.015;
        private const double MaxCapaCd = 3;

        #endregion

        /// <summary>
        /// When true, the preset in _tpr is kept but not applied, and ExecuteNative sends the
        /// custom fields below instead of the preset.
        /// </summary>
        private bool _customTpr;

        private EQiTPR _tpr;
        /// <summary>
        /// Turns EQiTPR values into display text, both for InParameter and for the preset list that
        /// InitializeRange builds.
        /// </summary>
        private readonly EnumTypeConverter _enumTypeConverter = new EnumTypeConverter(typeof(EQiTPR));

        /// <summary>
        /// Initial custom values. Apart from _vrTarget, which starts at 0, they equal what
        /// UpdateCustomValues loads for the WPR_LL_100mA presets.
        /// </summary>
        private double _load = 32;
        private double _cs = 137;
        private double _cd = 1.6;
        private int _vrMax = 4300;
        private int _vrTarget;

        private EModulatorType _modulator = EModulatorType.ModulatorType_FODExtension;
        private readonly EnumTypeConverter _enumModulatorConverter = new EnumTypeConverter(typeof(EModulatorType));
        private readonly EnumTypeConverter _enumModSwitchConverter = new EnumTypeConverter(typeof(EQiModulationCircuits));

        /// <summary>
        /// Each flag mirrors whether one circuit is in _modSwitches. The Sw and Rcm setters update
        /// both, and UpdateCustomValues resets both together.
        /// </summary>
        private bool _sw1;
        private bool _sw2;
        private bool _sw3;
        private bool _sw4;
        private bool _sw5;
        private bool _sw6;
        private bool _sw7;
        private bool _sw8;
        private bool _sw17;
        private bool _rcm;
        /// <summary>
        /// Set of active modulation circuits; its Capacitance or Resistance becomes the displayed
        /// modulator value. UpdateCustomValues replaces it with a new instance for every preset it
        /// handles.
        /// </summary>
        private QiModulatorCircuitSwitches _modSwitches = new QiModulatorCircuitSwitches();

        private bool _fodSupport;

        /// <summary>
        /// Four-level path returned by the Arborescence property.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Qi", "Power Receiver Emulation", "Initial Parameters", "TPR" };

        /// <summary>
        /// Editor fields stay null until GetProperties creates them, so every setter checks for
        /// null before touching one.
        /// </summary>
        private ComboBoxPropertyField _tprProperty;
        private DoubleNumericUpDownField _lightLoadProperty;
        private DoubleNumericUpDownField _csProperty;
        private DoubleNumericUpDownField _cdProperty;
        private NumericUpDownField _vrMaxProperty;
        private NumericUpDownField _vrTargetProperty;
        private ComboBoxPropertyField _modulatorProperty;
        private PropertyField _modulatorlValueProperty;
        private CheckBoxPropertyField _fodProperty;

        private CheckBoxPropertyField _sw1Property;
        private CheckBoxPropertyField _sw2Property;
        private CheckBoxPropertyField _sw3Property;
        private CheckBoxPropertyField _sw4Property;
        private CheckBoxPropertyField _sw5Property;
        private CheckBoxPropertyField _sw6Property;
        private CheckBoxPropertyField _sw7Property;
        private CheckBoxPropertyField _sw8Property;
        private CheckBoxPropertyField _sw17Property;
        private CheckBoxPropertyField _rcmProperty;

        /// <summary>
        /// Display-only text built by UpdateModulatorValue. Setting it notifies the read-only text
        /// field, but only once that field exists.
        /// </summary>
        [XmlIgnore]
        public string ModulatorValue
        {
            get { return _totalValue; }
            set
            {
                _totalValue = value;

                if (_modulatorlValueProperty != null)
                    _modulatorlValueProperty.OnRaisePropertyChanged();
            }
        }

        /// <summary>
        /// Stays empty until UpdateModulatorValue runs for the first time.
        /// </summary>
        private string _totalValue = string.Empty;

        /// <summary>
        /// Enables or disables the ten switch checkboxes together. Fields that are not created yet
        /// are skipped, so when GetProperties later creates them, their state comes from _customTpr
        /// alone.
        /// </summary>
        private void EnableModSwitch(bool enable)
        {
            if (_sw1Property != null) _sw1Property.Enable = enable;
            if (_sw2Property != null) _sw2Property.Enable = enable;
            if (_sw3Property != null) _sw3Property.Enable = enable;
            if (_sw4Property != null) _sw4Property.Enable = enable;
            if (_sw5Property != null) _sw5Property.Enable = enable;
            if (_sw6Property != null) _sw6Property.Enable = enable;
            if (_sw7Property != null) _sw7Property.Enable = enable;
            if (_sw8Property != null) _sw8Property.Enable = enable;
            if (_sw17Property != null) _sw17Property.Enable = enable;
            if (_rcmProperty != null) _rcmProperty.Enable = enable;
        }

        #region Public properties

        [XmlElement]
        public bool CustomTpr
        {
            get { return _customTpr; }
            set
            {
                // Returning on an unchanged value avoids re-applying the preset below and raising
                // a redundant change event.
                if (_customTpr == value)
                    return;

                _customTpr = value;

                // The preset selector is enabled exactly when the custom fields are disabled, and
                // the other way round.
                if (_tprProperty != null)
                    _tprProperty.Enable = !value;

                if (_lightLoadProperty != null)
                    _lightLoadProperty.Enable = value;

                if (_csProperty != null)
                    _csProperty.Enable = value;

                if (_cdProperty != null)
                    _cdProperty.Enable = value;

                if (_vrMaxProperty != null)
                    _vrMaxProperty.Enable = value;

                if (_vrTargetProperty != null)
                    _vrTargetProperty.Enable = value;

                if (_modulatorProperty != null)
                    _modulatorProperty.Enable = value;

                if (_modulatorlValueProperty != null)
                    _modulatorlValueProperty.Enable = value;

                if (_fodProperty != null)
                    _fodProperty.Enable = value;

                // Switch checkboxes open only in custom mode, and then only with the FOD extension
                // modulator or with FOD support off. This is the same combination in which the
                // Modulator and FodSupport setters leave the switches free instead of forcing Rcm.
                EnableModSwitch(value && (_modulator == EModulatorType.ModulatorType_FODExtension || !_fodSupport));

                // Runs the TPR setter again. When leaving custom mode, this reloads the preset
                // over the hand-entered values and refreshes every field.
                TPR = _tpr;

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EQiTPR TPR
        {
            get { return _tpr; }
            set
            {
                // In custom mode a TPR change is only stored in _tpr, and its values are not applied.
                // This stops a preset from overwriting hand-entered values.
                if (_customTpr)
                {
                    _tpr = value;
                    return;
                }

                // UpdateCustomValues writes the backing fields directly and skips the setters, so
                // no events fire; every field below must therefore be refreshed by hand.
                _tpr = value;
                UpdateCustomValues(_tpr);
                UpdateModulatorValue();

                if (_lightLoadProperty != null)
                    _lightLoadProperty.UpdateValue();

                if (_csProperty != null)
                    _csProperty.UpdateValue();

                if (_cdProperty != null)
                    _cdProperty.UpdateValue();

                if (_vrMaxProperty != null)
                    _vrMaxProperty.UpdateValue();

                if (_vrTargetProperty != null)
                    _vrTargetProperty.UpdateValue();

                // The combo box gets its default as display text from the converter before it
                // re-reads the bound value.
                if (_modulatorProperty != null)
                {
                    _modulatorProperty.DefaultValue = _enumModulatorConverter.ConvertToString(Modulator);
                    _modulatorProperty.UpdateValue();
                }

                if (_fodProperty != null)
                    _fodProperty.UpdateValue();

                if (_sw1Property != null)
                    _sw1Property.UpdateValue();
                if (_sw2Property != null)
                    _sw2Property.UpdateValue();
                if (_sw3Property != null)
                    _sw3Property.UpdateValue();
                if (_sw4Property != null)
                    _sw4Property.UpdateValue();
                if (_sw5Property != null)
                    _sw5Property.UpdateValue();
                if (_sw6Property != null)
                    _sw6Property.UpdateValue();
                if (_sw7Property != null)
                    _sw7Property.UpdateValue();
                if (_sw8Property != null)
                    _sw8Property.UpdateValue();
                if (_sw17Property != null)
                    _sw17Property.UpdateValue();
                if (_rcmProperty != null)
                    _rcmProperty.UpdateValue();

                if (_modulatorlValueProperty != null)
                    _modulatorlValueProperty.UpdateValue();

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public double Load
        {
            get { return _load; }
            set
            {
                // Exact equality check: only a different value raises the change event. Range
                // limits are enforced only by the editor field, not here.
                if (_load == value)
                    return;

                _load = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public double Cs
        {
            get { return _cs; }
            set
            {
                if (_cs == value)
                    return;

                _cs = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public double Cd
        {
            get { return _cd; }
            set
            {
                if (_cd == value)
                    return;

                _cd = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int VrMax
        {
            get { return _vrMax; }
            set
            {
                if (_vrMax == value)
                    return;

                _vrMax = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int VrTarget
        {
            get { return _vrTarget; }
            set
            {
                // Nothing here ties VrTarget to VrMax. Every preset in UpdateCustomValues sets the
                // target below the maximum.
                if (_vrTarget == value)
                    return;

                _vrTarget = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EModulatorType Modulator
        {
            get { return _modulator; }
            set
            {
                // The check for an unchanged value means the switch reset below runs only on a
                // real change of modulator.
                if (_modulator == value)
                    return;

                _modulator = value;
                // With FOD support on, choosing switchable resistance makes Rcm the only active
                // circuit. Going through the setters keeps _modSwitches, the displayed value and
                // the checkboxes in step.
                if (_fodSupport && value == EModulatorType.ModulatorType_SwitchableResistance)
                {
                    Rcm = true;
                    Sw1 = Sw2 = Sw3 = Sw4 = Sw5 = Sw6 = Sw7 = Sw8 = Sw17 = false;
                }

                // Switch checkboxes stay editable only with the FOD extension modulator, or when
                // FOD support is off.
                EnableModSwitch(value == EModulatorType.ModulatorType_FODExtension || !_fodSupport);

                // Recomputed because both the quantity shown and its unit depend on the modulator
                // type.
                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public bool Sw1
        {
            get { return _sw1; }
            set
            {
                // Because of this guard, AddCircuit and RemoveCircuit run only when the flag
                // actually changes.
                if (_sw1 == value)
                    return;

                _sw1 = value;

                // The circuit set and the flag change together; the same pattern repeats in every
                // switch property below.
                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw1);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw1);

                // The capacitance or resistance of the new circuit set is reformatted for display
                // before observers are notified.
                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                // The checkbox is refreshed here because this setter is also called from code,
                // such as the forced reset in Modulator and FodSupport, and not only from the
                // checkbox itself.
                if (_sw1Property != null)
                    _sw1Property.UpdateValue();
            }
        }

        [XmlElement]
        public bool Sw2
        {
            get { return _sw2; }
            set
            {
                if (_sw2 == value)
                    return;

                _sw2 = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw2);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw2);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_sw2Property != null)
                    _sw2Property.UpdateValue();
            }
        }

        [XmlElement]
        public bool Sw3
        {
            get { return _sw3; }
            set
            {
                if (_sw3 == value)
                    return;

                _sw3 = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw3);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw3);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_sw3Property != null)
                    _sw3Property.UpdateValue();
            }
        }

        [XmlElement]
        public bool Sw4
        {
            get { return _sw4; }
            set
            {
                if (_sw4 == value)
                    return;

                _sw4 = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw4);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw4);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_sw4Property != null)
                    _sw4Property.UpdateValue();
            }
        }

        [XmlElement]
        public bool Sw5
        {
            get { return _sw5; }
            set
            {
                if (_sw5 == value)
                    return;

                _sw5 = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw5);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw5);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_sw5Property != null)
                    _sw5Property.UpdateValue();
            }
        }

        [XmlElement]
        public bool Sw6
        {
            get { return _sw6; }
            set
            {
                if (_sw6 == value)
                    return;

                _sw6 = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw6);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw6);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_sw6Property != null)
                    _sw6Property.UpdateValue();
            }
        }

        [XmlElement]
        public bool Sw7
        {
            get { return _sw7; }
            set
            {
                if (_sw7 == value)
                    return;

                _sw7 = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw7);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw7);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_sw7Property != null)
                    _sw7Property.UpdateValue();
            }
        }

        [XmlElement]
        public bool Sw8
        {
            get { return _sw8; }
            set
            {
                if (_sw8 == value)
                    return;

                _sw8 = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw8);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw8);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_sw8Property != null)
                    _sw8Property.UpdateValue();
            }
        }

        [XmlElement]
        public bool Sw17
        {
            get { return _sw17; }
            set
            {
                if (_sw17 == value)
                    return;

                _sw17 = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw17);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Sw17);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_sw17Property != null)
                    _sw17Property.UpdateValue();
            }
        }

        /// <summary>
        /// Rcm is the circuit that is forced on alone when FOD support meets the switchable
        /// resistance modulator.
        /// </summary>
        [XmlElement]
        public bool Rcm
        {
            get { return _rcm; }
            set
            {
                if (_rcm == value)
                    return;

                _rcm = value;

                if (value)
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Rcm);
                else
                    _modSwitches.RemoveCircuit(EQiModulationCircuits.QiMod_Rcm);

                UpdateModulatorValue();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                if (_rcmProperty != null)
                    _rcmProperty.UpdateValue();
            }
        }

        [XmlElement]
        public bool FodSupport
        {
            get { return _fodSupport; }
            set
            {
                if (_fodSupport == value)
                    return;

                _fodSupport = value;
                // Turning FOD support on while switchable resistance is selected applies the same
                // Rcm-only reset as the Modulator setter. Turning it off leaves the switches as
                // they are.
                if (value && _modulator == EModulatorType.ModulatorType_SwitchableResistance)
                {
                    Rcm = true;
                    Sw1 = Sw2 = Sw3 = Sw4 = Sw5 = Sw6 = Sw7 = Sw8 = Sw17 = false;
                }

                // Switches unlock when FOD support is off or when the FOD extension modulator is
                // selected.
                EnableModSwitch(_modulator == EModulatorType.ModulatorType_FODExtension || !value);
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Override IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            // Produces "Qi Power Receiver Emulation:TPR".
            get { return "Qi".Trim() + " Power Receiver Emulation:" + "TPR"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Summary text for the command: the literal "Custom TPR", or the preset's display
            // text.
            get { return _customTpr ? "Custom TPR" : _enumTypeConverter.ConvertToString(_tpr); }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Builds the read-only modulator text. With the FOD extension modulator it shows the
        /// circuit set's capacitance with the nanofarad unit; otherwise it shows the resistance
        /// with the ohm unit. Format N2 with the invariant culture gives two decimals and comma
        /// grouping, so 1234.5 becomes 1,234.50 on any machine culture.
        /// </summary>
        private void UpdateModulatorValue()
        {
            // Fallback when no circuit set exists: a zero value, with nF or Ω chosen by the
            // modulator type.
            if (_modSwitches == null)
            {
                ModulatorValue = "0 " + (_modulator == EModulatorType.ModulatorType_FODExtension ? "nF" : "Ω");
                return;
            }

            if (_modulator == EModulatorType.ModulatorType_FODExtension)
                ModulatorValue = _modSwitches.Capacitance.ToString("N2", CultureInfo.InvariantCulture) +
                                 CMeasureUnitValues.NanoFarad;
            else
                ModulatorValue = _modSwitches.Resistance.ToString("N2", CultureInfo.InvariantCulture) +
                                 CMeasureUnitValues.Ohms;
        }

        /// <summary>
        /// Loads one preset's parameters straight into the backing fields, with no setters, events
        /// or field refresh, so callers must refresh afterwards. FOD support is cleared first and
        /// set again only by the presets that enable it. An enum value with no case here only
        /// clears FOD support and leaves every other field as it was.
        /// </summary>
        private void UpdateCustomValues(EQiTPR tpr)
        {
            _fodSupport = false;
            switch (tpr)
            {
                // The 92 mm preset is the 75 mm preset plus FOD support: it sets the flag, then
                // jumps to the 75 mm case for the shared values.
                case EQiTPR.QiTPR_FULL_92mm:
                    {
                        _fodSupport = true;
                        goto case EQiTPR.QiTPR_FULL_75mm;
                    }
                case EQiTPR.QiTPR_FULL_75mm:
                    {
                    _load = 32;
                    _vrMax = 7200;
                    _vrTarget = 7000;
                    _cs = 82;
                    _cd = 1;

                    // Each preset builds a fresh circuit set holding exactly the one circuit whose
                    // flag it sets true, so the flags and _modSwitches agree.
                    _modulator = EModulatorType.ModulatorType_SwitchableResistance;
                    _modSwitches = new QiModulatorCircuitSwitches();
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw6);

                    _rcm = _sw17 = _sw8 = _sw7 = _sw5 = _sw4 = _sw3 = _sw2 = _sw1 = false;
                    _sw6 = true;
                        break;
                    }
                // Both sizes of the 100 mA WPR_LL preset share one set of values, and FOD support
                // stays off.
                case EQiTPR.QiTPR_WPR_LL_100mA_75mm:
                case EQiTPR.QiTPR_WPR_LL_100mA_92mm:
                    {
                    _load = 32;
                    _vrMax = 4300;
                    _vrTarget = 4200;
                    _cs = 137;
                    _cd = 1.6;

                    _modulator = EModulatorType.ModulatorType_FODExtension;
                    _modSwitches = new QiModulatorCircuitSwitches();
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw3);

                    _rcm = _sw17 = _sw8 = _sw7 = _sw6 = _sw5 = _sw4 = _sw2 = _sw1 = false;
                    _sw3 = true;
                        break;
                    }
                case EQiTPR.QiTPR_WPR_LL_200mA_75mm:
                    {
                    _load = 127;
                    _vrMax = 4300;
                    _vrTarget = 4200;
                    _cs = 56;
                    _cd = 0.82;

                    _modulator = EModulatorType.ModulatorType_FODExtension;
                    _modSwitches = new QiModulatorCircuitSwitches();
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw4);

                    _rcm = _sw17 = _sw8 = _sw7 = _sw6 = _sw5 = _sw3 = _sw2 = _sw1 = false;
                    _sw4 = true;
                        break;
                    }
                case EQiTPR.QiTPR_WPR_LL_600mA_43mm:
                    {
                    _load = 255;
                    _vrMax = 7700;
                    _vrTarget = 7500;
                    _cs = 11.6;
                    _cd = 0.12;

                    _modulator = EModulatorType.ModulatorType_FODExtension;
                    _modSwitches = new QiModulatorCircuitSwitches();
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw4);

                    _rcm = _sw17 = _sw8 = _sw7 = _sw6 = _sw5 = _sw3 = _sw2 = _sw1 = false;
                    _sw4 = true;
                        break;
                    }
                case EQiTPR.QiTPR_WPR_LL_1000mA_43mm:
                    {
                    _load = 32;
                    _vrMax = 5200;
                    _vrTarget = 5000;
                    _cs = 159;
                    _cd = 2.2;

                    _modulator = EModulatorType.ModulatorType_FODExtension;
                    _modSwitches = new QiModulatorCircuitSwitches();
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw3);

                    _rcm = _sw17 = _sw8 = _sw7 = _sw6 = _sw5 = _sw4 = _sw2 = _sw1 = false;
                    _sw3 = true;
                        break;
                    }
                // The only preset that selects circuit Sw17, together with the switchable
                // resistance modulator.
                case EQiTPR.QiTPR_WPT_Base_in_dct:
                    {
                    _load = 28.7;
                    _vrMax = 9000;
                    _vrTarget = 8500;
                    _cs = 137;
                    _cd = 1.6;

                    _modulator = EModulatorType.ModulatorType_SwitchableResistance;
                    _modSwitches = new QiModulatorCircuitSwitches();
                    _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw17);

                    _rcm = _sw8 = _sw7 = _sw6 = _sw5 = _sw4 = _sw3 = _sw2 = _sw1 = false;
                    _sw17 = true;
                        break;
                    }
                // Same pattern as the 92 mm full preset: FOD support is set, then the 75 mm values
                // are reached through goto.
                case EQiTPR.QiTPR_FULL_100mA_92mm_3x4_T4_N14:
                    {
                        _fodSupport = true;
                        goto case EQiTPR.QiTPR_FULL_100mA_75mm_3x4_T4_N14;
                    }
                case EQiTPR.QiTPR_FULL_100mA_75mm_3x4_T4_N14:
                // The 500 mA preset shares these values. It enters directly, not through the goto,
                // so FOD support stays off.
                case EQiTPR.QiTPR_FULL_500mA_75mm_5x5_T3P5_N16:
                    {
                        _load = 100;
                        _vrMax = 5200;
                        _vrTarget = 5000;
                        _cs = 159;
                        _cd = 2.2;

                        _modulator = EModulatorType.ModulatorType_SwitchableResistance;
                        _modSwitches = new QiModulatorCircuitSwitches();
                        _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw6);

                        _rcm = _sw17 = _sw8 = _sw7 = _sw5 = _sw4 = _sw3 = _sw2 = _sw1 = false;
                        _sw6 = true;
                        break;
                    }

                // Sets FOD support inline instead of through goto, and pairs the FOD extension
                // modulator with Sw3.
                case EQiTPR.QiTPR_FULL_7W_191w_5thImp_38mm_5x5_T1p5_N14:
                    {
                        _fodSupport = true;
                        
                        _load = 42;
                        _vrMax = 6100;
                        _vrTarget = 5800;
                        _cs = 161;
                        _cd = 2.2;

                        _modulator = EModulatorType.ModulatorType_FODExtension;
                        _modSwitches = new QiModulatorCircuitSwitches();
                        _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw3);

                        _rcm = _sw17 = _sw8 = _sw7 = _sw6 = _sw5 = _sw4 = _sw2 = _sw1 = false;
                        _sw3 = true;
                        break;
                    }

                // Two presets share these values, with FOD support on and Rcm as the only circuit.
                case EQiTPR.QiTPR_FULL_10W_191w_5thImp_38mm_T1P5_N18:
                case EQiTPR.QiTPR_FULL_15W_Full_46mm_T1P5_N16_Bussman_10a_Fuse:
                    {
                        _fodSupport = true;
                        _load = 96;
                        _vrMax = 12600;
                        _vrTarget = 12000;
                        _cs = 56;
                        _cd = 0.75;

                        _modulator = EModulatorType.ModulatorType_SwitchableResistance;
                        _modSwitches = new QiModulatorCircuitSwitches();
                        _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Rcm);

                        _sw1 = _sw2 = _sw3 = _sw4 = _sw5 = _sw6 = _sw7 = _sw8 = _sw17 = false;
                        _rcm = true;
                        break;
                    }

                case EQiTPR.QiTPR_FULL_MA10_5thImp192W_46mm_2x5_T1p5_N14:
                    {
                        _fodSupport = true;
                        _load = 100;
                        _vrMax = 12600;
                        _vrTarget = 12000;
                        _cs = 49;
                        _cd = 0.6;

                        _modulator = EModulatorType.ModulatorType_SwitchableResistance;
                        _modSwitches = new QiModulatorCircuitSwitches();
                        _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Rcm);

                        _sw1 = _sw2 = _sw3 = _sw4 = _sw5 = _sw6 = _sw7 = _sw8 = _sw17 = false;
                        _rcm = true;
                        break;
                    }

                case EQiTPR.QiTPR_FULL_20W_Full_70mm_T1p5_N18:
                    {
                        _fodSupport = true;
                        _load = 120;
                        _vrMax = 12600;
                        _vrTarget = 12000;
                        _cs = 110;
                        _cd = 1.6;

                        _modulator = EModulatorType.ModulatorType_FODExtension;
                        _modSwitches = new QiModulatorCircuitSwitches();
                        _modSwitches.AddCircuit(EQiModulationCircuits.QiMod_Sw3);

                        _rcm = _sw17 = _sw8 = _sw7 = _sw6 = _sw5 = _sw4 = _sw2 = _sw1 = false;
                        _sw3 = true;

                        break;
                    }
            }

        }

        /// <summary>
        /// Creates the editor fields, each bound through a PropertyHelper expression to one
        /// property of this command, and stores them so the setters can refresh them later. The
        /// custom fields start enabled only in custom mode, and the preset selector only outside
        /// it.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var customTpr = new CheckBoxPropertyField("Custom TPR", "Enter manually TPR antenna characteristics", PropertyHelper<CRQiTPR>.GetProperty(t => t.CustomTpr), this, this);
            _tprProperty = new ComboBoxPropertyField("TPR", "Select the TPR antenna, and reset all parameters", PropertyHelper<CRQiTPR>.GetProperty(t => t.TPR), this) { Enable = !_customTpr };

            // InitializeRange returns early while the modulator field does not exist yet. The
            // second call, made after the modulator field is created, fills both value lists.
            InitializeRange();

            _lightLoadProperty = new DoubleNumericUpDownField("Light Load", "Initial load value", PropertyHelper<CRQiTPR>.GetProperty(t => t.Load), FieldType.DoubleNumericUpDown, MinLoad, MaxLoad, 1, this) { Unit = CMeasureUnitValues.Ohms, Enable = _customTpr };
            _csProperty = new DoubleNumericUpDownField("Cs", "Cs resonant capacitance", PropertyHelper<CRQiTPR>.GetProperty(t => t.Cs), FieldType.DoubleNumericUpDown, MinCapaCs, MaxCapaCs, 3, this) { Unit = CMeasureUnitValues.NanoFarad, Enable = _customTpr };
            _cdProperty = new DoubleNumericUpDownField("Cd", "Cd resonant capacitance", PropertyHelper<CRQiTPR>.GetProperty(t => t.Cd), FieldType.DoubleNumericUpDown, MinCapaCd, MaxCapaCd, 3, this) { Unit = CMeasureUnitValues.NanoFarad, Enable = _customTpr };

            // The Vr limits accept any positive int, in millivolts.
            _vrMaxProperty = new NumericUpDownField("Max Vr", "Maximum Vr value. Used to determine the Signal Strength value.", PropertyHelper<CRQiTPR>.GetProperty(t => t.VrMax), FieldType.NumericUpDown, 1, int.MaxValue, this) { Unit = CMeasureUnitValues.Millivolt, Enable = _customTpr };
            _vrTargetProperty = new NumericUpDownField("Vr Target", "Targeted Vr value.", PropertyHelper<CRQiTPR>.GetProperty(t => t.VrTarget), FieldType.NumericUpDown, 1, int.MaxValue, this) { Unit = CMeasureUnitValues.Millivolt, Enable = _customTpr };

            _modulatorProperty = new ComboBoxPropertyField("Modulator type", "Modulator circuit", PropertyHelper<CRQiTPR>.GetProperty(t => t.Modulator), this) { Enable = _customTpr };
            InitializeRange();
            _fodProperty = new CheckBoxPropertyField("FOD support", "FOD extension supported", PropertyHelper<CRQiTPR>.GetProperty(t => t.FodSupport), this, this) { Enable = _customTpr };
            _modulatorlValueProperty = new StringTextBoxPropertyField("Modulator: ", "Modulator switches value",
                PropertyHelper<CRQiTPR>.GetProperty(t => t.ModulatorValue), FieldType.UnmodifiableTextBlock, this)
            { Enable = _customTpr };

            _sw1Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw1), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw1), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw1), this) { Enable = _customTpr };
            _sw2Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw2), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw2), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw2), this) { Enable = _customTpr };
            _sw3Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw3), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw3), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw3), this) { Enable = _customTpr };
            _sw4Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw4), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw4), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw4), this) { Enable = _customTpr };
            _sw5Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw5), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw5), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw5), this) { Enable = _customTpr };
            _sw6Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw6), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw6), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw6), this) { Enable = _customTpr };
            _sw7Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw7), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw7), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw7), this) { Enable = _customTpr };
            _sw8Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw8), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw8), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw8), this) { Enable = _customTpr };
            _sw17Property = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw17), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Sw17), PropertyHelper<CRQiTPR>.GetProperty(t => t.Sw17), this) { Enable = _customTpr };
            _rcmProperty = new CheckBoxPropertyField(_enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Rcm), _enumModSwitchConverter.ConvertToString(EQiModulationCircuits.QiMod_Rcm), PropertyHelper<CRQiTPR>.GetProperty(t => t.Rcm), this) { Enable = _customTpr };

            // In preset mode, the backing fields are reloaded from _tpr so the disabled fields
            // show the preset's numbers and not earlier custom ones.
            if (!_customTpr)
                UpdateCustomValues(_tpr);
            // Computed after the reload so the text matches the circuit set now in place.
            UpdateModulatorValue();
            // The returned order differs from the creation order: FOD support comes before the
            // modulator type.
            return new List<PropertyField>
			{
			    customTpr, _tprProperty, _lightLoadProperty, _csProperty, _cdProperty, _vrMaxProperty, _vrTargetProperty, 
                _fodProperty, _modulatorProperty, _modulatorlValueProperty, 
                _sw1Property, _sw2Property, _sw3Property, _sw4Property, _sw5Property, _sw6Property, _sw7Property, _sw8Property, _sw17Property, _rcmProperty
			};
        }

        /// <summary>
        /// True only when a coupler is given and its Qi mobile device interface is an
        /// IRQiMobileDevice.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            var protoTester = coupler.GetProtocolInterface(EProtocolInterface.ProtocolQiMobileDevice) as IRQiMobileDevice;
            return (protoTester != null);
        }

        public override string ToolTipText
        {
            get { return "Select the TPR"; }
        }

        public override string DescriptionText
        {
            get { return "Select the TPR antenna, and reset all parameters.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Fills the modulator combo box with every EModulatorType value that has display text,
        /// keyed by that text. The list stays empty when there is no global coupler or when it
        /// lacks the Qi mobile device interface. Two values with the same text would make
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private void InitializeModulator(EModulatorType defaultMod)
        {
            if (_modulatorProperty == null)
                return;

            var mods = new Dictionary<string, object>();
            if (CScriptPlugin.Coupler != null)
            {
                var protoTester = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.ProtocolQiMobileDevice) as IRQiMobileDevice;
                if (protoTester != null)
                {
                    foreach (var mod in (EModulatorType[])Enum.GetValues(typeof(EModulatorType)))
                    {
                        string text = _enumModulatorConverter.ConvertToString(mod);
                        if (!string.IsNullOrEmpty(text))
                            mods.Add(text, mod);
                    }
                }
            }
            _modulatorProperty.PossibleValues = mods;
            _modulatorProperty.DefaultValue = defaultMod;
        }

        /// <summary>
        /// Fills the TPR combo box with the presets the global coupler reports as supported, keyed
        /// and sorted by display text, then fills the modulator list. Without a coupler or the Qi
        /// interface, both lists end up empty.
        /// </summary>
        private void InitializeRange()
        {
            if (_tprProperty == null || _modulatorProperty == null)
                return;

            // possible tpr values
            var tprs = new Dictionary<string, object>();
            if (CScriptPlugin.Coupler != null)
            {
                var protoTester = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.ProtocolQiMobileDevice) as IRQiMobileDevice;
                if (protoTester != null)
                {
                    var list = new Dictionary<string, object>();
                    // The explicit cast requires the global coupler to be a CouplerContactless
                    // once it has the Qi interface; any other type throws InvalidCastException.
                    foreach (var qiTpr in ((MPSDK.Coupler.CouplerType.CouplerContactless)CScriptPlugin.Coupler).QiFeatureSupported.SupportedTprList)
                    {
                        string text = _enumTypeConverter.ConvertToString(qiTpr);
                        if (!string.IsNullOrEmpty(text))
                            list.Add(text, qiTpr);
                    }

                    // Entries are added in ascending order of display text; values with empty text
                    // were already dropped.
                    foreach (KeyValuePair<string, object> kvp in list.OrderBy(pair => pair.Key))
                        tprs.Add(kvp.Key, kvp.Value);
                }
            }
            _tprProperty.PossibleValues = tprs;

            InitializeModulator(_modulator);
        }

        /// <summary>
        /// Backing fields are copied directly, but the switches go through their setters so that
        /// the copy's own circuit set, newly created by the field initializer, receives the
        /// matching circuits. Initializers run in written order, so _modulator is set before the
        /// setters format text, and _totalValue, assigned last, replaces whatever text they
        /// produced. The copy's editor fields stay null.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var copy = new CRQiTPR
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,

                _customTpr = _customTpr,
                _tpr = _tpr,
                _load = _load,
                _cs = _cs,
                _cd = _cd,
                _vrMax = _vrMax,
                _vrTarget = _vrTarget,
                _fodSupport = _fodSupport,
                _modulator = _modulator,
                Sw1 = _sw1,
                Sw2 = _sw2,
                Sw3 = _sw3,
                Sw4 = _sw4,
                Sw5 = _sw5,
                Sw6 = _sw6,
                Sw7 = _sw7,
                Sw8 = _sw8,
                Sw17 = _sw17,
                Rcm = _rcm,
                _totalValue = _totalValue
            };
            return copy;

        }

        /// <summary>
        /// Runs the base command first, then writes the settings to the coupler's Qi mobile device
        /// interface. The direct cast assumes that interface exists, which Exists checks; a wrong
        /// type throws InvalidCastException, and a missing interface throws NullReferenceException
        /// at the first call.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var modulator = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.ProtocolQiMobileDevice);

            // In preset mode only the TPR value is sent, and the stored custom values are ignored.
            if (_customTpr)
            {
                // Custom mode is selected on the device, with the FOD flag, before the individual
                // values are written.
                modulator.SelectCustomTpr(_fodSupport);

                // The doubles are narrowed to float for the device interface.
                modulator.LightLoad = (float)_load;
                modulator.Cs = (float)_cs;
                modulator.Cd = (float)_cd;
                modulator.VrMax = _vrMax;
                modulator.VrTarget = _vrTarget;
                modulator.Modulation = _modulator;
                // The mask is built from the boolean flags, not from _modSwitches. Starting at
                // zero means no circuit is active when every flag is false. For example, _sw3 and
                // _rcm both true give QiMod_Sw3 | QiMod_Rcm.
                var circuits = (EQiModulationCircuits)0;
                {
                    if (_sw1) circuits |= EQiModulationCircuits.QiMod_Sw1;
                    if (_sw2) circuits |= EQiModulationCircuits.QiMod_Sw2;
                    if (_sw3) circuits |= EQiModulationCircuits.QiMod_Sw3;
                    if (_sw4) circuits |= EQiModulationCircuits.QiMod_Sw4;
                    if (_sw5) circuits |= EQiModulationCircuits.QiMod_Sw5;
                    if (_sw6) circuits |= EQiModulationCircuits.QiMod_Sw6;
                    if (_sw7) circuits |= EQiModulationCircuits.QiMod_Sw7;
                    if (_sw8) circuits |= EQiModulationCircuits.QiMod_Sw8;
                    if (_sw17) circuits |= EQiModulationCircuits.QiMod_Sw17;
                    if (_rcm) circuits |= EQiModulationCircuits.QiMod_Rcm;
                }

                modulator.ModulationCircuit = circuits;
            }
            else
                modulator.TPR = _tpr;
        }
        #endregion
    }
}
