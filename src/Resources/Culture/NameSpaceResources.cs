/*
 * Fixed English labels for the sequencer group and its commands in the command tree. Each property
 * returns a literal instead of looking the text up in a resource file, so the labels stay the same
 * in every culture.
 */
namespace LanraRa.Resources.Culture
{
    /// <summary>
    /// Labels of the sequencer commands in the command tree.
    /// </summary>
    public static class NameSpaceResources
    {
        /// <summary>
        /// The label of the group itself; the properties below label the commands shown in it.
        /// </summary>
        public static string Sequencer
        {
            get { return "Sequencer"; }
        }

        /// <summary>
        /// The bracketed word is the only difference between this label and the next one.
        /// </summary>
        public static string AddParameter
        {
            get { return "Add (Parameter)"; }
        }

        public static string AddPerturbation
        {
            get { return "Add (Perturbation)"; }
        }

        public static string ForceParityError
        {
            get { return "Force Parity Error"; }
        }

        public static string ParityIn
        {
            get { return "Parity In"; }
        }

        public static string ParityOut
        {
            get { return "Parity Out"; }
        }

        public static string SwpModulation
        {
            get { return "SWP Modulation"; }
        }

        public static string SwpThreshold
        {
            get { return "SWP Threshold"; }
        }
    }
}
