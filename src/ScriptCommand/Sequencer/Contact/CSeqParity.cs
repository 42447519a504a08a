/*
 * Builds a sequencer perturbation command that forces a parity error, either on reception or on
 * transmission with a chosen number of consecutive errors. A CPerturbationParity object created in
 * the constructor holds both values. The IsParityOut and ErrorNumberOut wrappers let the property
 * grid edit these values, and each wrapper raises the interface description change. The direction
 * choice also enables or disables the error count field kept from the last GetProperties call, and
 * execution sends the object to the inherited ExecuteNativeCommand.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Enums;
using LanraRa.Resources.Culture;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using LanraRa.Interfaces;


namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqParity : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        #region Fields

        readonly string[] _arborescence = { NameSpaceResources.Sequencer,
                                            NameSpaceResources.AddPerturbation,
                                            NameSpaceResources.ForceParityError };

        private readonly CPerturbationParity _action;
         /// <summary>
         /// Stored so IsParityOut can enable it only for the transmission direction; null before
         /// GetProperties runs.
         /// </summary>
         private NumericUpDownField _errorsUpDownField;
        #endregion
        public CSeqParity()
        {
            _action = new CPerturbationParity();
            _action.PropertyChanged += parameter_PropertyChanged;
        }
        #region SubCommand
        [XmlElement]
        public CPerturbationParity Parity
        {
            get
            {
                return _action;
            }
            // Copies both values into the constructor-created instance so its PropertyChanged
            // subscription survives; a null value is ignored.
            set
            {
                if (_action != null && value != null)
                {
                    _action.ErrorNumberOut = value.ErrorNumberOut;
                    _action.IsParityOut = value.IsParityOut;
                }

            }
        }
        #endregion
        #region PluginParameters
        public bool IsParityOut
        {
            get { return _action.IsParityOut; }
            // Acts only on a change: it stores the direction, enables the error count field when
            // the direction is out and disables it when in, then raises the description change.
            set
            {
                if (_action != null && _action.IsParityOut != value)
                {
                    _action.IsParityOut = value;
                    if (_errorsUpDownField != null)
                    {
                        _errorsUpDownField.Enable = value;
                    }

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        public int ErrorNumberOut { 
            get { return _action.ErrorNumberOut; }
            // Unlike IsParityOut, this raises the description change on every assignment, even
            // when the value is unchanged.
            set { _action.ErrorNumberOut = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        #endregion
        #region BaseCommand


        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        " + NameSpaceResources.ForceParityError;
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Out direction shows the error count, so 3 gives " Consecutive Error: 3" with a
                // leading space; in direction shows only the fixed text.
                if (_action.IsParityOut)
                {
                    return string.Format(" Consecutive Error: {0}", _action.ErrorNumberOut);
                }
                return string.Format ("Parity in");
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The radio buttons map the in label to false and the out label to true, matching
            // IsParityOut.
            var parityDirectionsPropertyField = new RadioButtonPropertyField("Parity Direction",
                                                                             "In: Force a parity error in reception for the next character.\r\nOut: Force a parity error in transmission for the next character.",
                                                                             PropertyHelper<CSeqParity>.GetProperty(t=>t.IsParityOut),
                                                                             true, this, EStackPanelOrientation.Vertical
            )
            {
                ValueMapping = new Dictionary<string, object>
                {
                    {"In (from ICC to IFD)", false},
                    {"Out (from IFD to ICC)", true},
                }
            };
            
             // Bounds come from the action's own minimum and maximum, and the field starts enabled
             // only when the direction is already out.
             _errorsUpDownField = new NumericUpDownField("Number of Consecutive Errors",
                                      "Defines the number of consecutive parity error on the same repeated character.",
                                      PropertyHelper<CSeqParity>.GetProperty(t => t.ErrorNumberOut),
                                      FieldType.NumericUpDown,
                                      _action.ErrorNumberOutMin, _action.ErrorNumberOutMax, this)
            {
                Enable = IsParityOut
            };

            return new List<PropertyField> {parityDirectionsPropertyField, _errorsUpDownField};
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.C7816_FORCE_PARITY_ERROR);
        }

        public override string ToolTipText
        {
            get
            {
                return "Set parity and parity error checking";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Set parity and parity error checking";
            }
        }


        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CSeqParity();
            // Copy overwrites the fresh command's constructor-created action with this command's
            // values.
            command.Parity.Copy(Parity);
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Base execution runs first; a false return from sending the action marks the result
            // failed.
            if (!ExecuteNativeCommand(_action, coupler, args, parent))
            { Result.Failed = true; }
        }
        #endregion
    }
}
