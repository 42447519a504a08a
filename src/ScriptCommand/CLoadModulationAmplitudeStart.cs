/*
 * Starts a load modulation amplitude measurement on the coupler's LMA test interface and produces
 * no output. The matching read-and-stop step is CLoadModulationAmplitude, which queries the same
 * interface. Availability uses the same rule: a null coupler or one named CL3 in any case is
 * refused, otherwise the interface must be present. With no parameters, cloning just builds a new
 * instance.
 */
using LanraRa.ScriptCommand.Bases;
using MPSDK;
using LanraRa.BusinessObjects;
using System;
using System.Xml.Serialization;
using MPSDK.Test;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand
{
    /// <summary>
    /// Start Load Modulation Amplitude measure
    /// </summary>
    public class CLoadModulationAmplitudeStart : CAbstractCommand, IScriptCommand
    {
        #region Private fields

        private readonly string[] m_arborescence = new string[] { "Measurement", "Load Modulation Amplitude", "Start LMA Measure" };

        #endregion

        #region Command execution

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Measurement:Start LMA Measure"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // No LMA for CL3 yet
            if (null == coupler || coupler.Name.ToUpper().Equals("CL3".ToUpper()))
                return false;

            // Same availability test as the read command, so both report the same answer for a
            // given coupler.
            ILoadModulationAmplitudeTest lmaInterface = (ILoadModulationAmplitudeTest)coupler.GetTestInterface(MPSDK.Test.ETestInterface.LoadModulationAmplitude);
            return null != lmaInterface;
        }

        public override string ToolTipText
        {
            get { return "Start Load Modulation Amplitude measure"; }
        }

        public override string DescriptionText
        {
            get { return "Start the Load Modulation Amplitude monitoring.";  }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Name and ExpectedReturnCode are not copied to the clone.
            CLoadModulationAmplitudeStart loadModulationStart = new CLoadModulationAmplitudeStart();
            return loadModulationStart;
        }

        #endregion Command exécution

        public override void ExecuteNative(MPSDK.ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Base execution runs before the start request is sent to the coupler.
            base.ExecuteNative(coupler, args, parent);

            // Direct cast with no null check: relies on Exists having returned true, otherwise the
            // cast throws or LMAStartMeasure fails on a null reference.
            ILoadModulationAmplitudeTest lmaInterface = (ILoadModulationAmplitudeTest)coupler.GetTestInterface(ETestInterface.LoadModulationAmplitude);

            lmaInterface.LMAStartMeasure();
        }
    }
}
