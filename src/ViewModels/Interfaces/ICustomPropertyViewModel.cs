namespace LanraRa.ViewModels.Interfaces
{
    /// <summary>
    /// Marks the parameter editors that a command supplies itself instead of a bound property.
    /// </summary>
    public interface ICustomPropertyViewModel
    {
    }
}
