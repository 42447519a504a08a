/*
 * Static lookup tables of the values each command setting may take. The arrays and lists are
 * filled when the type is first used. The two dictionaries start empty and are filled by their
 * getters on first access. Every getter hands out the same shared instance, so a change made by
 * one caller is seen by all later callers.
 */
using System.Collections;
using System.Collections.Generic;

namespace LanraRa.Resources.Collections
{
    public class CCommandValues
    {
        #region TDA Values

        // initialize data
        private static readonly byte[] tsnValues = { 0, 1, 3, 7, 15 };
        private static readonly ArrayList nfcModeValues = new ArrayList { "Active", "Passive" };
        private static readonly ArrayList nfcTypeValues = new ArrayList { "Initiator", "Target" };
        /// <summary>
        /// The rates are stored as boxed ints in an ArrayList, so readers must cast each item back
        /// to int.
        /// </summary>
        private static readonly ArrayList dataRateValues = new ArrayList { 106, 212, 424 };
        private static readonly Dictionary<string, object> onOffValues = new Dictionary<string, object>();
        private static readonly Dictionary<string, object> actPowerModeValues = new Dictionary<string, object>();

        /// <summary>
        /// Returns the stored array itself, not a copy, so writing to an element changes it for
        /// every caller.
        /// </summary>
        public static byte[] TSNPossibleValues
        {
            get
            {
                return tsnValues;
            }
        }

        public static ArrayList NFCModeValues
        {
            get
            {
                return nfcModeValues;
            }
        }

        public static ArrayList NFCTypeValues
        {
            get
            {
                return nfcTypeValues;
            }
        }

        public static ArrayList DataRateValues
        {
            get
            {
                return dataRateValues;
            }
        }

        public static Dictionary<string, object> OnOffValues
        {
            get
            {
                // The table is filled only while it is empty. After the first call Count is 2 and
                // the Add calls are skipped. This guard matters because Dictionary.Add throws on a
                // duplicate key.
                if (onOffValues.Count < 1)
                {
                    onOffValues.Add("OFF", 0);
                    onOffValues.Add("ON", 1);
                }

                return onOffValues;
            }
        }

        public static Dictionary<string, object> ActPowerModeValues
        {
            get
            {
                if (actPowerModeValues.Count < 1)
                {
                    // The values here are the strings "00" and "01", while OnOffValues maps to
                    // ints, so consumers must check the object type per table.
                    actPowerModeValues.Add("LowPower", "00");
                    actPowerModeValues.Add("FullPower Mode", "01");
                }

                return actPowerModeValues;
            }
        }

        #endregion
    }
}
