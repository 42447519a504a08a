/*
 * Adds a wait step whose duration the user enters in a unit picked from the factory's list. Unit
 * and Max keep the entered duration within a unit-dependent limit, and they update the numeric
 * field's maximum once GetProperties has created it. ExecuteNative copies the delay and multiplies
 * the duration by 1000 when the unit is ClMs. It then sends the copy, leaving the stored value in
 * the user's unit.
 */
using System.Globalization;
using System.Linq;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
	public class CSeqCl_Delay : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
	{
		private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Action)", "Add Common", "Delay" };

		private readonly CClDelay _delay = new CClDelay();
		private readonly CContactLessEFactory _factory = new CContactLessEFactory();
		private CClUnit _unit = new CClUnit();

		private NumericUpDownField _delayField;

		public CSeqCl_Delay()
		{
			// Replaces the field initializer's instance with one bound to the plugin's coupler
			// when one exists.
			_delay = CScriptPlugin.Coupler != null ? new CClDelay(CScriptPlugin.Coupler) : new CClDelay();
		}

		[System.Xml.Serialization.XmlElement]
		public CClDelay Delay
		{
			get { return _delay; }
			set
			{
				if (_delay != null && value != null)
				{
					_delay.Duration = value.Duration;
					OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
				}
			}
		}

		public CClUnit[] ListCardType
		{
			get { return _factory.ListEClSeqUnitusToms; }
		}

		public CClUnit Unit
		{
			get
			{
				// Falls back to the first unit in the factory list when no unit, or a unit without
				// a Label, is held.
				if (_unit == null || _unit.Label == null)
				{
					_unit = _factory.ListEClSeqUnitusToms[0];
				}
				return _unit;
			}
			set
			{
				if (value != null)
				{
					_unit = value;

					// Clamps an existing duration to the new limit. For example, a duration of 10
					// is cut to Max when switching to ClMs makes Max smaller than 10.
					if (Delay != null && Delay.Duration > Max)
					{
						Delay.Duration = Max;
					}

					// Null until GetProperties runs.
					if (_delayField != null)
					{
						_delayField.MaxValue = Max;
					}

					OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
				}
			}
		}

		public int Max
		{
			get
			{
				// Example: with a Maxi of 2500, ClMs gives (int)2.5 = 2. This matches the ×1000 in
				// ExecuteNative, so the 2000 sent stays within Maxi. Other units use Maxi as is.
				if (Unit.Unit != EClUnit.ClMs)
				{
					return Delay.Maxi;
				}
				return (int)(Delay.Maxi / 1000.0);
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string DefaultName
		{
			get { return "        Delay"; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string InParameter
		{
			get
			{
				string inparameter = string.Empty;
				// N0 with the invariant culture prints 1500 as "1,500", followed by the unit
				// object's string form.
				inparameter = _delay.Duration.ToString("N0", CultureInfo.InvariantCulture) + " " + Unit;
				return inparameter;
			}
		}

		public override System.Collections.Generic.IEnumerable<PropertyField> GetProperties()
		{
			var unitField = new ComboBoxPropertyField("Unit", "Unit of the delay to apply", PropertyHelper<CSeqCl_Delay>.GetProperty(t => t.Unit), this)
			{
				PossibleValues = ListCardType.ToList().ToDictionary(t => t.Label, t => (object)t),
				DefaultValue = Unit
			};

			// Kept in a field so the Unit setter can later change its maximum.
			_delayField = new NumericUpDownField("Delay", "Add a waiting time delay.", PropertyHelper<CSeqCl_Delay>.GetProperty(t => t.Delay.Duration), FieldType.NumericUpDown, Delay.Mini, Max, this)
			{
				PropertyObject = Delay,
			};
			return new System.Collections.Generic.List<PropertyField>() { _delayField, unitField };
		}

		public override bool Exists(ICoupler coupler)
		{
			return Exists(coupler, ESeqAction.Wait);
		}

		public override string ToolTipText
		{
			get
			{
				return "Delay";
			}
		}

		public override string DescriptionText
		{
			get
			{
				return "Perform a time delay";
			}
		}

		public override string[] Arborescence
		{
			get { return _arborescence; }
		}

		public override IScriptCommand CloneWithSameArgs()
		{
			// Delay is set before Unit, so the Unit setter clamps the copied duration. The CClUnit
			// reference itself is shared with this instance.
			var clone = new CSeqCl_Delay() { Delay = Delay, Unit = Unit };
			return clone;
		}

		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);

			var delayObject = new CClDelay();
			// Works on a copy so the multiplication below leaves the stored duration unchanged.
			delayObject.Copy(_delay);

			switch (Unit.Unit)
			{
				case EClUnit.ClMs:
					// Example: a duration of 3 in ClMs is sent as 3000.
					delayObject.Duration = _delay.Duration * 1000;
					break;
				case EClUnit.ClCs:
					break;
				case EClUnit.ClDs:
					break;
				default:
					break;
			}

			if (!ExecuteNativeCommand(delayObject, coupler, args, parent))
			{
				Result.Failed = true;
				return;
			}
		}

	}
}
