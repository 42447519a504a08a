namespace LanraRa.Tests
{
    /// <summary>
    /// An external library as an external call step loads it: the command to send for a step,
    /// and the check of the instrument's answer.
    /// </summary>
    public static class ExternalLibrary
    {
        public static string GetNextCommand(string lastAnswer, byte step)
        {
            return "STEP " + step + " CPL";
        }

        public static bool IsAnswerInvalid(string answer, byte step)
        {
            return !answer.StartsWith("0 ");
        }
    }
}
