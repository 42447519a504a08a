/*
 * Wraps the SDK's SelectVoltmeterRange action as a sequencer script command that sets the vertical
 * range of the analog acquisition. Each command creates its wrapped action once, bound to the
 * plugin's coupler when one is present, and forwards the action's change events to the base
 * handler. Exists stores the coupler's supported ranges in a static list, and GetProperties turns
 * that list into combo-box choices. The combo writes back through SelectedRange, which also
 * refreshes the field description. ExecuteNative runs the wrapped action and marks the result
 * failed when it does not succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
#pragma warning disable 1591
	public class SimCl_SelectVoltmeterRange : CSimCl_CommandBase, IScriptCommand, LanraRa.Interfaces.IScriptSequence
    {
        #region Fields
        /// <summary>
        /// The command keeps this instance for its whole lifetime. The property setter copies into
        /// it rather than replacing it, so the PropertyChanged subscription made in the constructor
        /// stays attached to the object that is actually used.
        /// </summary>
        private readonly SelectVoltmeterRange _selectVoltmeterRange;

        /// <summary>
        /// Static, so every instance shares it. It holds the ranges of the coupler from the last
        /// successful Exists call and stays null until such a call.
        /// </summary>
        private static List<EVoltRange> _availableRanges;

        /// <summary>
        /// Rebuilt on each GetProperties call; UpdateRangeDescription writes to whichever field was
        /// built last.
        /// </summary>
        private ComboBoxPropertyField _rangeField;

        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Common", "Vertical range" };
        #endregion

        #region Constructor

        ///<summary>
        /// Initializes a new instance of the <see cref="SimCl_SelectVoltmeterRange"/> class.
        ///</summary>
        public SimCl_SelectVoltmeterRange()
        {
            // Without a plugin coupler the action is built with its parameterless constructor, the
            // same constructor CloneWithSameArgs uses.
            _selectVoltmeterRange = CScriptPlugin.Coupler != null? new SelectVoltmeterRange(CScriptPlugin.Coupler) : new SelectVoltmeterRange();

            _selectVoltmeterRange.PropertyChanged += parameter_PropertyChanged;
        }
        #endregion

        #region Public properties
        [XmlElement]
        public SelectVoltmeterRange SelectVoltmeterRange
        {
            get { return _selectVoltmeterRange; }
            // Copies only Range, and only when both objects exist; a null assignment is ignored.
            // Both cloning and XML loading reach the action through this copy.
            set 
            {
                if(_selectVoltmeterRange!=null)
                    if(value!=null)
                        _selectVoltmeterRange.Range = value.Range;
            }
        }

        [XmlIgnore]
        public EVoltRange SelectedRange
        {
            get
            {
                return SelectVoltmeterRange.Range;
            }
            [LanraRa.Annotations.UsedImplicitly]
            set
            {
                // Equal values are skipped, so the description-changed event is not raised and the
                // field text is not rewritten when the combo sends back the current range.
                if (SelectVoltmeterRange.Range != value)
                {
                    SelectVoltmeterRange.Range = value;
                    OnUserInterfaceDescriptionChanged( EventArgs.Empty );
                    UpdateRangeDescription();
                }
            }
        }

        /// <summary>
        /// Gets the name of the command when it is inserted in the sequence
        /// </summary>
        [XmlIgnore]
        public override string DefaultName { get { return NAME_TAB + "Vertical range"; } }

        [XmlIgnore]
        public override string InParameter { get { return "Vertical Range = " + VoltRangeHelper.GetName(SelectedRange); } }

        ///<summary>
        /// Check if the command exist in the coupler
        ///</summary>
        ///<param name = "coupler"></param>
        ///<returns>true is exist in coupler</returns>
        public override bool Exists(ICoupler coupler)
        {
            // The base check for the SelectVoltmeterRange simulator action comes first. The
            // short-circuit && then reaches the cast to CouplerContactless only after the type
            // test has passed.
            var exist = Exists(coupler, ESimAction.SelectVoltmeterRange);

            exist = exist && coupler is MPSDK.Coupler.CouplerType.CouplerContactless && ((MPSDK.Coupler.CouplerType.CouplerContactless)coupler).MeasurementFeatureSupported.BurstInSequencerSupported;

            if (exist)
            {
                // Side effect: overwrites the range list shared by all instances with this
                // coupler's ranges.
                _availableRanges = ((MPSDK.Coupler.CouplerType.CouplerContactless) coupler).MeasurementFeatureSupported.SupportedVoltRange;
            }

            return exist;
        }

        /// <summary>
        /// Gets the command 'ToolTip'
        /// </summary>
        public override string ToolTipText { get { return "Set the vertical range in volt of the analog acquisition"; } }

        public override string DescriptionText { get { return "Select the vertical range of the analog acquisition.\r\nImportant notes:\r\n" + 
                                                                 "\t-The device must be calibrated in order to have the analog capture expressed in volt.\r\n"+
                                                                 "\t-The analog capture in volt and the measurements based on this capture use the 'Analog IN' channel. "; } }

        /// <summary>
        /// Gets the Explorer bar arborescence
        /// </summary>
        public override string[] Arborescence { get { return _arborescence; } }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets all properties that need to appear in the property view
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            _rangeField = new ComboBoxPropertyField(
                "Vertical range:",
                "",
                PropertyHelper<SimCl_SelectVoltmeterRange>.GetProperty(t => t.SelectedRange),
                this)
            {
                PossibleValues = (_availableRanges ?? new List<EVoltRange> { SelectedRange }).ToDictionary(t => VoltRangeHelper.GetName(t), t => (object) t),
                DefaultValue   = SelectedRange
            };

            return new List<PropertyField>
                {
                    _rangeField,
                };

        }

        /// <summary>
        /// Duplicate the command
        /// </summary>
        /// <returns>object</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var cmd = new SelectVoltmeterRange();
            // The copy is built without a coupler. Passing it through the SelectVoltmeterRange
            // setter then copies its Range into the new command's own action.
            cmd.Copy(SelectVoltmeterRange);

            var select = new SimCl_SelectVoltmeterRange
            {
                SelectVoltmeterRange = cmd
            };

            return select;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"></param>
		/// <param name="parent">The parent script sequence object</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            // Base execution runs first. A false result from running the action flags the command
            // as failed instead of throwing.
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNative(_selectVoltmeterRange, coupler, args, parent))
                Result.Failed = true;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Updates the range description.
        /// </summary>
        private void UpdateRangeDescription()
        {
            // Before GetProperties has built the field there is nothing to describe.
            if (_rangeField == null)
                return;

            var stDesc = string.Format("The vertical range for analog acquisition is set to {0}." , VoltRangeHelper.GetName(SelectedRange));

            _rangeField.Description = stDesc;
        }
        #endregion

    }
}
