/*
 * Defines two Type A script commands that share one ClAnticollisionCln action:
 * CSeqCl_Anticollision sends anticollision then SELECT, and CSeqCl_Select reuses it with
 * SendOnlySelect set through the constructor flag. The cascade level is the only edited value.
 * Changing it updates the action and, once GetProperties has built the combo box, rewrites that
 * field's description through the virtual GetCascadeLevelDescription, which the subclass overrides
 * with its own wording. Cloning copies only the cascade level, so each class clones through its
 * own constructor to keep its SendOnlySelect setting. Execution hands the action to the base class
 * and marks the result failed on a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    [UsedImplicitly]
    public class CSeqCl_Anticollision : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// Holds both the cascade level and the SendOnlySelect flag; the flag is fixed at
        /// construction and no property here exposes it.
        /// </summary>
        private readonly ClAnticollisionCln _anticollision;
        /// <summary>
        /// Null until GetProperties runs; kept so later cascade level changes can update the combo
        /// box's description.
        /// </summary>
        private ComboBoxPropertyField _cascadeLevelField;

        public CSeqCl_Anticollision()
            : this(false)
        {
        }

        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Action)", "Add Type A", "Anticollision & Select" };

        public CSeqCl_Anticollision(bool onlySelect)
        {
            // CSeqCl_Select passes true here, and the parameterless constructor passes false.
            _anticollision = new ClAnticollisionCln { SendOnlySelect = onlySelect };
            _anticollision.PropertyChanged += parameter_PropertyChanged;
        }

        public ClAnticollisionCln.ECascadeLevel CascadeLevel
        {
            get
            {
                return _anticollision.CascadeLevel;
            }
            // Writes through to the action and refreshes the field description on every
            // assignment, even one that repeats the current level; no UI change event is raised
            // here.
            set
            {
                _anticollision.CascadeLevel = value;
                SetDescription();
            }
        }

        private void SetDescription()
        {
            if (_cascadeLevelField is not null)
            {
                _cascadeLevelField.Description = GetCascadeLevelDescription();
            }
        }

        /// <summary>
        /// Virtual so CSeqCl_Select can supply SELECT-only wording; GetProperties and
        /// SetDescription both call it, so an override changes both the initial and the refreshed
        /// text. Any value outside the three levels, such as a cast integer, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected virtual string GetCascadeLevelDescription()
        {
            switch (CascadeLevel)
            {
                case ClAnticollisionCln.ECascadeLevel.CASCADE_LEVEL_1:
                    return "Send the ANTICOLLISION then the SELECT commands for Cascade Level 1";
                case ClAnticollisionCln.ECascadeLevel.CASCADE_LEVEL_2:
                    return "Send the ANTICOLLISION then the SELECT commands for Cascade Level 2";
                case ClAnticollisionCln.ECascadeLevel.CASCADE_LEVEL_3:
                    return "Send the ANTICOLLISION then the SELECT commands for Cascade Level 3";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Anticollision & Select"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Cascade level = " + CascadeLevel.Name(); }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The combo box offers every ECascadeLevel value keyed by its Name() text and maps
            // each back to the enum value; ToDictionary throws if two levels share a name.
            // DefaultValue is the current level's name, so a command already set to
            // CASCADE_LEVEL_2 shows that level's name when the panel is built.
            _cascadeLevelField = new ComboBoxPropertyField("Cascade Level", GetCascadeLevelDescription(),
                                                            PropertyHelper<CSeqCl_Anticollision>.GetProperty(t => t.CascadeLevel), this)
                                                            {
                                                                PossibleValues = Enum.GetValues(typeof(ClAnticollisionCln.ECascadeLevel)).Cast<ClAnticollisionCln.ECascadeLevel>()
                                                                .ToDictionary(t => t.Name(), t => (object)t),
                                                                DefaultValue = CascadeLevel.Name()
                                                            };

            return new List<PropertyField> { _cascadeLevelField };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Checks for the ACTIVATION_CL_TYPE_A action; CSeqCl_Select inherits this check
            // unchanged.
            return Exists(coupler, ESeqAction.ACTIVATION_CL_TYPE_A);
        }

        public override string ToolTipText
        {
            get { return "Send the anticollision command then the SELECT command."; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Send the anticollision command then the SELECT command.\r\n" +
                       "This commands automatically handles the UID of the card. It can be used with cards using a random UID.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the cascade level is copied; SendOnlySelect comes from the parameterless
            // constructor, so a subclass that needs a different flag must override this method.
            return new CSeqCl_Anticollision
            {
                CascadeLevel = CascadeLevel
            };
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNativeCommand(_anticollision, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        protected override CSeqActionBase Action
        {
            get { return _anticollision; }
        }
    }

    /// <summary>
    /// Inherits execution, Exists, InParameter, GetProperties and the Action hook unchanged. It
    /// changes only the constructor flag, the description texts, the menu path and the type
    /// produced by cloning.
    /// </summary>
    [UsedImplicitly]
    public class CSeqCl_Select : CSeqCl_Anticollision
    {
        /// <summary>
        /// Hides the base class's private array of the same name; the Arborescence override below
        /// returns this one instead.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Action)", "Add Type A", "Select" };

        /// <summary>
        /// Passing true sets SendOnlySelect on the shared action, the one behavioral difference
        /// from the base command.
        /// </summary>
        public CSeqCl_Select()
            : base(true)
        {
        }

        protected override string GetCascadeLevelDescription()
        {
            switch (CascadeLevel)
            {
                case ClAnticollisionCln.ECascadeLevel.CASCADE_LEVEL_1:
                    return "Send the SELECT commands for Cascade Level 1";
                case ClAnticollisionCln.ECascadeLevel.CASCADE_LEVEL_2:
                    return "Send the SELECT commands for Cascade Level 2";
                case ClAnticollisionCln.ECascadeLevel.CASCADE_LEVEL_3:
                    return "Send the SELECT commands for Cascade Level 3";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Select"; }
        }

        public override string ToolTipText
        {
            get { return "Send the SELECT command (Anticollision & Select must have been called before)."; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Send the SELECT command (Anticollision & Select must have been called before).\r\n" +
                       "This commands automatically handles the UID of the card. It can be used with cards using a random UID.\r\n" +
                       "The command Anticollision & Select must have been called before to be able to retrieve the UID.\r\n" +
                       "This command can be used when the selection of the card has already been performed, and the card has been set in HALT state.\r\n" +
                       "In this case, the card may be activated with a SELECT command sent just after the ATQA is received.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Creates a CSeqCl_Select so the clone keeps SendOnlySelect true; the inherited clone
        /// would produce an anticollision command with the flag false.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            return new CSeqCl_Select
            {
                CascadeLevel = CascadeLevel
            };
        }
    }
}
