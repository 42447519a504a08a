using LanraRa.Libraries.ApduLibrary;

namespace LanraRa.ScriptCommand.Interfaces
{
    /// <summary>
    /// Command that carries an extended APDU object.
    /// </summary>
    public interface IApduCommand
    {
        CExtApdu Apdu { get; set; }
    }
}
