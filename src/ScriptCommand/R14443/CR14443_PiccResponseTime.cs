using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.R14443
{
    /// <summary>
    /// PICC Response Time command, allow to tell the duration of the last command sent to the card
    /// </summary>
    public class CR14443_PiccResponseTime : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// This command appears under the Measurement tab rather than the ISO14443 one.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Measurement", "Picc Response Time" };

        /// <summary>
        /// The parameter that will be send to the coupler
        /// </summary>
        private EClPiccResponseTimeAction _param;

        /// <summary>
        /// Contains the list of availables units who depend of the coupler connected
        /// </summary>
        private static List<EClUnit> _availableUnits;

        /// <summary>
        /// Contains a reference to the ComboBoxPropertyField of the property Param in order to be able to update the description without having to display the watchtower view
        /// </summary>
        private ComboBoxPropertyField _cbParam;

        /// <summary>
        /// Results default to microseconds until the user picks another unit.
        /// </summary>
        private EClUnit _returnUnit = EClUnit.Microseconds;

        #region Properties
        //----------------------------------------------------
        /// <summary>
        /// Gets the actions that can be selected
        /// </summary>
        [XmlIgnore]
        private EClPiccResponseTimeAction[] ListPiccResponseTimeAction
        {
            get
            {
                return new[]
                           {
                               EClPiccResponseTimeAction.StartMeasurement,
                               EClPiccResponseTimeAction.StopMeasurement,
                               EClPiccResponseTimeAction.GetLastCommandDuration,
                               EClPiccResponseTimeAction.GetLastTr1Duration
                           };
            }
        }

        /// <summary>
        /// Type of the Command : Smart Card or Contactless, ...
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }
        /// <summary>
        /// Gets or sets the action that is sent to the coupler
        /// </summary>
        [XmlElement]
        public EClPiccResponseTimeAction Param
        {
            get { return _param; }
            set
            {
                // The description is refreshed before the change event is raised, so listeners see
                // text that matches the new action.
                if (_param != value)
                {
                    _param = value;

                    UpdateDescription();
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public List<EClUnit> AvailableUnits
        {
            get { return _availableUnits; }
        }

        [XmlIgnore]
        public uint Unit
        {
            get
            {
                // This is a numeric view of ReturnUnit. Any uint is cast back without a range
                // check.
                return (uint)ReturnUnit;
            }
            set
            {
                ReturnUnit = (EClUnit)value;
            }
        }

        /// <summary>
        /// Gets or set the parameter that is sent to the coupler
        /// </summary>
        [XmlElement]
        public CClPiccResponseTimeAction ClPiccResponseTime
        {
            // A new wrapper is built on each read from the current Param, so edits to the returned
            // object are not kept.
            get { return new CClPiccResponseTimeAction(EnumTypeConverter.GetDisplayName(Param), Param, (int)Param) { }; }
            set
            {
                // A null value during deserialization leaves Param unchanged.
                if (value != null)
                {
                    Param = value.TimeAction;
                }

            }
        }
        /// <summary>
        /// The unit that will be used for the command result
        /// </summary>
        [XmlElement]
        public EClUnit ReturnUnit
        {
            get { return _returnUnit; }
            set
            {
                if (_returnUnit != value)
                {
                    _returnUnit = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

    
        /// <summary>
        /// Returns the name of the command as displayed in command list
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Picc Response Time";
            }
        }

        /// <summary>
        /// Returns the input parameters of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                string param = "Param: "+ EnumTypeConverter.GetDisplayName(Param);
                param += ", Unit: " + EnumTypeConverter.GetDisplayName(ReturnUnit);

                return param;
            }
        }

        /// <summary>
        /// Returns the output parameters of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the command tooltiptext
        /// </summary>
        public override string ToolTipText
        {
            get { return "PICC Response Time"; }
        }


        /// <summary>
        /// Gets the description of this command.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "This function is used to get the time between the end of last frame sent by the PCD and the beginning of the PICC response.";
            }
        }

        /// <summary>
        /// Specifies to which tab this command should be added to during recording.
        /// </summary>
        /// <returns>Array of tab names where items should be added to</returns>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        #endregion
        #region Constructor
        public CR14443_PiccResponseTime()
        {
        }
        #endregion

        /// <summary>
        /// This subclass need to define this method in a particular way
        /// 1.Don't forget to make a deepclone!
        /// 2.Don't forget to call the constructor with a clone !
        /// 
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // CloneWithSameArgs copies Name and ExpectedReturnCode here, which the other commands
            // in this folder do not do.
            var clone = new CR14443_PiccResponseTime
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                ReturnUnit =
                    _returnUnit,
                Param = _param
            };
            return clone;
        }

        /// <summary>
        /// Exists or not this command for the current coupler
        /// </summary>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;

            var radioA = coupler.GetProtocolInterface(EProtocolInterface.RF_14443_A) as IR14443_TypeA;
            var couplerContactLess = coupler as CouplerContactless;
            // This refreshes the shared unit list as a side effect. A non-contactless coupler
            // yields an empty list.
            _availableUnits = couplerContactLess != null ? couplerContactLess.GetAvailableUnitsPiccResponseTime() : new List<EClUnit>();

            // Availability depends only on Type A support, while the units depend on the coupler's
            // type.
            return !(radioA == null);
        }

        /// <summary>
        /// Displays the current property of this command.
        /// </summary>
        /// <returns>List of properties</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field is kept so UpdateDescription can change its text later, whenever Param
            // changes.
            _cbParam = new ComboBoxPropertyField("Action", "", PropertyHelper<CR14443_PiccResponseTime>.GetProperty(t => t.Param), this)
            {
                PossibleValues = ListPiccResponseTimeAction.ToDictionary(t => EnumTypeConverter.GetDisplayName(t),
                                                                     t => (object)t),
                DefaultValue = Param.ToString()
            };

            var cbReturnUnit = new ComboBoxPropertyField("Measurement unit", "Indicates the unit of the result.\r\nThe availables units depend on the coupler connected", PropertyHelper<CR14443_PiccResponseTime>.GetProperty(t => t.ReturnUnit)
                                                    , this)
            {
                PossibleValues = (AvailableUnits ?? new List<EClUnit> { ReturnUnit }).ToDictionary(t => EnumTypeConverter.GetDisplayName(t),
                                                             t => (object)t),
                DefaultValue = ReturnUnit.ToString()
            };

            // The description is set after the field exists, because UpdateDescription does
            // nothing while _cbParam is null.
            UpdateDescription();

            return new List<PropertyField>
            {
                _cbParam,cbReturnUnit
            };
        }

        /// <summary>
        /// Update the description of the property "Param"
        /// </summary>
        private void UpdateDescription()
        {
            if (_cbParam == null) return;

            _cbParam.Description = "Action to perform.";
            switch (Param)
            {
                case EClPiccResponseTimeAction.GetLastCommandDuration:
                    _cbParam.Description += Environment.NewLine + "Get the duration of the last command sent to the card.";
                    break;
                case EClPiccResponseTimeAction.StartMeasurement:
                    _cbParam.Description += Environment.NewLine + "Activate the measurement for the next commands.";
                    break;
                case EClPiccResponseTimeAction.StopMeasurement:
                    _cbParam.Description += Environment.NewLine + "Stop the measurement.";
                    break;
                case EClPiccResponseTimeAction.GetLastTr1Duration:
                    _cbParam.Description += Environment.NewLine + "Get the duration of TR1 (Type B).";
                    break;
                default:
                    // Any action outside the four listed ones throws here.
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        ///  Executes command natively regarding to the given parameters.
        /// </summary>
        /// <param name="coupler">Opened coupler that should be used</param>
        /// <param name="args">Arguments for execution</param>
        /// <param name="parent">Parent command container that can be used for execution work</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {

            base.ExecuteNative(coupler, args, parent);
            var radioA = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.RF_14443_A);
            // Every action goes to the reader, but only the two Get actions report their value.
            // Start and Stop produce no result line.
            int value = radioA.PiccResponseTime(Param, _returnUnit);

            switch (Param)
            {
                case EClPiccResponseTimeAction.GetLastCommandDuration:
                    // An example result line is " duration of the last command: 250 <unit display
                    // name>".
                    Result.AppendLine(string.Format(" duration of the last command: {0} {1}", value, EnumTypeConverter.GetDisplayName(ReturnUnit)));
                    break;
                case EClPiccResponseTimeAction.GetLastTr1Duration:
                    Result.AppendLine(string.Format(" duration of TR1: {0} {1}", value, EnumTypeConverter.GetDisplayName(ReturnUnit)));
                    break;
            }
        }

    }
}
