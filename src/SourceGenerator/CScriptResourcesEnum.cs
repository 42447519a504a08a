namespace LanraRa.SourceGenerator
{
    /// <summary>
    /// Indexes of the images of the command tree (see CAbstractCommand.IMAGE_SEQUENCER_START and
    /// IMAGE_SEQUENCER_EXECUTE).
    /// </summary>
    public class CScriptResourcesEnum
    {
        public enum EnumImage
        {
            OpenSequenceWhite = 3,
            ExecuteSequenceWhite = 5
        }
    }
}
