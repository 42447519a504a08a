using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Scope;

namespace LanraRa.ScriptCommand.Measurement
{
	/// <summary>
	/// Defines <see cref="CIccMonitor">Icc Monitor</see> command. It inherits <see cref="CAbstractCommand"/>.
	/// </summary>
	public class CIccMonitor : CAbstractCommand, IScriptCommand
	{
		private readonly string[] _arborescence = new[]
			{"Measurement", "Monitoring", "Icc Monitor"};

		private LanraRa.ScriptCommand.PropertyParameters.ComboBoxPropertyField _rangeProperty;

		private ECurrentRange _currentRange = ECurrentRange.Range_uA;
		private EIccMonitorType _type = EIccMonitorType.Measure;

		/// <summary>
		/// Built once per instance from every ECurrentRange value, not filtered by what the device
		/// supports. Display names must be unique or ToDictionary throws.
		/// </summary>
		private readonly Dictionary<string, object> _rangeValues =
			Enum.GetValues(typeof (ECurrentRange)).Cast<ECurrentRange>().ToDictionary(t => t.GetDisplayName(),
			                                                                          t => (object) t);

		private readonly Dictionary<string, object> _typeValues =
			Enum.GetValues(typeof (EIccMonitorType)).Cast<EIccMonitorType>().ToDictionary(
				t => t.GetDisplayName(), t => (object)t);

		/// <summary>
		/// Gets or sets the type property.
		/// </summary>
		/// <value>The type property.</value>
		[XmlElement]
		public EIccMonitorType IccMonitorType
		{
			get { return _type; }
			set
			{
				if (_type != value)
				{
					_type = value;
					// The range applies only to Measure, so the combo box is greyed out for other
					// types. It is null until GetProperties runs.
					if (_rangeProperty != null)
						_rangeProperty.Enable = _type == EIccMonitorType.Measure;
					OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the current range property.
		/// </summary>
		/// <value>The current range property.</value>
		[XmlElement]
		public ECurrentRange CurrentRange
		{
			get { return _currentRange; }
			set
			{
				if (_currentRange != value)
				{
					_currentRange = value;

					OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the properties.
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			var list = new List<PropertyField>();

			list.Add(new ComboBoxPropertyField("Type",
			                                   "START: Start the measurement.\nREAD: Get the Icc value.\nSTOP: Stop the measurement.",
			                                   PropertyHelper<CIccMonitor>.GetProperty(
			                                   	c => c.IccMonitorType), this)
			         	{PossibleValues = _typeValues, DefaultValue = IccMonitorType.GetDisplayName()});

			// The starting Enable state repeats the rule in the IccMonitorType setter, so both
			// places must agree.
			_rangeProperty = new ComboBoxPropertyField("Range", "Current range to be used.",
			                                           PropertyHelper<CIccMonitor>.GetProperty(c => c.CurrentRange), this)
			                 	{
			                 		PossibleValues = _rangeValues,
			                 		DefaultValue = CurrentRange.GetDisplayName(),
			                 		Enable = IccMonitorType == EIccMonitorType.Measure
			                 	};
			list.Add(_rangeProperty);
			return list;
		}

		/// <summary>
		/// Gets the default name of the command. Not visible on the GUI.
		/// </summary>
		/// <value>The default name of the command.</value>
		[XmlIgnore]
		public override string DefaultName
		{
			get { return GroupMeasurement.Trim() + ":Icc monitor"; }
		}

		/// <summary>
		/// Gets the input parameters as string for display.
		/// </summary>
		/// <value>The input parameters.</value>
		[XmlIgnore]
		public override string InParameter
		{
			get
			{
				// The range is only shown for Measure, the only type that uses it.
				if (_type == EIccMonitorType.Measure)
					return _type + " (" +
					       _currentRange.ToString().Replace("Range_", string.Empty).Replace("mA", " mA").Replace("uA", " µA") +
					       ")";
				else
					return _type.ToString();
			}
		}

		/// <summary>
		/// Gets the output parameters as string for display.
		/// </summary>
		/// <value>The output parameters.</value>
		[XmlIgnore]
		public override string OutParameter
		{
			get { return string.Empty; }
		}

		public override bool Exists(ICoupler coupler)
		{
			if (coupler == null)
				return false;
			var scope = coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureCurrent) as ILowFreqMeasureCurrent;
			return scope != null;
		}

		/// <summary>
		/// Gets the tool tip text.
		/// </summary>
		/// <value>The tool tip text.</value>
		public override string ToolTipText
		{
			get { return "This function will measure continuously ICC in order to get the maximum value."; }
		}

		/// <summary>
		/// Gets the description text explaining the function of the command.
		/// </summary>
		/// <value>The description text.</value>
		public override string DescriptionText
		{
			get { return "This function will measure continuously ICC in order to get the maximum value."; }
		}


		/// <summary>
		/// Gets the arborescence table that states in which folders and sub-folders of the less function tree
		/// this command is to be placed.
		/// </summary>
		/// <value>The arborescence table.</value>
		public override string[] Arborescence
		{
			get { return _arborescence; }
		}


		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			var clone = new CIccMonitor {CurrentRange = _currentRange, IccMonitorType = _type};
			return clone;
		}

		/// <summary>
		/// Executes the command (when script executed).
		/// </summary>
		/// <param name="coupler">The coupler.</param>
		/// <param name="args">The arguments.</param>
		/// <param name="parent">The parent native command.</param>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

			var effectsScope = (ILowFreqMeasureCurrent) coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureCurrent);
			// Called for every type; only Read prints the returned maximum.
			var iccMax = effectsScope.IccMonitor(IccMonitorType, CurrentRange);
			if (_type == EIccMonitorType.Read)
				Result.AppendLine(string.Format("Icc max:{0} nA", iccMax.ToString("# ### ##0")));
		}
	}
}
