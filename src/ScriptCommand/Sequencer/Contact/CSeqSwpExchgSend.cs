/*
 * Defines the sequencer command that sends a frame of SWP characters, held as a hexadecimal string
 * in a CExchgSwpSend. The property editor binds to the protected Frame property rather than to the
 * payload, so each edit also raises OnUserInterfaceDescriptionChanged. InParameter splits the
 * string into two-character groups for display. ExecuteNative sends the payload through the
 * coupler and marks the result failed when the call returns false.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK.Protocol.Sequencer;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqSwpExchgSend : CSeqCommandBase
    {
        private readonly CExchgSwpSend _exchgSend;
        private readonly string[] _arborescence = { "Sequencer", "Add (Exchange Data)", "SWP", "Send SWP data" };

        public CSeqSwpExchgSend()
        {
            _exchgSend = new CExchgSwpSend();
            _exchgSend.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CExchgSwpSend Characters
        {
            get
            {
                return _exchgSend;
            }
            // Only the Characters string is copied into the payload created in the constructor,
            // which keeps its event subscription. A null value is ignored.
            set
            {
                if (_exchgSend != null && value != null)
                {
                    _exchgSend.Characters = value.Characters;
                }
            }
        }

        /// <summary>
        /// Writing through Frame, rather than directly through Characters.Characters, raises the
        /// description-changed event so the displayed InParameter can follow the new frame.
        /// </summary>
        protected string Frame
        {
            get
            {
                return _exchgSend.Characters;
            }
            set
            {
                _exchgSend.Characters = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }
       
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("        Send SWP data");
            }
        }      

        /// <summary>
        /// Returns an empty string for a null or empty frame. Otherwise it appends two characters
        /// at a time and puts a dash between groups. For example, "A0B1C2" gives "A0-B1-C2", and
        /// the loop stops once i reaches the length.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (string.IsNullOrEmpty(_exchgSend.Characters) == true) { return (string.Empty); }
                string inParam = string.Empty;
                int i = 0;

                // Read the parameter and convert into readable sequencer description
                while ((i + 2) <= _exchgSend.Characters.Length)
                {
                    inParam += _exchgSend.Characters.Substring(i, 2);
                    i += 2;
                    if (i >= _exchgSend.Characters.Length)
                    {
                        break;
                    }
                    inParam += "-";
                }
                return (inParam);
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor is a hexadecimal text box, and Characters.MaxFrameSize is passed as its
            // size argument.
            var setCharField = new StringTextBoxPropertyField("Frame", DescriptionText, PropertyHelper<CSeqSwpExchgSend>.GetProperty(t => t.Frame), FieldType.HexaStringTextBox, Characters.MaxFrameSize, 0, this);

            return (new List<PropertyField> { setCharField });
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.EXCHG_SWP_SEND);
        }

        public override string ToolTipText
        {
            get
            {
                return ("Send SWP data");
            }
        }

        public override string DescriptionText
        {
            get
            {
                return ("Contained the hexadecimal value of thes characters to be sent to the smart card");
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var copy = new CSeqSwpExchgSend();
            copy.Characters.Copy(Characters);
            return (copy);
        }

        /// <summary>
        /// Base.ExecuteNative runs first. The payload is sent afterwards, and a false return sets
        /// Result.Failed.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Execute the command via the coupler
            if (!ExecuteNativeCommand(_exchgSend, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
