/*
 * Adds a parity setting to the open sequence, held in a CParameterParitySet that is created in the
 * constructor and never replaced. The UI offers a combo box bound to the nested
 * ParitySet.ParitySet value, listing every EParitySet member by its display name. InParameter
 * shows the current choice the same way. Execution passes the parameter object to
 * ExecuteNativeCommand and marks the result failed on a false return.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Action;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqParitySet : CSeqCommandBase, IScriptSequence
    {
        private readonly string[] _arborescence = { "Sequencer", "Add (Parameter)", "Parity Set" };

        public CSeqParitySet()
        {
            // Created eagerly, unlike the lazily built activation objects, so _paritySet is
            // non-null from construction and the getter needs no null check. The subscription
            // routes the object's changes to parameter_PropertyChanged.
            _paritySet = new CParameterParitySet();
            _paritySet.PropertyChanged += parameter_PropertyChanged;
        }

        #region Properties

        [XmlElement]
        public CParameterParitySet ParitySet
        {
            get
            {
                return _paritySet;
            }
            set
            {
                // The field is readonly, so the assigned object's ParitySet value is copied in
                // rather than the object being swapped. A null value is ignored.
                if (_paritySet == null || value == null)
                    return;
                _paritySet.ParitySet = value.ParitySet;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Parity Set";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Uses the same display-name lookup as the combo box, so the summary text matches
                // the entry shown in the UI.
                return "Parity: " + EnumTypeConverter.GetDisplayName(_paritySet.ParitySet);
            }
        }

        #endregion

        #region IScriptCommandBase Members

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The binding path reaches into the parameter object, which is also passed to the
            // field. PossibleValues maps each display name to its enum member, and DefaultValue
            // preselects the current member by name.
            var parity = new ComboBoxPropertyField("Parity", "Select the parity mode",
                                                   PropertyHelper<CSeqParitySet>.GetProperty(t => t.ParitySet.ParitySet),
                                                   this, ParitySet)
            {
                PossibleValues =
                    typeof (EParitySet).GetEnumValues().Cast<EParitySet>().ToDictionary(
                        t => t.GetDisplayName(), t => t as object),
                DefaultValue = ParitySet.ParitySet.GetDisplayName()
            };

            return new List<PropertyField> { parity };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Supported only when the coupler offers the ParitySet sequence action.
            return Exists(coupler, ESeqAction.ParitySet);
        }

        public override string ToolTipText
        {
            get
            {
                return "Defines how the parity is applied to the characters";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Defines how the parity is applied to the characters";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        #endregion

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqParitySet();
            // Copy fills the clone's own parameter object, created in its constructor, so the two
            // commands stay independent.
            clone._paritySet.Copy(_paritySet);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNativeCommand(_paritySet, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        /// <summary>
        /// Assigned once in the constructor; being readonly is why the ParitySet setter copies
        /// values instead of replacing the object.
        /// </summary>
        private readonly CParameterParitySet _paritySet;

    }
}
