// Stand-in for the SDK's lists of contact settings offered to the user
// (MPSDK.Protocol.CContactEFactory, CUnit and CParity).
using System.Linq;

namespace MPSDK.Protocol
{
    public class CContactEFactory
    {
        /// <summary>
        /// Clock cycles, then nanoseconds.
        /// </summary>
        public CUnit[] ListEUnitclkAndns
        {
            get { return new[] { new CUnit("clk", EUnit.CLOCKCYCLE), new CUnit("ns", EUnit.Nanosecond) }; }
        }

        /// <summary>
        /// Microseconds, nanoseconds, then milliseconds.
        /// </summary>
        public CUnit[] ListEUnitusTons
        {
            get { return new[] { new CUnit("µs", EUnit.Microsecond), new CUnit("ns", EUnit.Nanosecond), new CUnit("ms", EUnit.Millisecond) }; }
        }

        /// <summary>
        /// Seconds, microseconds, then nanoseconds.
        /// </summary>
        public CUnit[] ListEUnitsTons
        {
            get { return new[] { new CUnit("s", EUnit.Unit), new CUnit("µs", EUnit.MicroSecond), new CUnit("ns", EUnit.NanoSecond) }; }
        }

        /// <summary>
        /// Microseconds, clock cycles, then percent.
        /// </summary>
        public CUnit[] ListEUnitusToper
        {
            get { return new[] { new CUnit("µs", EUnit.MICROSECOND), new CUnit("clk", EUnit.CLOCKCYCLE), new CUnit("%", EUnit.PERCENT) }; }
        }

        /// <summary>
        /// The unit of ListEUnitsTons whose value is given.
        /// </summary>
        public CUnit GetSeqUnitsTons(int unit)
        {
            return ListEUnitsTons.FirstOrDefault(t => (int)t.Unit == unit);
        }

        /// <summary>
        /// Every parity the instrument can apply.
        /// </summary>
        public CParity[] ListParity
        {
            get { return new[] { new CParity("Even", EParity.Even), new CParity("Odd", EParity.Odd), new CParity("Mark", EParity.Mark), new CParity("Space", EParity.Space) }; }
        }

        /// <summary>
        /// The parities of the production instruments.
        /// </summary>
        public CParity[] ListParityProd
        {
            get { return new[] { new CParity("Even", EParity.Even), new CParity("Odd", EParity.Odd) }; }
        }
    }

    public class CUnit
    {
        public CUnit()
        {
        }

        public CUnit(string label, EUnit unit)
        {
            Label = label;
            Unit = unit;
        }

        public string Label { get; set; }

        public EUnit Unit { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }

    public class CParity
    {
        public CParity(string label, EParity parity)
        {
            Label = label;
            Parity = parity;
        }

        public string Label { get; private set; }

        public EParity Parity { get; private set; }
    }
}
