/*
 * Starts voltage monitoring on a coupler's TCL3 burst measurement interface, with one step
 * threshold in millivolts. The step is kept in StepMv, is edited through a numeric up/down field
 * bounded by MinStep and MaxStep, and is shown in the script as InParameter. When the script runs,
 * ExecuteNative looks up the same scope interface that Exists checks and passes the step to it.
 * Changing the step raises the user-interface description event so that the displayed parameter
 * text is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LanraRa.Resources.Collections;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Scope.Burst;

namespace LanraRa.ScriptCommand.Measurement.SpyTcl3
{
    ///<summary>
    /// Command that will start the Vp step monitoring
    ///</summary>
    public class StartVpStepMeasurement : CAbstractCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Menu path under which the command is listed, from the outer group to the command itself.
        /// </summary>
        private readonly string[] _arborescence = new[]
                                                     {
                                                         "Measurement",                                                         
                                                         "Start Voltage Monitoring"
                                                     };

        /// <summary>
        /// The step bounds in millivolts are applied only as the limits of the editor field in
        /// GetProperties; the StepMv setter itself accepts any value.
        /// </summary>
        private const int MinStep = 50;
        private const int DefaultStep = 100;
        private const int MaxStep = 1000;

        /// <summary>
        /// Backing field for StepMv; it starts at DefaultStep (100 mV) for new commands.
        /// </summary>
        private int _stepMv = DefaultStep;

        #endregion

        #region Constructor

        public StartVpStepMeasurement()
        {}

        /// <summary>
        /// Copy constructor used by CloneWithSameArgs: the base class copies the common command
        /// state, and this constructor copies the step.
        /// </summary>
        private StartVpStepMeasurement(StartVpStepMeasurement startVpStepMeasurement)
            : base(startVpStepMeasurement)
        {
            // With a null source the base constructor has already run, and the copy keeps the
            // default 100 mV step.
            if (startVpStepMeasurement == null)
            {
                return;
            }

            // Assigned through the property, so the description-changed event fires only if the
            // copied value differs from the 100 mV default.
            StepMv = startVpStepMeasurement.StepMv;
        }
        #endregion

        #region Properties
        [XmlElement]
        public int StepMv
        {
            get { return _stepMv; }
            set
            {
                // The event fires only on a real change, so setting the same value again (for
                // example 100 on a new command) does not refresh the UI.
                if (_stepMv != value)
                {
                    _stepMv = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Overriden Properties/Methods

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Start Voltage Monitoring";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // With "N0" and the invariant culture the number has thousands separators and no
            // decimals: a step of 1000 is shown as "Step = 1,000" followed by the millivolt unit.
            get { return "Step = " + StepMv.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Millivolt; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Builds the single editor field for the step, bound to StepMv through the property
        /// expression and limited to MinStep..MaxStep (50 to 1000 mV).
        /// </summary>
        public override IEnumerable<ScriptCommand.PropertyParameters.PropertyField> GetProperties()
        {
            return new List<ScriptCommand.PropertyParameters.PropertyField>{
                    new ScriptCommand.PropertyParameters.NumericUpDownField("Step", @"The step in mV peak (min: 50 mV, max: 1000 mV)
The user may feel inclined to set the Step parameter to the lowest possible in order to obtain the most accurate possible representation of the signal.
However, enabling this measurement with a minimum value of Step may lead to some overrun errors on noisy signals.",
                                               PropertyParameters.PropertyHelper<StartVpStepMeasurement>.GetProperty(t => t.StepMv),
                                               PropertyParameters.FieldType.NumericUpDown, MinStep, MaxStep,
                                               this) { Unit = CMeasureUnitValues.Millivolt},
            };
        }
        
        /// <summary>
        /// The command is available only when the coupler exposes its TCL3 burst scope interface as
        /// a TCL3BurstClMeasure; any other object, or a null coupler, gives false.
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
            get { return "Start the monitoring of the voltage present on the “ANALOG IN” input."; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Start the monitoring of the voltage present on the “ANALOG IN” input." +
                @"
Each time the variation of the level reaches the step, a measurement is triggered and is stored in the log file. These measurements are written in the mplog file if the capture of the events is activated.
Condition : a voltmeter range (Command Measurement:Vertical Range), excluding the auto range must be selected before calling this command.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clonedStartVpStepMeasurement = new StartVpStepMeasurement(this);
            return clonedStartVpStepMeasurement;
        }

        /// <summary>
        /// Uses the same interface lookup as Exists, but a missing interface throws here instead of
        /// returning false.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A null coupler ends the command silently, without any error.
            if (coupler == null)
            {
                return;
            }
            var tcl3Meas = coupler.GetScopeInterface(MPSDK.Scope.EScopeInterface.TCL3Burst) as TCL3BurstClMeasure;
            if (tcl3Meas == null)
            {
                throw new Exception("This coupler is not able to monitor the voltage");
            }
            // The cast to uint assumes StepMv is not negative.
            tcl3Meas.StartVpStepMeasurement((uint)StepMv);
        }

        #endregion
    }
}
