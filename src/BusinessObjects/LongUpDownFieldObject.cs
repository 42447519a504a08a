/*
 * Holds the bounds, step and current value of a long up-down field and calls UpdateControl after
 * each real value change; Value is not clamped to Min or Max.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;

namespace LanraRa.BusinessObjects
{
    public class LongUpDownFieldObject 
    {
        private long _value;

        /// <summary>
        /// Constructor of the LongUpDownFieldObject
        /// </summary>
        public LongUpDownFieldObject()
        {
            // UpdateEnabled starts false and, being XmlIgnore, is not serialized, so deserialized
            // objects also start with it off; TimeFieldObject checks it before rescaling on a unit
            // change.
            UpdateEnabled = false;
        }

        public long Min { get; set; }

        public long Max { get; set; }

        [XmlIgnore]
        public bool UpdateEnabled { get; set; }

        public long Value
        {
            get { return _value; }
            set
            {
                if (_value == value)
                    return;
                _value = value;
                if (UpdateControl != null)
                    UpdateControl();
            }
        }

        public long Step { get; set; }

        [XmlIgnore]
        public Action UpdateControl { get; set; }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

    }
}
