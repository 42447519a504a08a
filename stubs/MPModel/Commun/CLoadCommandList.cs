// Stand-in for the host's names of the command menus (MPModel.Commun.CLoadCommandList).
namespace MPModel.Commun
{
    public static class CLoadCommandList
    {
        public const string USB_STR = "USB";
    }
}
