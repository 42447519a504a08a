/*
 * Defines the sequencer command that receives a given number of SWP characters. That count is
 * stored in a CExchgSwpReceive, which, unlike the signal commands, is always created without the
 * coupler. The property editor binds to Characters.NbCharacters within the limits that object
 * reports. InParameter shows the count. ExecuteNative sends the payload through the coupler and
 * marks the result failed when the call returns false.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqSwpExchgReceive : CSeqCommandBase
    {
        private readonly CExchgSwpReceive _exchgReceive;
        private readonly string[] _arborescence = { "Sequencer", "Add (Exchange Data)", "SWP", "Receive SWP data" };
        
        public CSeqSwpExchgReceive()
        {
            _exchgReceive = new CExchgSwpReceive();
            _exchgReceive.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CExchgSwpReceive Characters
        {
            get
            {
                return _exchgReceive;
            }
            // Deserialization only copies NbCharacters into the existing payload, so the
            // constructor's PropertyChanged subscription is kept. A null value leaves the count
            // unchanged.
            set
            {
                if (_exchgReceive != null && value != null)
                {
                    _exchgReceive.NbCharacters = value.NbCharacters;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("        Receive SWP data");
            }
        }      

        /// <summary>
        /// Uses the singular form only for exactly 1, so 1 gives "1 character" while 0 or 5 gives
        /// "0 characters" or "5 characters".
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return (_exchgReceive.NbCharacters + (_exchgReceive.NbCharacters == 1 ? " character" : " characters"));
            }
        }

        /// <summary>
        /// Characters is passed as the target object, so edits go straight to the payload and reach
        /// parameter_PropertyChanged through its own event. The range comes from NbCharMin and
        /// NbCharMax.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var nbCharField = new NumericUpDownField("Bytes Number", DescriptionText, PropertyHelper<CSeqSwpExchgReceive>.GetProperty(t => t.Characters.NbCharacters), FieldType.NumericUpDown, Characters.NbCharMin, Characters.NbCharMax, this, Characters);
 
            return (new List<PropertyField> { nbCharField });
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.EXCHG_SWP_RECEIVE);
        }

        public override string ToolTipText
        {
            get
            {
                return ("Receive SWP Data");
            }
        }

        public override string DescriptionText
        {
            get
            {
                return ("Defines the number of characters to be received from the smart card");
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// The new command gets its own payload and subscription from its constructor, and Copy
        /// then transfers the values.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var copy = new CSeqSwpExchgReceive();
            copy.Characters.Copy(Characters);
            return (copy);
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Execute the command via the coupler
            if (!ExecuteNativeCommand(_exchgReceive, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
