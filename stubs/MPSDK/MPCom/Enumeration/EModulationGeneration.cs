// Stand-in for the SDK's ways of generating the reader's modulation
// (MPSDK.MPCom.Enumeration.EModulationGeneration).
namespace MPSDK.MPCom.Enumeration
{
    public enum EModulationGeneration
    {
        Fast = 0,
        Customizable = 1
    }

    public static class EModulationGenerationExtensions
    {
        /// <summary>
        /// The name of the mode as shown to the user.
        /// </summary>
        public static string Name(this EModulationGeneration mode)
        {
            return mode.ToString();
        }
    }
}
