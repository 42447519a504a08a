// Stand-in for the SDK's display texts of its enums (the Name(), Description() and Avaibility()
// extensions of the MPSDK namespace): the display name given to a value, else its spelling.
using System;
using System.ComponentModel;
using System.Linq;
using MPModel.Tools.Enums;
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK
{
    public static class EnumExtensions
    {
        public static string Name(this Enum value)
        {
            return value.GetDisplayName();
        }

        /// <summary>
        /// The help text of the value, else its name.
        /// </summary>
        public static string Description(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : field.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .Cast<DescriptionAttribute>().FirstOrDefault();
            return attribute != null ? attribute.Description : value.Name();
        }

        /// <summary>
        /// Which instruments offer the load.
        /// </summary>
        public static string Avaibility(this ELoadAntennaNfc load)
        {
            return load == ELoadAntennaNfc.NonLinearLoad
                ? "The non-linear load is available on every instrument with an NFC antenna."
                : "The " + (int)load + " Ohm load is available on every instrument with an NFC antenna.";
        }
    }
}
