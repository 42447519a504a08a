using System;

namespace LanraRa.BusinessObjects
{
    /// <summary>
    /// Class that contain identification for a command. It host the command type and the arborescence for access from menu.
    /// </summary>
    public class CCommandID
    {
        public CCommandID(Type commandType, string name, string[] arborescence, string tooltipText, int imageIndex, bool easyMode)
        {
            CommandType = commandType;
            Name = name;
            // The array is stored as given, so changing it afterwards changes how CCommandComparer
            // orders this command. Index 0 is treated there as the top menu level.
            Arborescence = arborescence;
            TooltipText = tooltipText;
            ImageIndex = imageIndex;
            EasyMode = easyMode;
        }

        public Type CommandType { get; set; } //< Type of a command that represent this command id.
        public string Name { get; set; } //< Name of the command.
        public string[] Arborescence { get; set; } //< Arborescence of the command posittion in the treeview.
        public string TooltipText { get; set; } //< Tooltip to help the user to identified the command.
        public int ImageIndex { get; set; } //< Index of a string in a ResourceDictionary that represent a image source.
        public bool EasyMode { get; set; }
    }
}
