// Stand-in for the SDK's instrument configuration file (MPSDK.Config.CConfig): physical
// parameters of the configuration groups, written as
// <Config><Parameter Group="TYPE_A_CONFIG_FWT" Name="TYPE_A_USE_FWT" Value="1"/>...</Config>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace MPSDK.Config
{
    public class CConfig
    {
        private readonly List<Tuple<EConfigInterface, EPhysicalParameter, int>> _parameters = new List<Tuple<EConfigInterface, EPhysicalParameter, int>>();

        public static CConfig CreateConfigFromXml(string path)
        {
            var config = new CConfig();
            config._parameters.AddRange(XDocument.Load(path).Root.Elements("Parameter").Select(parameter => Tuple.Create(
                (EConfigInterface)Enum.Parse(typeof(EConfigInterface), (string)parameter.Attribute("Group")),
                (EPhysicalParameter)Enum.Parse(typeof(EPhysicalParameter), (string)parameter.Attribute("Name")),
                int.Parse((string)parameter.Attribute("Value"), CultureInfo.InvariantCulture))));
            return config;
        }

        /// <summary>
        /// Sets every parameter of the file on the instrument.
        /// </summary>
        public void Apply(ICoupler coupler)
        {
            foreach (var parameter in _parameters)
                coupler.GetConfigInterface(parameter.Item1).GetPhysicalParameter(parameter.Item2).ActualValue = parameter.Item3;
        }
    }
}
