// Stand-in for the SDK's I²C link parameters (MPSDK.MPCom.Enumeration.CI2cParameterType): the
// addressing mode, the timeouts in ms and the bus timings in ns, then the on/off setting.
using System.Collections.Generic;

namespace MPSDK.MPCom.Enumeration
{
    public class CI2cParameterType
    {
        private static readonly IList<CI2cParameterType> _list = new List<CI2cParameterType>
        {
            new CI2cParameterType(1, "Address mode (7 or 10 bits)"),
            new CI2cParameterType(2, "Reception timeout"),
            new CI2cParameterType(3, "Transmission timeout"),
            new CI2cParameterType(4, "Data setup time"),
            new CI2cParameterType(5, "Data hold time"),
            new CI2cParameterType(6, "SCL low period"),
            new CI2cParameterType(7, "SCL high period"),
            new CI2cParameterType(8, "Start hold time"),
            new CI2cParameterType(9, "Stop setup time"),
            new CI2cParameterType(10, "Repeated start setup time"),
            new CI2cParameterType(11, "Clock stretching")
        };

        public CI2cParameterType()
        {
        }

        public CI2cParameterType(int value, string description)
        {
            Value = value;
            Description = description;
        }

        /// <summary>
        /// Every parameter, the address mode first.
        /// </summary>
        public static IList<CI2cParameterType> I2cParameterTypeList
        {
            get { return _list; }
        }

        /// <summary>
        /// The number the instrument knows the parameter by.
        /// </summary>
        public int Value { get; set; }

        public string Description { get; set; }

        public override string ToString()
        {
            return Description;
        }

        public override bool Equals(object obj)
        {
            var other = obj as CI2cParameterType;
            return other != null && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value;
        }
    }
}
