/*
 * Forces the contactless coupler to a chosen card type and reapplies that type's configured frame
 * waiting time. The card type comes from the factory's list through one combo box bound to
 * ClCardType. When no usable value is set, the getter of ClCardType falls back to the first list
 * entry. On execution the command reads the protocol error-management setting and selects the card
 * type. It records the type's name in CPersistentContext.NativeLastClTypeVar and writes a timing
 * value for Type A, Type B and the Ultralight/Mifare/Type 2 family. It restores error management
 * only when it was off, then clears CPersistentContext.ForceClType.
 */
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Properties;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using MPSDK.MPCom.Enumeration;
using MPSDK.Config;

namespace LanraRa.ScriptCommand.Miscellaneous.R14443
{
    public class CR14443_ResetParameters : CAbstractCommand
    {
        #region Constructors

		/// <summary>
		/// Default constructor for serialization
		/// </summary>
		public CR14443_ResetParameters( )
		{
		}

		#endregion

		#region Properties

        [XmlIgnore]
		public CClCardType[] ListCardType
		{
			get
			{
				// The card type list comes from the factory and is offered whether or not a
				// coupler is connected.
				return _factory.ListClCardType;
			}
		}

        [XmlIgnore]
        public bool ForceAdded
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets the parameter CClCardType.
        /// </summary>
        [XmlElement]
        public CClCardType ClCardType
        {
            get
            {
				// A missing instance, or one without a label, is replaced by the default entry.
				// This means reading the property can itself raise the description-changed event.
				if ( _clCardType == null || _clCardType.Label == null )
				{
                    // Assumes the factory list has at least one entry; an empty list makes this
                    // index throw.
                    _clCardType = _factory.ListClCardType[0];
                    OnUserInterfaceDescriptionChanged(new System.EventArgs());
				}

                return ( _clCardType );
            }
            set
            {
                // An assignment is dropped only while the backing field is null. A null value is
                // itself accepted, and the next read then swaps in the first factory entry.
                if (_clCardType == null)
                {
                    return;
                }
 
                _clCardType = value;
                OnUserInterfaceDescriptionChanged(new System.EventArgs());

            }
        }


		/// <summary>
		/// Gets or Sets the parameter CardType.
		/// </summary>
        [XmlElement]
        public EClCardType CardType
		{
			get { return _cardType; }
			set
			{
				// The equality guard keeps repeated assignments from raising redundant UI refresh
				// events.
				if (_cardType == value)
					return;
				_cardType = value;
				OnUserInterfaceDescriptionChanged(new System.EventArgs());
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
            get { return ("Contactless Common".Trim() + ":Force Card Type"); }
		}

		/// <summary>
		/// IN Parameters.
		/// </summary>

		[XmlIgnore]
		public override string InParameter
		{
			get
			{
				var inParameter = string.Empty;
                // Reading ClCardType here may first substitute the default entry. The text then
                // comes from the card type's own string conversion.
                if (ClCardType.Label != null)
                {
                    inParameter += ClCardType;
				}				
				return inParameter;
			}
		}

		/// <summary>
		/// OUT parameters.
		/// </summary>
		[XmlIgnore]
		public override string OutParameter
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Returns true if the Coupler support IR14443 protocol
		/// </summary>
		public override bool Exists( ICoupler coupler )
		{
			if ( coupler == null )
			{
				return false;
			}

            // The command is offered only when the coupler exposes an IR14443_TypeA interface,
            // which ExecuteNative casts to without a further check.
            var protInterfaceA = coupler.GetProtocolInterface(EProtocolInterface.EnumInterfaceProtocol_R14443_TypeA) as IR14443_TypeA;

            return protInterfaceA != null;

		}

		/// <summary>
		/// Returns the ToolTip text
		/// </summary>
		public override string ToolTipText
		{
            get { return "Force Card Type"; }
		}

		/// <summary>
		/// Returns the Description
		/// </summary>
		public override string DescriptionText
		{
            get { return "Force parameters according to specified card type."; }
		}

		/// <summary>
		/// Represent the category this command belongs to in the treeview in the GUI.
		/// </summary>
		public override string[] Arborescence
		{
			get
			{
				return _arborescence;
			}
		}
        readonly string[] _arborescence =
            {
                "Contactless Common", "Force Card Type"
            };

		public override System.Collections.Generic.IEnumerable<ScriptCommand.PropertyParameters.PropertyField> GetProperties()
		{
			var retVal = new System.Collections.Generic.List<PropertyField>();


			// The combo box entries are keyed by label. Two card types with the same label would
			// make ToDictionary throw.
			var possibleVal = ListCardType.Select(type => type).ToList<CClCardType>().ToDictionary(t => t.Label, t => (object)t);

            // PossibleValues map labels to card-type objects, and the default is given as the
            // current type's label.
            var clCardTypeFieldList = new ComboBoxPropertyField("Card Type"
                                                          , "Force parameters according to specified card type."
														  , PropertyHelper<CR14443_ResetParameters>.GetProperty(t => t.ClCardType)
															, this)
				{
					PossibleValues = possibleVal,
					DefaultValue = ClCardType.Label
					
				};


			retVal.Add(clCardTypeFieldList);

			return retVal;
		}

		/// <summary>
		/// Returns a new instance with CR14443_ResetParameters parameters.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
            // ClCardType is copied through its getter, so the clone receives the fallback entry if
            // the source had none. The new instance's backing field starts non-null, so the
            // clone's setter accepts the value.
            var cmd = new CR14443_ResetParameters
			{
				Name = Name,
				ExpectedReturnCode = ExpectedReturnCode,
				CardType = _cardType,
                ClCardType = ClCardType
			};
			return cmd;
		}

		/// <summary>
        /// Specify that the this command is a Script contactless command
		/// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessCommand; } }

        /// <summary>
        /// Executes the command.
        /// </summary>
		public override void ExecuteNative( ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent )
		{
			// The base behaviour runs before any device access.
			base.ExecuteNative(coupler, args, parent);

			// Type A interface is used for every card type, including B and 15693; Exists offers
			// the command only when the coupler has it.
			var protInterface = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.EnumInterfaceProtocol_R14443_TypeA);

            int protocalErrorManagementValue = 0;
            
            // If the read throws, the value is treated as On, so nothing is written back at the
            // end.
            try
            {
                protocalErrorManagementValue = protInterface.ProtocolErrorManagement;
            }
            catch (System.Exception ex)
            {
                protocalErrorManagementValue = (int)EOnOffState.EnumStateOn;
            }

		    // Each handled type is selected through the IR14443 view of the same interface, and
		    // its name is recorded for later commands.
		    switch (ClCardType.CardType)
		    {
                case EClCardType.EnumClTypeA:
                    
                    var configClA = coupler.GetConfigInterface(EConfigInterface.EnumConfigInterfaceR14443A);
                    // The timing settings are read before SelectCardType and written after it, so
                    // the configured value is the one in force once the new type is selected.
                    int timeoutFlagClA = configClA.GetPhysicalParameter(EPhysicalParameter.EnumR14443A_SpecificTimingInfoOn).ActualValue;
                    int timeoutValueClA = 0;
                    if (timeoutFlagClA == (int)EOnOffState.EnumStateOn)
                    {
                        timeoutValueClA = configClA.GetPhysicalParameter(EPhysicalParameter.EnumR14443A_SpecificTimingInfo).ActualValue;
                    }
                

                    ((IR14443)protInterface).SelectCardType(ClCardType.CardType);
		            CPersistentContext.NativeLastClTypeVar = (ClCardType.CardType.Name());
                    if (timeoutFlagClA == (int)EOnOffState.EnumStateOn)
                    {
                        // With the flag off, the waiting time is left as the selection set it.
                        protInterface.SetFrameWaitingTime(timeoutValueClA);
                    }
		            break;
		        // Type B follows the same flag-then-value pattern as Type A, using the R14443B
		        // configuration.
		        case EClCardType.EnumClTypeB:
                    
                    var configClB = coupler.GetConfigInterface(EConfigInterface.EnumConfigInterfaceR14443B);
                    int timeoutFlagClB = configClB.GetPhysicalParameter(EPhysicalParameter.EnumR14443B_SpecificTimingInfoOn).ActualValue;
                    int timeoutValueClB = 0;
                    if (timeoutFlagClB == (int)EOnOffState.EnumStateOn)
                    {
                        timeoutValueClB = configClB.GetPhysicalParameter(EPhysicalParameter.EnumR14443B_SpecificTimingInfo).ActualValue;
                    }
                    
                    ((IR14443)protInterface).SelectCardType(ClCardType.CardType);
		            CPersistentContext.NativeLastClTypeVar = (ClCardType.CardType.Name());
                    if (timeoutFlagClB == (int)EOnOffState.EnumStateOn)
                    {
                        protInterface.SetFrameWaitingTime(timeoutValueClB);
                    }
		            break;
		        case EClCardType.EnumClTypeMifareUltraligthOrMifareOrOfType2:
                    
                    var configUltraLigthMifareOrType2 = coupler.GetConfigInterface(EConfigInterface.EnumConfigInterfaceUltraLight_Mifare_Type2);
                    // This family has no on/off flag, so its configured timing value is written
                    // after every selection.
                    int timeoutValueType2 = configUltraLigthMifareOrType2.GetPhysicalParameter(EPhysicalParameter.EnumUltraLight_Mifare_Type2_SpecificTimingInfo).ActualValue;

		            ((IR14443)protInterface).SelectCardType(ClCardType.CardType);
		            CPersistentContext.NativeLastClTypeVar = (ClCardType.CardType.Name());
                    protInterface.SetFrameWaitingTime(timeoutValueType2);
		            break;
		        // Mifare Standard, Unknown and 15693 are selected without any timing adjustment.
		        case EClCardType.EnumClTypeMifareStandard:
		            ((IR14443)protInterface).SelectCardType(ClCardType.CardType);
		            CPersistentContext.NativeLastClTypeVar = (ClCardType.CardType.Name());
		            break;
		        case EClCardType.EnumClTypeUnknown:
		            ((IR14443)protInterface).SelectCardType(ClCardType.CardType);
		            CPersistentContext.NativeLastClTypeVar = (ClCardType.CardType.Name());
		            break;
		        case EClCardType.EnumClType15693:
		            ((IR14443)protInterface).SelectCardType(ClCardType.CardType);
		            CPersistentContext.NativeLastClTypeVar = (ClCardType.CardType.Name());
		            break;
		        // For any other type nothing is selected and NativeLastClTypeVar keeps its
		        // previous value. The steps after the switch still run.
		        default:
		            break;
		    }

		    // A setting read as Off is written again after the selection. A setting read as On, or
		    // a failed read, leaves the interface untouched.
		    if (protocalErrorManagementValue == (int)EOnOffState.EnumStateOff)
		    {
                protInterface.ProtocolErrorManagement = protocalErrorManagementValue;
		    }

            // The flag is cleared after every run that reaches this point, whichever branch was
            // taken.
            CPersistentContext.ForceClType = false;
        }

		#endregion


		/// <summary>
		/// The factory supplies both the combo box list and the fallback entry for ClCardType.
		/// </summary>
		private readonly MPSDK.MPCom.Enumeration.ContactLess.CContactLessEFactory _factory = new CContactLessEFactory();
		private EClCardType _cardType = EClCardType.EnumClTypeA;
		/// <summary>
		/// Starts as a fresh instance; the getter replaces it when its label is null.
		/// </summary>
		private MPSDK.MPCom.Enumeration.ContactLess.CClCardType _clCardType= new CClCardType();


    }
}
