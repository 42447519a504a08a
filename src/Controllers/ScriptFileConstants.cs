/*
 * Holds fixed names for two script file layouts: one rooted at LanraRa and one at MPSCOPE with its
 * own extension. It also holds a message template.
 */
namespace LanraRa.Controllers
{
    public class ScriptFileConstants
    {
        public const string RootName = "LanraRa";
        public const string AttributeVersion = "Version";
        public const string AttributeStoponerror = "StopOnError";
        public const string AttributeNbloop = "NbLoop";

        public const string CommandElement = "Command";
        public const string TypeAttributeName = "Type";

        public const string MpscopeRootName = "MPSCOPE";
        public const string MpscopeLineOrders = "LINE_ORDERS";
        public const string MpscopeLine = "LINE";
        public const string MpscopeExtension = ".stim";
        public const string MpscopeTypeAttributeName = "CMD";

        /// <summary>
        /// {0} is a composite-format placeholder, filled by string.Format-style calls.
        /// </summary>
        public const string UnableToLoadCommandError = "Unable to load command : {0}";

    }
}
