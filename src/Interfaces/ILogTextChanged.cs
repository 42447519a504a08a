/*
 * Exposes one event that tells subscribers the log text changed.
 */
using System;
using MPSDK.Tools;

namespace LanraRa.Interfaces
{
    public interface ILogTextChanged
    {
        event EventHandler<CStringEventArgs> LogTextChanged;
    }
}
