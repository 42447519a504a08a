/*
 * Tells the reader sequencer whether a type B PICC sends an End Of Frame in its responses, through
 * a wrapped action holding one boolean. A radio button edits that flag through EofIsPresent, and
 * the summary text reflects its current state. The command is available when the coupler supports
 * the PICC common EOF presence action. The same action object is exposed to the base class through
 * Action and is also what ExecuteNative sends.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.Annotations;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{

    public class SeqCl_ModeNoEof : CSeqCl_CommandBase,
        IScriptCommand,
        IScriptSequence
    {

        #region ATTRIBUTES
        /// <summary>
        /// Readonly; the ModeNoEof setter copies into it, so this instance and its PropertyChanged
        /// subscription stay in place.
        /// </summary>
        private readonly ClModeNoEof _modeNoEof;
        #endregion

        #region Arborescence
        private readonly string[] _arborescence = new[]
        {
            "Reader Sequencer", "Add (Configure)", "Add Type B", "PICC EOF presence",
        };
        #endregion

        #region CONSTRUCTEUR

        public SeqCl_ModeNoEof()
        {
            // Binds the action to the plugin's current coupler when one exists.
            _modeNoEof = CScriptPlugin.Coupler != null
                            ? new ClModeNoEof(CScriptPlugin.Coupler)
                            : new ClModeNoEof();
            _modeNoEof.PropertyChanged += parameter_PropertyChanged;
        }
        #endregion


        #region PROPERTIES
        [XmlElement]
        public ClModeNoEof ModeNoEof
        {
            get { return _modeNoEof; }
            set
            {
                // A null value is ignored; otherwise only EofIsPresent is copied.
                if (_modeNoEof != null && value != null)
                {
                    _modeNoEof.EofIsPresent = value.EofIsPresent;
                }
            }
        }

        [XmlIgnore]
        public bool EofIsPresent
        {
            // The flag is serialized only through ModeNoEof; this pass-through exists for the
            // radio button binding.
            get { return ModeNoEof.EofIsPresent; }
            // Marks the setter as used even though it is only reached through the property
            // binding.
            [UsedImplicitly]
            set { ModeNoEof.EofIsPresent = value; }
        }
        #endregion

        #region IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        PICC EOF presence";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // The flag maps to one of two fixed summary sentences.
                return ModeNoEof.EofIsPresent ? "PICC End of Frames are present" : "PICC End of Frames are not present";
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            // Delegates to the base check for the PICC common EOF presence action.
            return Exists(coupler, ESeqAction.PiccCommonEofPresence);
        }

        public override string ToolTipText
        {
            get { return "Indicates if the Picc type B sends or doesn’t send the End Of Frame."; }
        }

        public override string DescriptionText
        {
            get
            {
                return
                    "Indicates if the Picc type B sends or doesn’t send the End Of Frame.\r\n" +
                    "When a PICC type B doesn’t send EOF, it is mandatory to inform the system in order to detect the end of transmission as soon as the subcarrier disappears.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var radioButton = new RadioButtonPropertyField("PICC EOF",
                                                           "If \"Not present\" is checked, indicates that the PICC does not send End of Frames in its responses.\r\nIf \"Present\" is checked, indicates that the EOF are present.",
                                                           PropertyHelper<SeqCl_ModeNoEof>.GetProperty(t => t.EofIsPresent),
                                                           true,
                                                           this,
                                                           Enums.EStackPanelOrientation.Vertical)
                                      {
                                              ValueMapping = new Dictionary<string, object>()
                                                             {
                                                                     { "Present", true }, { "Not present", false }
                                                             }
                                      };
            
            return new List<PropertyField>(){radioButton};
        }
        #endregion

        #region IScriptSequence
        public override IScriptCommand CloneWithSameArgs()
        {
            // The copy is only a carrier, since the ModeNoEof setter copies EofIsPresent into the
            // clone's own action.
            var modeNoEof = new ClModeNoEof();
            modeNoEof.Copy(ModeNoEof);
            var command = new SeqCl_ModeNoEof() { ModeNoEof = modeNoEof };
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return from the shared execution marks this command's result as failed.
            if(!ExecuteNativeCommand(_modeNoEof, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        protected override CSeqActionBase Action
        {
            // Gives the base class the same action instance that this command edits and executes.
            get { return _modeNoEof; }
        }

        #endregion
    }
}
