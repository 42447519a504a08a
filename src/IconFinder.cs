/*
 * Maps a command tree's root label to an icon resource name by testing the label against fixed
 * groups of labels in a set order and returning the icon of the first group that matches. Matching
 * is exact and case-sensitive. A label outside every group gets the console icon held in _default.
 */
using System.Collections.Generic;

namespace LanraRa
{
    public static class IconFinder
    {

        /// <summary>
        /// From one command, returns icon thanks to a predefined list. 
        /// </summary>
        /// <param name="rootNode">A stirng who corresponds to the command</param>
        /// <returns>The name of an icon</returns>
        public static string FindIcon(string rootNode)
        {
            // rootNode must not be null, since Equals is called on it directly and would throw
            // before any group is checked.
            if (rootNode.Equals("FeliCa".Trim()))
            {
                return "FelicaIcon";
            }
            if (rootNode.Equals("Contactless Common".Trim()))
            {
                return "ContactlessIcon";
            }
            if (new List<string> { "NFC".Trim(), "NFC Tag Type 1".Trim() }.Contains(rootNode))
            {
                return "NFCIcon";
            }
            // This is the only group where rootNode is trimmed before comparing, so "Type A " with
            // trailing spaces still matches here. The literal "ISO14443    " is trimmed to
            // "ISO14443". Other groups need the label without surrounding spaces.
            if (new List<string> { "ISO14443    ".Trim(), "ISO15693".Trim(), "ISO7816".Trim(), "Type A".Trim(), "Type B".Trim(), }.Contains(rootNode.Trim()))
            {
                return "ISOIcon";
            }
            if (new List<string> { "MIFARE".Trim(), "Classic".Trim() }.Contains(rootNode))
            {
                return "MifareIcon";
            }
            if (new List<string> { "USB".Trim() }.Contains(rootNode))
            {
                return "USBCommandIcon";
            }
            if (new List<string> { "Pin Control".Trim() }.Contains(rootNode))
            {
                return "PinControlIcon";
            }
            if (new List<string> { "Card Emulation Sequencer".Trim() }.Contains(rootNode))
            {
                return "CardEmulatorIcon";
            }
            if (new List<string> { "I²C".Trim() }.Contains(rootNode))
            {
                return "I2cIcon";
            }
            if (new List<string> { "Qi".Trim(), "Power Transmitter Emulation".Trim(), "Power Receiver Emulation".Trim() }.Contains(rootNode))
            {
                return "QiIcon";
            }
            if (new List<string> { "LLC".Trim() }.Contains(rootNode))
            {
                return "LLCIcon";
            }
            if (new List<string> { "Measurement".Trim() }.Contains(rootNode))
            {
                return "MeasurementIcon";
            }
            if (new List<string> { "Sequencer".Trim(), "Reader Sequencer".Trim() }.Contains(rootNode))
            {
                return "ReaderIcon";
            }
            if (new List<string> { "RF Perturbations".Trim(), "Add Perturbation".Trim() }.Contains(rootNode))
            {
                return "RfIcon";
            }
            // "Add Perturbation" already matched the RF group above, so it always yields RfIcon
            // and only "EMVCo" reaches EmvCoIcon.
            if (new List<string> { "EMVCo".Trim(), "Add Perturbation".Trim() }.Contains(rootNode))
            {
                return "EmvCoIcon";
            }
            return _default;
        }

        /// <summary>
        /// Returned for any label no group recognises, including an empty string.
        /// </summary>
        private static string _default = "ConsoleIcon";
    }
}
