/*
 * Fetches the results of a current measurement from the coupler's current-measure scope interface
 * and reports them in nA. More than one sample opens a graph, a single sample is written to Result
 * as text, and a null array writes "No result". The command keeps no settings of its own.
 */
using MPModel.Conversions;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Scope;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.Measurement
{
    public class CCurrentMeasure : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = { "Measurement", "Dynamic Measurement", "Stop Dynamic Current Measure" };
        
        #region IScriptCommand Members
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "Measurement".Trim() + ":Stop Dynamic Current Measure"; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "Get Current Measure Result";
            }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            // The command is available only when the coupler's current-measure scope interface can
            // be cast to ILowFreqMeasureCurrent.
            var scope = coupler.GetScopeInterface(EScopeInterface.CurrentMeasure) as ILowFreqMeasureCurrent;
            return scope != null;
        }

        public override string ToolTipText
        {
            get { return "Current Measure (to use after a Start Current Measure)"; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Measures the current at the contact (in nA).";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
       {
            // The class has no fields to carry, so the copy is a plain new instance.
            CCurrentMeasure cmd = new CCurrentMeasure();
          return cmd;
       }
        
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            
            ILowFreqMeasureCurrent currentMeasure = (ILowFreqMeasureCurrent) coupler.GetScopeInterface(EScopeInterface.CurrentMeasure);

            int[] results = currentMeasure.GetMeasurements(0, Timeout);
            if (results != null)
            {
                // A series opens a graph titled "Current measure" with nA as its unit, while
                // exactly one value is printed in Result.
                if (results.Length > 1)
                {
                    CStaticGrapheLoad.OpenGraphe("Current measure", results, "nA");
                }
                else
                {
                    Result.AppendLine(string.Format("{0} nA", results[0]));
                }
            }
            else
            {
                // A null array from the interface is reported as text and does not fail the step.
                Result.AppendLine("No result");
            }
        }


        #endregion 
    }
}
