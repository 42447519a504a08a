/*
 * CRC kind choices; None has value 3 and V has value 4.
 */
namespace LanraRa.ViewModels
{
    public enum CRCType
    {
        A,
        B,
        F,
        None,
        V
    }
}
