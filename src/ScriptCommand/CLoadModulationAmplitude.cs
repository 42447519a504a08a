/*
 * Reads the result of a load modulation amplitude measurement, stops it, and appends average,
 * minimum, maximum and peak-to-peak amplitude to the command's Result text. The start step in
 * CLoadModulationAmplitudeStart uses the same LMA test interface. The command is available only
 * when the coupler exposes that interface, and a coupler named CL3 in any letter case is refused.
 * It has no parameters, so a clone is just a new instance.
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
    /// Gets the Load Modulation Amplitude measure results
    /// </summary>
    public class CLoadModulationAmplitude : CAbstractCommand, IScriptCommand
    {
        #region Private fields

        private readonly string[] m_arborescence = new string[] { "Measurement", "Load Modulation Amplitude", "Get LMA Measure" };

        #endregion

        #region Command execution

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Measurement:Get LMA Measure"; }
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

            // A null interface makes the command unavailable; a non-null object that does not
            // implement the interface would make the cast throw.
            ILoadModulationAmplitudeTest lmaInterface = (ILoadModulationAmplitudeTest)coupler.GetTestInterface(MPSDK.Test.ETestInterface.LoadModulationAmplitude);
            return null != lmaInterface;
        }

        public override string ToolTipText
        {
            get { return "Get Load Modulation Amplitude measure result"; }
        }

        public override string DescriptionText
        {
            get { return "Stop and get Load Modulation Amplitude measure result";  }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Returns a bare instance: Name and ExpectedReturnCode are not carried over to the
            // clone.
            CLoadModulationAmplitude loadModulationGet = new CLoadModulationAmplitude();
            return loadModulationGet;
        }

        #endregion Command exécution

        public override void ExecuteNative(MPSDK.ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // No null check here: this relies on Exists having returned true for the same coupler.
            ILoadModulationAmplitudeTest lmaInterface = (ILoadModulationAmplitudeTest)coupler.GetTestInterface(ETestInterface.LoadModulationAmplitude);

            // The measure is read first and stopped second, so an exception from the read leaves
            // the stop call unreached.
            MPSDK.MPCom.CLMAMeasurementResult resultLM = lmaInterface.LMAGetMeasure();

            lmaInterface.LMAStopMeasure();

            // The "# ##0" format prints whole numbers with a literal space before the last three
            // digits: 1234 gives "1 234", 12345 gives "12 345".
            Result.AppendLine(string.Format("Load Modulation Amplitude: Avg ={0} mV", resultLM.Average.ToString("# ##0")));
            Result.AppendLine(string.Format("Min ={0} mV", resultLM.Minimum.ToString("# ##0")));
            Result.AppendLine(string.Format("Max ={0} mV", resultLM.Maximum.ToString("# ##0")));
            Result.AppendLine(string.Format("Max Amplitude ={0} mVpp", resultLM.MaximumAmplitude.ToString("# ##0")));
        }
    }
}
