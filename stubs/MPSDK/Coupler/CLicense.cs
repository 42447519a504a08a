// Stand-in for the SDK's instrument licences (MPSDK.Coupler.CLicense): the options an instrument
// may be licensed for.
namespace MPSDK.Coupler
{
    public class CLicense
    {
        public static readonly CLicense LICENSE_DCLB = new CLicense("DCLB");

        public CLicense(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
