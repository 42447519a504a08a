
/*
 * Defines a sequencer script command that receives a given number of characters from the card. The
 * count is kept in a CExchgReceive that is created in the constructor and watched by the base
 * change handler. NbCharacters is the editable view of that count, bounded in the property grid by
 * NbCharMin and NbCharMax. The Characters property carries the count through XML serialization.
 * ExecuteNative passes the same object to ExecuteNativeCommand and marks the result failed on a
 * false return.
 */
namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using LanraRa.BusinessObjects;
    using LanraRa.Interfaces;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using MPSDK;
    using MPSDK.Protocol.Sequencer;

    public class CSeqExchgReceive : CSeqCommandBase, IScriptSequence
    {
        /// <summary>
        /// Readonly and assigned in the constructor, so this object and its subscription last for
        /// the command's lifetime.
        /// </summary>
        private readonly CExchgReceive _exchgReceive;

        public CSeqExchgReceive()
        {
            _exchgReceive = new CExchgReceive();
            _exchgReceive.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CExchgReceive Characters
        {
            get
            {
                return _exchgReceive;
            }
            set
            {
                // Copies only the count into the existing object, so the subscription stays
                // attached instead of the instance being swapped.
                if (_exchgReceive != null && value != null)
                {
                    _exchgReceive.NbCharacters = value.NbCharacters;
                }
            }
        }

        public int NbCharacters
        {
            get
            {
                // Returns 0 when no object is present.
                return Characters != null ? Characters.NbCharacters : 0;
            }
            set
            {
                if (Characters != null)
                {
                    // The description-changed event fires only when the value was actually stored.
                    Characters.NbCharacters = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Receive ISO data";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // The singular is chosen only for exactly one: 1 gives "1 character", while 0
                // gives "0 characters" and 3 gives "3 characters".
                return string.Concat(_exchgReceive.NbCharacters,
                                    _exchgReceive.NbCharacters == 1
                                        ? " character"
                                        : " characters");
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The spin box limits come from the CExchgReceive object. The field is bound to
            // NbCharacters, so edits go through its setter and refresh the description.
            var nbBytes = new NumericUpDownField(
                "Bytes Number",
                "Defines bit sampling for all bits",
                PropertyHelper<CSeqExchgReceive>.GetProperty(t => t.NbCharacters),
                FieldType.NumericUpDown,
                Characters.NbCharMin,
                Characters.NbCharMax,
                this);

            return new List<PropertyField>
            {
                nbBytes
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.ExchgReceiveIsoData);
        }

        public override string ToolTipText
        {
            get
            {
                return "Receive ISO Data";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Defines the number of characters to be received from the smart card";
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
            var command = new CSeqExchgReceive();

            // The fresh command already owns a subscribed CExchgReceive. Copy fills that object
            // rather than sharing this command's instance.
            command.Characters.Copy(Characters);

            return command;
        }

        public override void ExecuteNative(
            ICoupler coupler,
            ScriptCommandArgs args,
            INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Uses the field directly; a false return marks Result as failed.
            if (!ExecuteNativeCommand(_exchgReceive, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        private readonly string[] _arborescence =
        {
            "Sequencer",
            "Add (Exchange Data)",
            "Receive ISO data"
        };
    }
}
