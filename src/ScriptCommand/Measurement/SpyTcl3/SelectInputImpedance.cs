/*
 * Lets a script pick one of two analog input impedances and applies it to a coupler. GetProperties
 * builds a combo box bound by reflection to SelectedInputImpedance. Each assignment to that
 * property raises a description-changed event and then rewrites the combo box description, but the
 * rewrite only works once GetProperties has created the field. Exists limits the command to
 * contactless couplers that report the impedance as selectable. ExecuteNative gets the misc
 * protocol interface and sends the stored value.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using Annotations = LanraRa.Annotations;

#endregion

namespace LanraRa.ScriptCommand.Measurement.SpyTcl3
{
    [Annotations.UsedImplicitly]
    public class SelectInputImpedance : CAbstractCommand, IScriptCommand
    {
        #region Fields

        private ComboBoxPropertyField _impedanceField;
        private EAnalogInImpedance _selectedInputImpedance;
        /// <summary>
        /// Category path returned by Arborescence. The same array instance is handed out on every
        /// call, so a caller that edits it changes it for this command.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Miscellaneous", "Select Analog IN impedance" };

        #endregion

        #region CTor

        public SelectInputImpedance()
        {
            // Goes through the setter, so the description event fires. _impedanceField is still
            // null here, so UpdateImpedanceDescription returns without doing anything.
            SelectedInputImpedance = EAnalogInImpedance.Ohm50;
        }

        #endregion 

        #region Public properties

        public override string DefaultName
        {
            get { return "Select Analog IN impedance"; }
        }

        public override string InParameter
        {
            // Summary text built from the display name, for example "Input impedance = " followed
            // by the name GetName returns for Ohm50.
            get { return  "Input impedance = " + AnalogInImedanceHelper.GetName(SelectedInputImpedance); }
        }

        public override string OutParameter
        {
            get { return string.Empty; }
        }


        public override string ToolTipText
        {
            get { return "Select the impedance of the Analog IN connector."; }
        }

        public override string DescriptionText
        {
            get { return "Switch the impedance of the Analog IN connector.\r\nImportant note: switch this value carefully. If communication errors between the MP500 and the device under test happen using the 50 Ω impedance, switch back to 1 MΩ (default value)"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Copies only the impedance. The clone has no field of its own until its own GetProperties
        /// call.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            return new SelectInputImpedance
            {
                SelectedInputImpedance = SelectedInputImpedance,
            };
        }

        public EAnalogInImpedance SelectedInputImpedance
        {
            get { return _selectedInputImpedance; }
            // There is no equality check, so assigning the current value still raises the event
            // and refreshes the field description.
            set
            {
                _selectedInputImpedance = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                UpdateImpedanceDescription();
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Only these two values are offered. ToDictionary keys them by display name, so two
            // values with the same name would make it throw ArgumentException.
            var possibleValues = new List<EAnalogInImpedance>{ EAnalogInImpedance.Ohm50, EAnalogInImpedance.Mohm1 };

            // Each call replaces _impedanceField, so the setter updates the description of the
            // most recently built field only.
            _impedanceField = new ComboBoxPropertyField("Impedance:", "", PropertyHelper<SelectInputImpedance>.GetProperty((t) => t.SelectedInputImpedance), this)
             {
                 PossibleValues = possibleValues.ToDictionary(t => AnalogInImedanceHelper.GetName(t), t => (object)t),
                 DefaultValue = SelectedInputImpedance
             };

            return new List<PropertyField> { _impedanceField };
        }

        public override bool Exists(ICoupler coupler)
        {
            var couplerContactless = coupler as CouplerContactless;

            // A null coupler also returns false here, because the as-cast yields null.
            if (couplerContactless == null || couplerContactless.AnalogInImpedanceSelectable == false)
            {
                return false;
            }
            return true;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A null coupler is ignored rather than reported.
            if (coupler == null)
            {
                return;
            }
            var iMisc = coupler.GetProtocolInterface(EProtocolInterface.TclMisc) as IRMisc;

            if (iMisc == null)
            {
                // Thrown when the coupler has no misc interface or that interface is not an
                // IRMisc.
                throw new Exception("This coupler is not able to selec the impedance measurement");
            }

            iMisc.SelectInputImpedanceAnalogIn(SelectedInputImpedance);
        }

        #endregion Public properties

        #region Private methods

        private void UpdateImpedanceDescription()
        {
            // GetProperties has not run yet, so there is no field to describe.
            if (_impedanceField == null)
            {
                return;
            }

            var description = string.Format("The impedance of the Analog IN connector is set to {0}", AnalogInImedanceHelper.GetName(_selectedInputImpedance));

            _impedanceField.Description = description;
        }

        #endregion
    }
}
