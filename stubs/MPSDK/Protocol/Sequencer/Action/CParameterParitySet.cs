// Stand-in for the SDK's sequencer action for the parity applied to the characters
// (MPSDK.Protocol.Sequencer.Action.CParameterParitySet).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CParameterParitySet : CSeqActionBase
    {
        private EParitySet _paritySet = EParitySet.Even;

        public CParameterParitySet()
        {
        }

        public EParitySet ParitySet
        {
            get { return _paritySet; }
            set { _paritySet = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "PARITY_SET ParitySet=" + ParitySet; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterParitySet)action;
            ParitySet = other.ParitySet;
        }
    }
}
