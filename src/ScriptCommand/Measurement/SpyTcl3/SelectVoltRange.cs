using System;
using System.Collections.Generic;
using System.Linq;
using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.Scope.Burst;

namespace LanraRa.ScriptCommand.Measurement.SpyTcl3
{
	/// <summary>
	/// SelectVoltRange script command. This script command is used select the vertical range of the analog measurement.
	/// </summary>
	[UsedImplicitly]
	public class SelectVoltRange : CAbstractCommand, IScriptCommand
	{
		/// <summary>
		/// Shared by every instance and filled only by Exists, so the range list reflects the last
		/// contactless coupler that passed the check; before that GetProperties offers only the
		/// selected range.
		/// </summary>
		private static List<EVoltRange> _availableRanges;
		private ComboBoxPropertyField _rangeField;
		private EVoltRange _selectedRange;
		private readonly string[] _arborescence = { "Measurement", "Vertical range" };


		/// <summary>
		/// Sets the SelectVoltRange class with a default vertical range.
		/// </summary>
		public SelectVoltRange()
		{
			// Goes through the property setter so the UI description event fires even at
			// construction; the range field is still null here, so no field description is
			// updated.
			SelectedRange = EVoltRange.VoltRange1000;
		}


		/// <summary>
        /// Gets the default name of the command.
        /// </summary>
        /// <value>
        /// The default name.
        /// </value>
		public override string DefaultName
		{
            get
            {
                return "Measurement".Trim() + ":Vertical range";

            }
		}
		
		
		
		/// <summary>
        /// Gets the in-parameter description.
        /// </summary>
        /// <value>
        /// The in-parameter description.
        /// </value>
		public override string InParameter
        {
            get { return "Vertical Range = "+ VoltRangeHelper.GetName(SelectedRange); }
        }

		
		
		
		/// <summary>
		/// Gets the out-parameter description.
		/// </summary>
		/// <value>
		/// The out-parameter description.
		/// </value>
		public override string OutParameter
        {
            get { return string.Empty; }
        }

		
		
		
		/// <summary>
		/// Gets the tool tip for this script command.
		/// </summary>
		/// <value>
		/// The tool tip.
		/// </value>
		public override string ToolTipText
		{
			get { return "Set the vertical range in volt of the analog acquisition"; }
		}

		
		
		
		/// <summary>
		/// Gets the description for this script command.
		/// </summary>
		/// <value>
		/// The tool tip.
		/// </value>
		public override string DescriptionText
		{
			get { return "Select the vertical range of the analog acquisition.\r\nImportant notes:\r\n\t-The device must be calibrated in order to have the analog capture expressed in volt.\r\n\t-The analog capture in volt and the measurements based on this capture use the 'Analog IN' channel. "; }
		}

		
		
		
		/// <summary>
		/// Gets the arborescence of this script command.
		/// </summary>
		/// <value>
		/// The arborescence.
		/// </value>
		public override string[] Arborescence
		{
			get { return _arborescence; }
		}


		
		
		/// <summary>
		/// Clone this instance into a new script command with the same properties.
		/// </summary>
		/// <returns>
		/// The cloned script command.
		/// </returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			// The clone gets only the selected range; name and expected return code keep their
			// defaults in the new instance.
			SelectVoltRange cssel = new SelectVoltRange { SelectedRange = SelectedRange };
			return cssel;
		}

		/// <summary>
		/// Gets or sets the selected range.
		/// </summary>
		/// <value>
		/// The selected range.
		/// </value>
		public EVoltRange SelectedRange
		{
			get { return _selectedRange; }
			set
			{
				_selectedRange = value;
				// Raised on every assignment, even when the value is unchanged, unlike the
				// trigger-out properties, which skip equal values.
				OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				// Only has an effect once GetProperties has created the range field; before that
				// the description update returns early.
				UpdateRangeDescription();
			}
		}

		/// <summary>
		/// Gets all the property field required by the GUI to fully describe this script command
		/// </summary>
		/// <returns>
		/// A list containing all the property fields
		/// </returns>
		public override IEnumerable<PropertyField> GetProperties()
		{
			// A new field is built on each call and replaces the previous one, so later
			// description updates go to the most recent field only.
			_rangeField = new ComboBoxPropertyField("Vertical range:",
													Properties.Resources.SELECTVOLTRANGE_TOOLTIP,
													PropertyHelper<SelectVoltRange>.GetProperty(t => t.SelectedRange), this)
													{ 
														PossibleValues = (_availableRanges ?? new List<EVoltRange> { SelectedRange }).ToDictionary(t => VoltRangeHelper.GetName(t), t => (object)t),
														DefaultValue = SelectedRange
													};

			return new List<PropertyField>{_rangeField};
		}
	

        /// <summary>
        /// Command is only available on contactless couplers supporting the advanced analog measurement
        /// </summary>
        public override bool Exists(ICoupler coupler)
	    {
	        CouplerContactless coup = coupler as CouplerContactless;
            if(coup == null || !(coup.MeasurementFeatureSupported.AdvancedAnalogMeasurementAvailable))
	        {
	            return false;
	        }
	        // Cached only when the coupler passes the check; a failed check leaves the list from
	        // an earlier coupler in place.
	        _availableRanges = coup.MeasurementFeatureSupported.SupportedVoltRange;
	        return true;
	    }
        
		/// <summary>
		/// A null coupler makes this a silent no-op rather than an error.
		/// </summary>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
			if (coupler == null)
            {
                return;
            }
			IR14443 tcl3 = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.R14443_4) as IR14443;
			TCL3BurstClMeasure tcl3Meas = coupler.GetScopeInterface(MPSDK.Scope.EScopeInterface.TCL3Burst) as TCL3BurstClMeasure;
			// Both interfaces must be present even though only the burst measurement interface is
			// used to set the range.
			if ((tcl3Meas == null) || (tcl3 == null))
			{
				throw new Exception("This coupler is not able to perform an analog measurement");
			}
			tcl3Meas.SelectRange(SelectedRange);
        }


		/// <summary>
		/// Update the description of the range property according to its value
		/// </summary>
		private void UpdateRangeDescription()
		{
			if (_rangeField == null)
			{
				return;
			}
			var description = string.Format("The vertical range for analog acquisition is set to {0}.", VoltRangeHelper.GetName(_selectedRange));
			_rangeField.Description = description;
		}

	}
}
