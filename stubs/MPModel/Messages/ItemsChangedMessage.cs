// Stand-in for the host's message that a plug-in's items changed (MPModel.ItemsChangedMessage).
namespace MPModel
{
    public class ItemsChangedMessage
    {
    }
}
