// Stand-in for the SDK's text event (MPSDK.Tools.CStringEventArgs).
using System;

namespace MPSDK.Tools
{
    public class CStringEventArgs : EventArgs
    {
        public CStringEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
