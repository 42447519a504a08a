/*
 * Orders command identifiers by their menu path (Arborescence), so commands on the same branch
 * sort together in a fixed, hand-chosen order. Null identifiers come before any non-null one. When
 * two paths share their top-level entry but differ in depth, the deeper path comes first.
 * Otherwise the paths are compared level by level: names found in _list rank by their position
 * there and come before names that are not in it, and the remaining names compare ordinally.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanraRa.BusinessObjects
{
    public class CCommandComparer : IComparer<CCommandID>
    {
        /// <summary>
        /// This is the rank table: a name's position here is its sort order. Matching is exact
        /// string equality, so spaces and case must agree with the path strings. IndexOf returns
        /// the first hit, so the repeated "Open" and "Close" entries rank at their first positions.
        /// </summary>
        readonly List<string> _list = new List<string>() {
                                                                     "Contactless Common",
                                                                     "ISO14443    ",
                                                                     "Power On",
                                                                     "Power Off",
                                                                     "ISO15693",
                                                                     "FeliCa",
                                                                     "MIFARE",
                                                                     "NFC Tag Type 1",
                                                                     "NFC",
                                                                     "ISO7816",
                                                                     "LLC",
                                                                     "MMC/SD",
                                                                     "USB",
                                                                     "I²C",
                                                                     "SPI",
                                                                     "Pin Control",
                                                                     "Card Detect",
                                                                     "Measurement",
                                                                     "Sequencer",
                                                                     "Reader Sequencer",
                                                                     "Card Emulation Sequencer",
                                                                     "Miscellaneous",
                                                                     //SubMenu
                                                                     "Open",
                                                                     "Close",

                                                                     "Open Reader Sequence",
                                                                     "Execute Reader Sequence",
                                                                     "Close Reader Sequence",
                                                                     "Open sequence",
                                                                     "Execute sequence",
                                                                     "Close sequence",
                                                                     "Configure",
                                                                     "Open Card Emulation Sequence",
                                                                     "Execute Card Emulation Sequence",
                                                                     "Close Card Emulation Sequence",
                                                                     "Open",
                                                                     "Execute",
                                                                     "Close",
                                                                     // Subsubmenu
                                                                     "Request",
                                                                     "Attrib",
                                                                     "S(Parameters)",
                                                                     "Anticollision",
                                                                     "Send RATS",
                                                                     "Send PPS",
                                                                     "Exchange Command",
                                                                     "TPR",
                                                                     "TPT",
                                                                     "Power Monitoring",
                                                                     //Sub sub submenu
                                                                     "Ping Scenario",
    																 "Ident. & Config. Scenario",
    																 "Identification Packet",
    																 "Configuration Packet",
    																 "Tx Identification Packet",
    																 "Tx Capability Packet",
    																 "Wireless Power ID Packet",
    																 "Negotiation Scenario",
    																 "Negotiation Phase",
    																 "Power Transfer Scenario",
    																 "Skip Power Transfer Phase",
                                    								 "End Power Transfer Packet",
                                                                     "Additional Packet",
                                                                     "Stop Charging Conditions",
        };

        public int Compare(CCommandID x, CCommandID y)
        {
            // Two nulls give 0; a null x with a non-null y gives -1.
            if(x == null)
            {
                if(y == null)
                {
                    return 0;
                }

                return -1;
            }

            if(y == null)
            {
                return 1;
            }

            var retval = 1;
            // Example: x = {"ISO14443    ", "Request", "Send RATS"} and y = {"ISO14443    ",
            // "Attrib"} share the first level and differ in depth, so 2.CompareTo(3) = -1 and x,
            // the deeper path, sorts first whatever the later names are. Both Arborescence arrays
            // must be non-null.
            if(x.Arborescence.Length > 1 && y.Arborescence.Length > 1 && x.Arborescence[0] == y.Arborescence[0] && x.Arborescence.Length != y.Arborescence.Length)
            {
                var h = y.Arborescence.Length;
                retval = h.CompareTo(x.Arborescence.Length);
            }
            else
            {
                // Only the shared depth is walked. If every shared level ties, the result is 0; an
                // empty x path skips the loop and returns 1.
                for(var i = 0; i < x.Arborescence.Length; i++)
                {
                    if(i >= y.Arborescence.Length)
                        break;

                    // At any level, including the top, a name listed in _list ranks before a name
                    // that is not.
                    if(_list.Contains(x.Arborescence[i]) && !_list.Contains(y.Arborescence[i]))
                        return -1;

                    if(!_list.Contains(x.Arborescence[i]) && _list.Contains(y.Arborescence[i]))
                        return 1;

                    int result;
                    // A name missing from _list here means both are missing, because the one-sided
                    // cases returned above. Below the top level such names compare ordinally; at
                    // the top level both give IndexOf -1, tie, and the next level decides.
                    if(i != 0 && (!_list.Contains(x.Arborescence[i]) || !_list.Contains(y.Arborescence[i])))
                        result = String.Compare(x.Arborescence[i], y.Arborescence[i], StringComparison.Ordinal);
                    else
                        result = _list.IndexOf(x.Arborescence[i]).CompareTo(_list.IndexOf(y.Arborescence[i]));


                    // The first level that differs decides. For example, "USB" comes before "SPI"
                    // in _list, so a path starting with USB sorts before one starting with SPI,
                    // whatever the deeper names are.
                    retval = result;

                    if(retval != 0)
                        break;
                }
            }
            return retval;
        }
    }
}
