
/*
 * Defines a sequencer script command that sends hexadecimal character data to the card. The data
 * is held as a string in a CExchgSend that is built and subscribed in the constructor. The
 * property grid edits the string through CommandCharacters in a hexadecimal text box. InParameter
 * renders it as dash-separated character pairs for display, and Characters carries it through XML
 * serialization. ExecuteNative passes the object to ExecuteNativeCommand and marks the result
 * failed when that returns false.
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

    public class CSeqExchgSend : CSeqCommandBase, IScriptSequence
    {
        private readonly CExchgSend _exchgSend;

        public CSeqExchgSend()
        {
            _exchgSend = new CExchgSend();
            _exchgSend.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CExchgSend Characters
        {
            get
            {
                return _exchgSend;
            }
            set
            {
                // Copies only the string into the existing object, so the change handler attached
                // in the constructor stays in place.
                if (_exchgSend != null && value != null)
                {
                    _exchgSend.Characters = value.Characters;
                }
            }
        }

        public string CommandCharacters
        {
            get
            {
                // Returns an empty string instead of null, so bound text boxes always receive
                // text.
                if (_exchgSend != null && _exchgSend.Characters != null)
                {
                    return _exchgSend.Characters;
                }

                return string.Empty;
            }
            set
            {
                // Null input is ignored and raises no description change. An empty string is
                // accepted and stored.
                if (value == null)
                {
                    return;
                }

                _exchgSend.Characters = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Send ISO data";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (!string.IsNullOrEmpty(_exchgSend.Characters))
                {
                    // Walks the string two characters at a time, appending each pair and then a
                    // dash unless that pair reached the end. For "A1B2C3": i=0 adds "A1-", i=2
                    // adds "B2-", and i=4 adds "C3" and breaks at i=6, giving "A1-B2-C3".
                    string str = string.Empty;
                    int i = 0;
                    while (i + 2 <= _exchgSend.Characters.Length)
                    {
                        str += _exchgSend.Characters.Substring(i, 2);
                        i += 2;
                        if (i >= _exchgSend.Characters.Length)
                        {
                            break;
                        }

                        str += "-";
                    }

                    return str;
                }

                // Null or empty data is shown as an empty string.
                return string.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Bound to CommandCharacters, so edits pass through its null check and raise the
            // description change.
            var command = new StringTextBoxPropertyField(
                "Data to send",
                DescriptionText,
                PropertyHelper<CSeqExchgSend>.GetProperty(t => t.CommandCharacters),
                FieldType.HexaStringTextBox,
                this);

            return new List<PropertyField>
            {
                command
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.ExchgSendIsoData);
        }

        public override string ToolTipText
        {
            get
            {
                return "Send ISO data";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Contained the hexadecimal value of thes characters to be sent to the smart card";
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
            var command = new CSeqExchgSend();

            // Copy fills the clone's own CExchgSend rather than sharing this one.
            command.Characters.Copy(Characters);

            return command;
        }

        public override void ExecuteNative(
            ICoupler coupler,
            ScriptCommandArgs args,
            INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(_exchgSend, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        private readonly string[] _arborescence =
        {
            "Sequencer",
            "Add (Exchange Data)",
            "Send ISO data"
        };
    }
}
