using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Scope;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.Measurement
{
	/// <summary>
	/// Defines <see cref="CVoltageMeasureOnePin">Voltage measure on one pin</see> command. It inherits <see cref="CAbstractCommand"/>.
	/// </summary>
	public class CVoltageMeasureOnePin : CAbstractCommand, IScriptCommand
	{
		private readonly string[] _arborescence = new[]
			{"Measurement", "Static Measurement", "Static Voltage Measure"};

		private EPin _selectedPin;

		/// <summary>
		/// Gets the selectedPin.
		/// </summary>
		[XmlElement]
		public EPin SelectedPin
		{
			get { return _selectedPin; }
			set
			{
				if (_selectedPin != value)
				{
					_selectedPin = value;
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
			var pinCombo = new ComboBoxPropertyField("Pin", "Contact to be measured.",
			                                         PropertyHelper<CVoltageMeasureOnePin>.GetProperty(
			                                         	c => c.SelectedPin), this);
			// The pin list is rebuilt each time the property grid asks for fields; the list is
			// empty when no coupler is connected.
			InitializePinValues(pinCombo);
			list.Add(pinCombo);
			return list;
		}

		/// <summary>
		/// Gets the default name of the command. Not visible on the GUI.
		/// </summary>
		/// <value>The default name of the command.</value>
		[XmlIgnore]
		public override string DefaultName
		{
			get { return GroupMeasurement.Trim() + ":Static Voltage Measure"; }
		}

		/// <summary>
		/// Gets the input parameters as string for display.
		/// </summary>
		/// <value>The input parameters.</value>
		[XmlIgnore]
		public override string InParameter
		{
			get { return "Pin " + _selectedPin.ToString().Replace("Pin", string.Empty); }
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

		private void InitializePinValues(ComboBoxPropertyField field)
		{
			var pinTab = new Dictionary<string, object>();
			if (CScriptPlugin.Coupler != null)
			{
				var scope = CScriptPlugin.Coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureVoltage) as
				            ILowFreqMeasureVoltage;
				if (scope != null)
				{
					var pinList = scope.AvailablePins;
					foreach (var measurePin in pinList)
					{
						// Dictionary.Add throws if two pins share a display name.
						pinTab.Add(measurePin.Pin.GetDisplayName(), measurePin.Pin);
					}
				}
			}


			field.PossibleValues = pinTab;
			// The default comes from the stored pin even when that pin is not in the list.
			field.DefaultValue = SelectedPin.GetDisplayName();
		}

		public override bool Exists(ICoupler coupler)
		{
			if (coupler == null)
				return false;
			var scope = coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureVoltage) as ILowFreqMeasureVoltage;
			return scope != null;
		}

		/// <summary>
		/// Gets the tool tip text.
		/// </summary>
		/// <value>The tool tip text.</value>
		public override string ToolTipText
		{
			get { return "Voltage Measure (1 Measure)"; }
		}

		/// <summary>
		/// Gets the description text explaining the function of the command.
		/// </summary>
		/// <value>The description text.</value>
		public override string DescriptionText
		{
			get { return "Performs an instant voltage measure on a contact (in mV)."; }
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
			var clone = new CVoltageMeasureOnePin {SelectedPin = _selectedPin};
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

			var effectsScope = (ILowFreqMeasureVoltage)coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureVoltage);
			var vcc = effectsScope.GetVoltage(_selectedPin);
			// Shown as mV with digit grouping, for example 3300 becomes "3 300 mV".
			Result.AppendLine(string.Format("Voltage measure: {0:# ##0} mV", vcc));
		}
	}
}
