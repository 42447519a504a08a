/*
 * Configures a contactless card type as one sequencer step. Two objects work together: the
 * CClCardType action holds the selected type code and the coupler's list of available types, while
 * _clCardType holds the matching list entry. Only that entry is serialized, because the action
 * property is marked XmlIgnore. The ClCardType getter re-finds the entry from the action's code,
 * and the setter writes the code back into the action, keeping the two in step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol.Sequencer;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using CClCardType = MPSDK.Protocol.Sequencer.Contactless.Action.CClCardType;
using CClCardTypeValue = MPSDK.MPCom.Enumeration.ContactLess.CClCardType;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_SelectCardType : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// The action sent to the coupler, which is also the source of ListCardType. It is created
        /// once and updated in place.
        /// </summary>
        private readonly CClCardType _cardType;
        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Common", "Select Card Type" };
        private CClCardTypeValue _clCardType;

        public CSeqCl_SelectCardType()
        {
            // The initial value is a fresh entry. With a coupler and a non-empty list it becomes
            // the first listed type. Either way, its code is pushed into the action.
            _clCardType = new CClCardTypeValue();
            if (CScriptPlugin.Coupler != null)
            {
                _cardType = new CClCardType(CScriptPlugin.Coupler);
                if (_cardType.ListCardType.Count > 0)
                {
                    _clCardType = _cardType.ListCardType.First();
                }
                _cardType.CardType = _clCardType.CardType;
            }
            else
            {
                _cardType = new CClCardType();
            }

            _cardType.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlIgnore]
        public CClCardType CardType
        {
            get
            {
                return _cardType;
            }
            // Only the type code is copied. A null value is ignored.
            set
            {
                if (_cardType != null && value != null)
                {
                    _cardType.CardType = value.CardType;
                }
            }
        }
        [XmlElement]
        public CClCardTypeValue ClCardType
        {
            // The getter also resyncs _clCardType with the selected CardType; when Find returns
            // null, the previous value is kept.
            get
            {
                // A null entry is replaced with the first listed type, and that type's code is
                // pushed into the action.
                if (_clCardType == null)
                {
                    _clCardType = _cardType.ListCardType[0];
                    _cardType.CardType = _clCardType.CardType;
                    
                }
                else
                {
                    _clCardType = _cardType.ListCardType.Find(t => t.CardType == _cardType.CardType) ?? _clCardType;
                }
                return _clCardType;
            }
            // Incoming entries are passed through CContactLessEFactory.UpdateClCardTypeVersion
            // before use, and the result's code drives the action. A null value is ignored.
            set
            {
                if (_clCardType != null && value != null)
                {
                    var factory = new CContactLessEFactory();
                    _clCardType = factory.UpdateClCardTypeVersion(value);
                    _cardType.CardType = _clCardType.CardType;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return @"        Select Card Type"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Reading through the getter resyncs the entry first. A null label shows as empty.
                return ClCardType.Label ?? "";
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The combo maps each entry's label to its type code and is bound to the action's
            // CardType. Labels must be unique, because ToDictionary throws on a duplicate key.
            // DefaultValue reads _clCardType directly, without the getter's resync.
            var cardType = new ComboBoxPropertyField("Card Type",
                "Defines the type of the card.",
                PropertyHelper<CSeqCl_SelectCardType>.GetProperty(t => t.CardType.CardType),
                this,
                CardType)
            {
                PossibleValues = CardType.ListCardType.ToList().ToDictionary(t => t.Label, t => (object)t.CardType),
                DefaultValue = _clCardType.Label
            };

            return new List<PropertyField> { cardType };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.SelectCardType);
        }

        public override string ToolTipText
        {
            get { return "Select card type"; }
        }

        public override string DescriptionText
        {
            get
            {
                return "This API automatically set card parameters with their default values.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The action is copied first. The entry is then assigned through the setter, so the
            // factory runs on it and its code is written into the new action.
            CSeqCl_SelectCardType retValue = new CSeqCl_SelectCardType();
            retValue.CardType.Copy(_cardType);
            retValue.ClCardType = _clCardType;
            return retValue;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Sends the action with its current type code. A failure marks the result as failed.
            if (!ExecuteNativeCommand(_cardType, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
