/*
 * Adds a select-vertical-range action to the contactless sequencer so the user can pick the
 * voltmeter range for analog acquisition. The command owns one SelectVoltmeterRange instance for
 * its whole life. The XML-bound property only copies Range into that instance, the editor binds to
 * SelectedRange, and changes reach the displayed description through the base class's change
 * handler. The editor's choices come from a static list that Exists fills from the coupler, so
 * GetProperties offers only the current range until Exists has succeeded on some instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using MPSDK.Coupler.CouplerType;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class SeqCl_SelectVoltmeterRange : CSeqCl_CommandBase,IScriptCommand,IScriptSequence
    {
        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Common", "Vertical range" };

        public SeqCl_SelectVoltmeterRange()
        {
            // Uses the plugin's current coupler when there is one; the action's PropertyChanged is
            // wired to refresh the description.
            var coupler = CScriptPlugin.Coupler;
            _selectVoltmeterRange = coupler != null ? new SelectVoltmeterRange(coupler) : new SelectVoltmeterRange();
            _selectVoltmeterRange.PropertyChanged += parameter_PropertyChanged;
            
        }

        /// <summary>
        /// Readonly so the event subscription made in the constructor stays attached; the setter
        /// below copies into this instance instead of replacing it.
        /// </summary>
        private readonly SelectVoltmeterRange _selectVoltmeterRange;

        [XmlElement]
        public SelectVoltmeterRange SelectVoltmeterRange
        {
            get
            {
                return _selectVoltmeterRange;

            }

            set
            {
                // A null incoming value, or a null current instance, is ignored, and only Range is
                // copied from the incoming object.
                if (_selectVoltmeterRange != null && value != null)
                {
                    _selectVoltmeterRange.Range = value.Range;

                }
            }
        }

        [XmlIgnore]
        public EVoltRange SelectedRange { 
            get { return SelectVoltmeterRange.Range; }

            [UsedImplicitly]
            set {
                // Only a real change updates the action, raises the description event and rewrites
                // the combo box description.
                if (SelectVoltmeterRange.Range != value)
                {
                    SelectVoltmeterRange.Range = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                    UpdateRangeDescription();
                }
            }
        }
        /// <summary>
        /// Static, so every instance shares it and each successful Exists call overwrites it.
        /// </summary>
        private static List<EVoltRange> _availableRanges;

        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Vertical range"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "Vertical Range = " + VoltRangeHelper.GetName(SelectedRange);
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            bool temp = Exists(coupler,ESeqAction.SelectVertRange);
            if(temp)
            {
                // The coupler is cast to CouplerContactless to read its supported voltage ranges.
                // DirectCapaCoupling is then taken out of the offered choices, and List.Remove
                // drops only its first occurrence.
                _availableRanges = ((CouplerContactless)coupler).MeasurementFeatureSupported.SupportedVoltRange;
                if(_availableRanges.Contains(EVoltRange.DirectCapaCoupling))
                    _availableRanges.Remove(EVoltRange.DirectCapaCoupling);
            }
            return temp;
        }

        public override string ToolTipText
        {
            get { return "Set the vertical range in volt of the analog acquisition"; }
        }

        
        private ComboBoxPropertyField _rangeField = null;

        public override string DescriptionText
        {
            get
            {
                return 
                    "Select the vertical range of the analog acquisition." + "\r\n" +
                    "Important notes:" + "\r\n" +
                    "\t" + "-The device must be calibrated in order to have the analog capture expressed in volt." + "\r\n" +
                    "\t" + "-The analog capture in volt and the measurements based on this capture use the 'Analog IN' channel. ";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            _rangeField = new ComboBoxPropertyField(
                "Vertical range:", "",
                PropertyHelper<SeqCl_SelectVoltmeterRange>.GetProperty(
                    t => t.SelectedRange),
                this)
            {
                PossibleValues =
                    (_availableRanges ?? new List<EVoltRange> { SelectedRange }).ToDictionary(t => VoltRangeHelper.GetName(t), t => (object)t),
                DefaultValue = SelectedRange,
            };
            

            IEnumerable<PropertyField> parameters = new List<PropertyField>
                    {
                        _rangeField
                    };
            return parameters;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone gets its own SelectVoltmeterRange. Assigning it through the property
            // copies its Range into the instance that the new command's constructor created.
            var temp = new SelectVoltmeterRange();
			temp.Copy(SelectVoltmeterRange);

            var result = new SeqCl_SelectVoltmeterRange()
                             {
                                 SelectVoltmeterRange = temp
                             };
            return result;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base runs first, then the action is appended to the open sequence. Only an
            // exception during that step marks the result failed.
            base.ExecuteNative(coupler,args, parent);
            if (!ExecuteNativeCommand(_selectVoltmeterRange,coupler, args, parent))
                Result.Failed = true;
        }

        /// <summary>
        /// Exposes the owned action so the base Exists also checks its compatibility with the
        /// coupler.
        /// </summary>
        protected override CSeqActionBase Action
        {
            get { return _selectVoltmeterRange; }
        }

        private void UpdateRangeDescription()
        {
            // Skipped until GetProperties has created the combo box.
            if (_rangeField != null)
            {
                string description;
                description = string.Format("The vertical range for analog acquisition is set to {0}.", VoltRangeHelper.GetName(SelectedRange));

                _rangeField.Description =  description;
            }
        }
    }
}
