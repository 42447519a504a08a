/*
 * A sequencer command that sends a bit frame over SWP exactly as given, with no SOF, CRC, EOF or
 * stuff bits added. It wraps one CPerturbationSwpRawFrame, built in the constructor, whose
 * PropertyChanged events go to the base parameter_PropertyChanged handler. The property setters
 * copy values into that object and never replace it, so the subscription stays in place.
 * GetProperties binds editor fields to the frame text and the bit count. ExecuteNative runs the
 * base step first, then passes the object to ExecuteNativeCommand, and a false return marks
 * Result.Failed.
 */
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    /// <summary>
    /// This class describes the Swp raw frame perturbation and the way to execute it in native mode
    /// </summary>
    public class CSeqPerturbationSwpRawFrame : CSeqCommandBase
    {
        /// <summary>
        /// Bit count bounds given to the NbBit editor field, so the user can pick from 1 to 512
        /// bits.
        /// </summary>
        private const int MaxBits = 512;
        private const int MinBits = 1;
        /// <summary>
        /// Path returned by Arborescence, with one string per level.
        /// </summary>
        readonly string[] _arborescence = { "Sequencer", "Add (Perturbation)", "SWP Raw Frame" };
        /// <summary>
        /// Created once and never reassigned, so PropertyChanged is subscribed only once.
        /// </summary>
        private readonly CPerturbationSwpRawFrame _perturbationSwpRawFrame;

        public CSeqPerturbationSwpRawFrame()
        {
            _perturbationSwpRawFrame = new CPerturbationSwpRawFrame();
            _perturbationSwpRawFrame.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlElement]
        public CPerturbationSwpRawFrame PerturbationSwpRawFrame
        {
            get
            {
                return _perturbationSwpRawFrame;
            }
            set
            {
                // A null value, or a missing target, leaves the current frame and bit count
                // unchanged.
                if (_perturbationSwpRawFrame == null
                    || value == null)
                {
                    return;
                }
                // Values are copied field by field, not by reference, so the object that holds the
                // event subscription stays the one in use.
                _perturbationSwpRawFrame.NbBit = value.NbBit;
                _perturbationSwpRawFrame.Frame = value.Frame;
            }
        }

        /// <summary>
        /// Passes the frame straight through to the parameter object, so PropertyHelper can bind
        /// the editor to t.Frame on the command itself.
        /// </summary>
        public string Frame
        {
            get
            {
                return _perturbationSwpRawFrame.Frame;
            }
            set
            {
                _perturbationSwpRawFrame.Frame = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        SWP Raw Frame";
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                // With NbBit 16 and Frame "A5F0", this yields "SWP send 16 bits: A5F0".
                return string.Concat
                    ("SWP send ",
                        _perturbationSwpRawFrame.NbBit,
                        " bits: ", _perturbationSwpRawFrame.Frame);
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Hex-string text box whose length bounds come from NbFrameMax and NbFrameMin on the
            // parameter object.
            var nChampField = new StringTextBoxPropertyField
                ("Frame",
                    "This perturbation forces the transmission of a bits buffer frame over the SWP protocol without\nany modification : no SOF, CRC, neither EOF will be added, no stuff bit will be computed.",
                    PropertyHelper<CSeqPerturbationSwpRawFrame>.GetProperty(t => t.Frame), FieldType.HexaStringTextBox,
                    _perturbationSwpRawFrame.NbFrameMax, _perturbationSwpRawFrame.NbFrameMin, this);

            // Bound through the nested path PerturbationSwpRawFrame.NbBit, with the parameter
            // object as the edited target and the range MinBits..MaxBits.
            var numericUpDownField = new NumericUpDownField("Bits",
                    "Defines the number of byte to send",
                    PropertyHelper<CSeqPerturbationSwpRawFrame>.GetProperty(t => t.PerturbationSwpRawFrame.NbBit),
                    FieldType.NumericUpDown, MinBits,
                    MaxBits, this, PerturbationSwpRawFrame);
            // The bit count is listed before the frame field.
            return new List<PropertyField> { numericUpDownField, nChampField };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Checks with the base class whether the coupler supports the raw-send perturbation
            // action.
            return Exists(coupler, ESeqAction.CSeqActionProtocolSendRawPerturbation);
        }

        public override string ToolTipText
        {
            get { return "SWP Raw Frame"; }
        }

        public override string DescriptionText
        {
            get { return "This perturbation forces the transmission of a bits buffer frame over the SWP protocol without\nany modification : no SOF, CRC, neither EOF will be added, no stuff bit will be computed."; }
        }

        public override string[] Arborescence
        {
            get { return this._arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CSeqPerturbationSwpRawFrame();
            // The clone's constructor builds its own parameter object, and Copy fills it from this
            // one, so the two commands share no state.
            cloned.PerturbationSwpRawFrame.Copy(PerturbationSwpRawFrame);
            return cloned;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return only sets the failed flag and does not throw.
            if (!ExecuteNativeCommand(_perturbationSwpRawFrame, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
