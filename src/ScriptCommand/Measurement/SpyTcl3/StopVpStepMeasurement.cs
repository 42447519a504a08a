/*
 * Stops voltage monitoring on couplers whose TCL3Burst scope interface is a TCL3BurstClMeasure.
 * The command has no input or output parameters, so the base class logs only its name before
 * ExecuteNative calls StopVpStepMeasurement on that interface.
 */
using System;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Scope.Burst;

namespace LanraRa.ScriptCommand.Measurement.SpyTcl3
{
    public partial class StopVpStepMeasurement : CAbstractCommand, IScriptCommand
    {
        readonly string[] _arborescence = { "Measurement", "Stop Voltage Monitoring" };

        public StopVpStepMeasurement()
        {
        }


        /// <summary>
        /// Used by CloneWithSameArgs; the base copies Name and ExpectedReturnCode, which is all the
        /// state this command holds.
        /// </summary>
        private StopVpStepMeasurement(StopVpStepMeasurement stopVpStepMeasurement)
            : base(stopVpStepMeasurement)
        {
        }


        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Stop Voltage Monitoring"; }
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


        /// <summary>
        /// Returns false for a null coupler and when the interface is absent or of another type.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var scope = coupler.GetScopeInterface(MPSDK.Scope.EScopeInterface.TCL3Burst) as TCL3BurstClMeasure;
            return scope != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Stop the monitoring of the voltage present on the “ANALOG IN” input.";
            }
        }


        public override string DescriptionText
        {
            get { return "Stop the monitoring of the voltage present on the “ANALOG IN” input."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var c = new StopVpStepMeasurement(this);
            return c;
        }

        /// <summary>
        /// Repeats the interface check because this public method can run without
        /// GlobalExecuteNative. A null coupler returns silently, while a coupler lacking the
        /// interface raises an exception.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            if (coupler == null)
            {
                return;
            }
            var tcl3Meas = coupler.GetScopeInterface(MPSDK.Scope.EScopeInterface.TCL3Burst) as TCL3BurstClMeasure;
            if (tcl3Meas == null)
            {
                throw new Exception("This coupler is not able to monitor the voltage");
            }
            tcl3Meas.StopVpStepMeasurement();
        }


    }
}
