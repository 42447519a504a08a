/*
 * Exposes the "Initialize HCR Sequence" simulator action as an editable, serializable script
 * command. It holds the HCR SE message and the clock-cycle delay before it is sent. The
 * constructor binds a CClHcrInit to the plugin coupler when one exists and forwards its property
 * changes. XML sees Delay and Data, which map onto the action's Time and SE_Message. The editor
 * binds to Time and the string form of the message. Execution runs the base ExecuteNative and then
 * the action, flagging failure when the action reports false.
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
    public class CSimCl_HcrInit : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Fields

        /// <summary>
        /// The single action instance behind every property, editor field, clone and execution.
        /// </summary>
        private readonly CClHcrInit _init;
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Action)", "Initialize HCR Sequence" };

        #endregion // Fields

        #region Constructors

        public CSimCl_HcrInit()
        {
            // Falls back to the parameterless constructor when no coupler is available.
            if(CScriptPlugin.Coupler != null)
            {
                _init = new CClHcrInit(CScriptPlugin.Coupler);
            }
            else
            {
              _init = new CClHcrInit();
            }
            // Routes action edits to the base change handler.
            _init.PropertyChanged += parameter_PropertyChanged;

      }
      #endregion //Constructors

      #region Properties

      [XmlElement]
      public int Delay
      {
          // Serialized as Delay but stored in the action's Time. The value counts clock cycles.
          get { return _init.Time; }
            set { if(_init != null) _init.Time = value; }
        }

      [XmlElement]
      public byte[] Data
      {
          // The HCR message bytes, stored in the action's SE_Message.
          get { return _init.SE_Message; }
            set { if(_init != null) _init.SE_Message = value; }
        }
        
        [XmlIgnore]
        public override string DefaultName { get { return NAME_TAB + "Initialize HCR Sequence"; } }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // For example, a Time of 50 yields "Send: " plus the hex message plus " after 50
                // clk".
                return "Send: " + CHexTools.ConvertBytesToHexString(_init.SE_Message) + " after " + _init.Time + " clk";
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The 0 to 1000 cycle range applies to the editor control only. The Delay setter
            // accepts any int.
            var delayField = new NumericUpDownField("Nb Clock Cycles", "Defines the time in clock cycles between the Clock_ON_HCR event and the transmission of the HCR SE message.", PropertyHelper<CClHcrInit>.GetProperty(t => t.Time), FieldType.NumericUpDown, 0, 1000, this, _init);
            var messageField = new StringTextBoxPropertyField("HCR Message", "Byte representing the HCR message.", PropertyHelper<CClHcrInit>.GetProperty(t => t.SEMessageAsString), FieldType.HexaStringTextBox, 2, 2, this, _init);
            var fields = new PropertyField[] { delayField, messageField };
            return fields;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var obj = new CSimCl_HcrInit();
            // Copies both values through the public setters onto a freshly constructed command.
            obj.Delay = Delay;
            obj.Data = Data;
            return obj;
        }

        public override bool Exists(ICoupler coupler)
        {
            // Only a capability check on the coupler.
            return Exists(coupler, ESimAction.HcrInit);
        }
        #region IScriptCommand Member

        public override string ToolTipText
        {
            get { return "Initialize HCR Sequence"; }
        }

        public override string DescriptionText
        {
            get
            {
              return "Defines the HCR init message to send to the CLF.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base call runs first. The command is marked failed only when the action returns
            // false.
            base.ExecuteNative(coupler, args, parent);
            if(!ExecuteNative(_init, coupler, args, parent))
                Result.Failed = true;
        }
        #endregion // IScriptCommand command

        #endregion Properties
    }
}
