using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Properties;
using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.Miscellaneous
{
	/// <summary>
	/// This command allow to control auxiliary output
	/// </summary>
	public class CWriteOutPut : CAbstractCommand
	{
		#region Constructors

		/// <summary>
		/// Default constructor for Xml
		/// </summary>
		public CWriteOutPut( )
		{
		}

		#endregion

		#region Fields

		/// <summary>
		/// Field initializers run before any property setter, so this is the state a freshly
		/// created or deserialized command starts from.
		/// </summary>
		private EPinState _state = EPinState.EnumPinStateOff;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or Sets the name of Auxiliary output
		/// </summary>
		[XmlElement]
		public CAuxiliarySignalState WriteOutPut
		{
			get { return ( _writeOutPut ); }
			set
				{
				// Reference comparison: only assigning the same instance is skipped, so a
				// different object with the same label still raises the description change.
				if ( _writeOutPut == value )
					return;
				_writeOutPut = value;

				// Notifies the script editor so the line showing the command's parameters is
				// refreshed.
				OnUserInterfaceDescriptionChanged( new System.EventArgs( ));
				}
		}

		/// <summary>
		/// Gets or Sets the state (ON/OFF) of output pin
		/// </summary>		
		[XmlElement]
		public EPinState State
		{
			get { return _state; }
			set
				{
				if ( _state == value )
					return;
				_state = value;
				OnUserInterfaceDescriptionChanged( new System.EventArgs( ));
				}
		}

		#endregion

		#region IScriptCommand

		/// <summary>
		/// Returns the default name
		/// </summary>
		[XmlIgnore]
		public override string DefaultName
		{
            get { return "Write Output"; }
		}

		/// <summary>
		/// IN parameter.
		/// </summary>
		[XmlIgnore]
		public override string InParameter
		{
			// Shown in the script list; relies on the ToString of the signal state and of the enum
			// for readable text.
			get { return _writeOutPut + " " + _state; }
		}

		/// <summary>
		/// OUT parameter.
		/// </summary>
		[XmlIgnore]
		public override string OutParameter
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Returns true if the Coupler support the ProtocolRMisc else Returns false
		/// </summary>
		public override bool Exists( ICoupler coupler )
		{
			if ( coupler == null )
				{
				return false;
				}

			// Only couplers whose name begins with this prefix offer the command, even if another
			// coupler exposes the RMisc interface.
			if ( !coupler.Name.StartsWith( "TC3" ))
				{
				return false;
				}

			var protInterfaceOut = coupler.GetProtocolInterface( EProtocolInterface.EnumInterfaceProtocolRMisc ) as IRMisc;

			if ( protInterfaceOut == null )
				{
				return false;
				}

			return true;
		}

		/// <summary>
		/// Returns the ToolTip text
		/// </summary>
		public override string ToolTipText
		{
            get { return "Write Output"; }
		}

		/// <summary>
		/// Returns the Description
		/// </summary>
		public override string DescriptionText
		{
            get { return "Set the state of any of the auxiliary output."; }
		}

		/// <summary>
		/// Represent the category this command belongs to in the treeview in the GUI.
		/// </summary>
		public override string[] Arborescence
		{
			get { return _arborescence; }
		}

	    private readonly string[] _arborescence =
	        {
                "Pin Control", "Write Output"
	        };


		public override IEnumerable<PropertyField> GetProperties( )
		{
			var properties = new List<PropertyField>( );
			// Each label becomes a dictionary key, so two output states sharing a label would make
			// ToDictionary throw.
			var OutputListState = CAuxiliarySignalState.GetOutputStatesList.ToList( );

			var combobox = new ComboBoxPropertyField(
				"Auxiliary Output"
				, "The auxiliary output line to set."
				, PropertyHelper<CWriteOutPut>.GetProperty( t => t.WriteOutPut )
				, this )
				{
				PossibleValues = OutputListState.ToDictionary( t => t.Label, t => ( object )t )

				};
			// The combo box is keyed by label, so the default must be the label rather than the
			// object.
			if ( WriteOutPut != null )
				combobox.DefaultValue = WriteOutPut.Label;


			// Only these two states are offered, and each name is parsed back into the enum for
			// the property binding.
			var pinState =
							new List<string>
								{
								EPinState.EnumPinStateOff.ToString( )
								, EPinState.EnumPinStateOn.ToString( )
								};
			var radioPinState = new RadioButtonPropertyField(
								"Pin State",
								"Desired state of the pin : ON or OFF",
								PropertyHelper<CWriteOutPut>.GetProperty( t => t.State ),
								true,
								this
								, Enums.EStackPanelOrientation.Vertical )
						   {
						   ValueMapping =
							   pinState.ToDictionary
								   ( t => t, t => Enum.Parse( typeof( EPinState ), t ) )
						   };

			properties.Add( combobox );
			properties.Add( radioPinState );

			return properties;
		}

		/// <summary>
		/// Returns a new instance with CWriteOutPut parameters.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs( )
		{
			// WriteOutPut is assigned the same object, so the clone shares the signal state
			// instance with this command.
			var cmd = new CWriteOutPut
						{
							Name = Name,
							ExpectedReturnCode = ExpectedReturnCode,
							WriteOutPut = _writeOutPut,
							State = _state
						};

			return cmd;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		public override void ExecuteNative( ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent )
		{
			base.ExecuteNative( coupler, args, parent );
			// Direct cast: Exists is expected to have filtered couplers without RMisc, otherwise
			// this throws.
			var protInterface = (IRMisc)coupler.GetProtocolInterface( EProtocolInterface.EnumInterfaceProtocolRMisc );
			// The pin state is sent as its integer enum value.
			protInterface.WriteOutput( _writeOutPut.Value, (int)_state );

		}
		#endregion


		/// <summary>
		/// Every new command starts on the first output in the list, so that list must never be
		/// empty.
		/// </summary>
		private CAuxiliarySignalState _writeOutPut = CAuxiliarySignalState.GetOutputStatesList[0];
	}
}
