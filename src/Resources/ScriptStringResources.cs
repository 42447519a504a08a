/*
 * Fixed English caption and message text for script file errors, held as public static fields.
 */
#region


#endregion

namespace LanraRa.Resources
{
    static partial class ScriptStringResources
    {
        public static string SaveFileErrorCaption = "Save File Error";
        public static string XmlError = "An error occured with the XML document";
    }

}
