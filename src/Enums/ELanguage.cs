/*
 * Script languages: Python is 0, CSharp 1 and Native 16.
 */
namespace LanraRa.Enums
{
    public enum ELanguage
    {
        Python,
        CSharp,
        Native = 16
    }
}
