// Stand-in for the host's modal message box (MPModel.Tools.Wpf.MessageBoxTools and
// EModalMessageBoxButton): hands the work on to WPF's MessageBox.
using System.Windows;

namespace MPModel.Tools.Wpf
{
    public enum EModalMessageBoxButton
    {
        Ok,
        YesNoCancel
    }

    public static class MessageBoxTools
    {
        public static MessageBoxResult ShowModal(string message, string caption, EModalMessageBoxButton buttons, MessageBoxImage image)
        {
            return MessageBox.Show(message, caption, buttons == EModalMessageBoxButton.Ok ? MessageBoxButton.OK : MessageBoxButton.YesNoCancel, image);
        }
    }
}
