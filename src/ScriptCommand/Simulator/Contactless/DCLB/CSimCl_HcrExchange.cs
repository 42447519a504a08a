/*
 * Exposes an HCR CLF/SE exchange simulator action as an editable, serializable script command. It
 * holds the expected CLF message and the SE answer bytes. The constructor binds a
 * CClHcrClfExchange to the plugin coupler when one exists and forwards its property changes. XML
 * sees the two messages as byte arrays through ClfData and SeData. The editor fields instead bind
 * to the action's string forms, with the action as target. Execution runs the base ExecuteNative
 * first, then the action itself, and marks the result failed when the action reports false.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Conversions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless.DCLB {
    public class CSimCl_HcrExchange : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Fields

        /// <summary>
        /// The single action instance that the serialized properties, editor fields, clone and
        /// execution all share.
        /// </summary>
        private readonly CClHcrClfExchange _exchange;
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Action)", "HCR CLF/SE Exchange" };

        #endregion // Fields

        #region Constructors

        public CSimCl_HcrExchange()
        {
            // The coupler-bound constructor is used only when the plugin has a coupler, so the
            // command can be built without hardware.
            if(CScriptPlugin.Coupler != null)
            {
                _exchange = new CClHcrClfExchange(CScriptPlugin.Coupler);
            }
            else
            {
                _exchange = new CClHcrClfExchange();
            }
            // Forwards changes made on the action to the base handler.
            _exchange.PropertyChanged += parameter_PropertyChanged;

      }
      #endregion //Constructors

      #region Properties

      [XmlElement]
      public byte[] ClfData
      {
          // Maps the CLF_Message of the action directly. ClfData is the element name used when the
          // script is serialized.
          get { return _exchange.CLF_Message; }
            set { if(_exchange != null) _exchange.CLF_Message = value; }
        }

      [XmlElement]
      public byte[] SeData
      {
          // Maps the SE_Message of the action, which is the answer sent back.
          get { return _exchange.SE_Message; }
            set { if(_exchange != null) _exchange.SE_Message = value; }
        }
        
        [XmlIgnore]
        public override string DefaultName { get { return NAME_TAB + "HCR CLF/SE Exchange"; } }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Both messages are rendered with CHexTools, so the summary shows the bytes as hex
                // text.
                return "Expected CLF message: " + CHexTools.ConvertBytesToHexString(_exchange.CLF_Message) + " - SE_ACK message: " + CHexTools.ConvertBytesToHexString(_exchange.SE_Message);
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Both fields edit the action's string properties rather than the byte arrays, passing
            // _exchange as the object to update.
            var clfMessageField = new StringTextBoxPropertyField("Expected CLF Message", "Expected CLF Frame.", PropertyHelper<CClHcrClfExchange>.GetProperty(t => t.CLFMessageAsString), FieldType.HexaStringTextBox, 2, 2, this, _exchange);
            var clfMessageAckField = new StringTextBoxPropertyField("SE_ACK Message", "SE_ACK Message.", PropertyHelper<CClHcrClfExchange>.GetProperty(t => t.SEMessageAsString), FieldType.HexaStringTextBox, 2, 2, this, _exchange);
            var fields = new PropertyField[] { clfMessageField, clfMessageAckField };
            return fields;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var obj = new CSimCl_HcrExchange();
            // The clone is filled through the same setters that deserialization uses.
            obj.ClfData = ClfData;
            obj.SeData = SeData;
            return obj;
        }

        public override bool Exists(ICoupler coupler)
        {
            // Only checks that the coupler supports the action. No coupler type is checked.
            return Exists(coupler, ESimAction.HcrClfSeExchange);
        }
        #region IScriptCommand Member

        public override string ToolTipText
        {
            get { return "Defines an HCR CLF/SE exchange. The system waits for a HCR message coming from the CLF and simulates a HCR SE answer."; }
        }

        public override string DescriptionText
        {
            get
            {
              return "Defines an HCR CLF/SE exchange. The system waits for a HCR message coming from the CLF and simulates a HCR SE answer.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base call runs before the action is executed.
            base.ExecuteNative(coupler, args, parent);

            if(!ExecuteNative(_exchange, coupler, args, parent))
                Result.Failed = true;
        }
        #endregion // IScriptCommand command

        #endregion Properties
    }
}
