using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.Messages
{
    /// <summary>
    /// Asks the plug-in's view to bring a panel forward ("Properties", "ScriptExecutionLog").
    /// </summary>
    public class FocusLayoutAnchorable : MessageBase
    {
        public string LayoutId { get; set; }
    }
}
