/*
 * Exposes a "Vicinity Wait EOF" simulator action as an editable, serializable script command that
 * holds one CClVicinityWaitEof instance. The constructor binds that action to the plugin coupler
 * when one exists, gives it defaults of CRC enabled and an empty response, and forwards its
 * property changes to parameter_PropertyChanged. The editor shows two fields: a hex response text
 * and a CRC checkbox. Setting the response through this wrapper also derives the frame length. XML
 * deserialization copies values into the existing action, and execution hands that action to the
 * base ExecuteNative helper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless.Scenarii.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless {
    public class CSimCl_VicinityWaitEof : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor. Every property, editor field, clone and execution reads
        /// or writes through this single instance.
        /// </summary>
        private readonly CClVicinityWaitEof _vicinityWaitEof;
        /// <summary>
        /// Menu path under which the command is offered, from the outermost entry to the leaf.
        /// </summary>
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Action)", "Add Type Vicinity", "Vicinity Wait EOF" };

        #endregion // Fields

        #region Constructors

        public CSimCl_VicinityWaitEof()
        {
            // Without a coupler, the parameterless constructor is used, so a command can still be
            // built and edited offline.
            _vicinityWaitEof = CScriptPlugin.Coupler == null ? new CClVicinityWaitEof() : new CClVicinityWaitEof(CScriptPlugin.Coupler);
            _vicinityWaitEof.PiccCrc = CClVicinityWaitEof.EPiccCrc.Enable;
            // An empty response with length 0 matches the PiccResponse setter rule, where 0 hex
            // characters give a length of 0 bytes.
            _vicinityWaitEof.PiccFrameLength = 0;
            _vicinityWaitEof.PiccResponse = "";
            // Edits made on the action itself, such as those from the editor fields, reach the
            // base change handler through this subscription.
            _vicinityWaitEof.PropertyChanged += parameter_PropertyChanged;
      }
      #endregion //Constructors

      #region Properties

      /// <summary>
      /// The Simulator action parameter
      /// </summary>
      [XmlElement]
      public CClVicinityWaitEof VicinityWaitEof
      {
          get { return _vicinityWaitEof; }
            set
            {
                // The setter never replaces the instance, because the field is readonly. It copies
                // only CRC, length and response into it, so the event subscription survives. A
                // null incoming value is ignored.
                if(_vicinityWaitEof != null && value != null)
                {
                    _vicinityWaitEof.PiccCrc = value.PiccCrc;
                    _vicinityWaitEof.PiccFrameLength = value.PiccFrameLength;
                    _vicinityWaitEof.PiccResponse = value.PiccResponse;
                }
            }
        }

        [XmlIgnore]
        public string PiccResponse
        {
            get
            {
                return _vicinityWaitEof.PiccResponse;
            }
            set
            {
                _vicinityWaitEof.PiccResponse = value;
                // The length is half the hex character count. For example, "0A1B2C" gives 3, and
                // an odd count truncates, so 5 characters give 2.
                _vicinityWaitEof.PiccFrameLength = value.Length/2;
            }
        }
        
        [XmlIgnore]
        public override string DefaultName { get { return NAME_TAB + "Vicinity Wait EOF"; } }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "PiccResponse: " + _vicinityWaitEof.PiccResponse;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The checkbox toggles the action's PiccCrc between the Enable and Disable enum
            // values. It is bound through the VicinityWaitEof path, with that action as the target
            // object.
            var addCrcField = new CheckBoxPropertyField("Add CRC", "Allows to add or not a CRC.", PropertyHelper<CSimCl_VicinityWaitEof>.GetProperty(t => t.VicinityWaitEof.PiccCrc), this, VicinityWaitEof)
                {
                    CheckedValue = CClVicinityWaitEof.EPiccCrc.Enable,
                    UncheckedValue = CClVicinityWaitEof.EPiccCrc.Disable
                };
            // The data field binds to this wrapper's PiccResponse, whose setter also updates
            // PiccFrameLength.
            return new List<PropertyField>
                    {   new StringTextBoxPropertyField("Data to send", "An array of bytes containing the VICC frame.", PropertyHelper<CSimCl_VicinityWaitEof>.GetProperty(t => t.PiccResponse), FieldType.HexaStringTextBoxWithByteCount, this),
                        addCrcField};
        }

        public override bool Exists(ICoupler coupler)
        {
            // Returns false at once when the coupler lacks the action. Otherwise it also requires
            // a CouplerContactless whose Tcl2Based flag is set.
            if(!Exists(coupler, ESimAction.VicinityWaitEOF))
                return false;
            var couplerContactless = coupler as CouplerContactless;
            return couplerContactless != null && couplerContactless.Tcl2Based;
        }

        #region IScriptCommand Member

        public override string ToolTipText
        {
            get { return "Vicinity Wait EOF"; }
        }

        public override string DescriptionText
        {
            get
            {
                return
                        "This action waits only the EOF Vicinity coming from the reader and then allows to send the answer.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var obj = new CSimCl_VicinityWaitEof();
            // The clone builds its own action and subscription, then copies this action's values
            // into it.
            obj.VicinityWaitEof.Copy(_vicinityWaitEof);
            return obj;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A false result marks the command as failed. Nothing here clears the flag.
            if(!ExecuteNative(_vicinityWaitEof, coupler, args, parent))
                Result.Failed = true;
        }
        #endregion // IScriptCommand command

        #endregion Properties
    }
}
