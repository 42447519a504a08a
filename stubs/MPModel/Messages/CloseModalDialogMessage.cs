// Stand-in for the host's message asking the open modal dialog to close
// (MPModel.Messages.CloseModalDialogMessage), sent through the MvvmLight messenger.
namespace MPModel.Messages
{
    public class CloseModalDialogMessage
    {
    }
}
