/*
 * Runs the card-emulation sequence that is currently open, identified by
 * CPersistentContext.NativeSimulatorId, with a user-set maximum execution time in milliseconds.
 * The two setters keep the command's own Timeout at least 1000 ms above that execution time, so
 * the command does not time out before the sequence can finish. Exists accepts a coupler only if
 * it exposes a contactless simulator interface. DCLB couplers are checked through CSC2, and other
 * couplers also need card emulation enabled.
 */
using System;
using System.Collections.Generic;

using MPSDK.Protocol.Simulator.Contactless;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_ExecSimulator : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        private readonly string[] _arborescence = new string[] { "Card Emulation Sequencer", "Execute Card Emulation Sequence" };

        private const string ExecutionTimeoutTokenName = "EXECUTION_TIMEOUT";
        private const int DefaultTimeoutValue = 10000;

        /// <summary>
        /// If the new value is below ExecutionTimeout, it is raised to ExecutionTimeout + 1000 and
        /// TimeoutChanged is raised. For example, with ExecutionTimeout 10000, setting 5000 stores
        /// 11000. The UI description event is raised in every case.
        /// </summary>
        public override int Timeout
        {
            get { return base.Timeout; }

            set
            {
                base.Timeout = value;

                if (Timeout < ExecutionTimeout)
                {
                    base.Timeout = ExecutionTimeout + 1000;
                    OnTimeoutChanged(new EventArgs());
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Defaults to 10000 ms.
        /// </summary>
        private int _executionTimeout = DefaultTimeoutValue;

        /// <summary>
        /// Raising the execution time above the current Timeout lifts Timeout to the value plus
        /// 1000 through base.Timeout, which bypasses the override's own check. Lowering it never
        /// reduces Timeout.
        /// </summary>
        public int ExecutionTimeout
        {
            get { return _executionTimeout; }

            set
            {
                _executionTimeout = value;

                if (Timeout < _executionTimeout)
                {
                    base.Timeout = ExecutionTimeout + 1000;
                    OnTimeoutChanged(new EventArgs());
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "Execute Card Emulation Sequence"; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        private NumericUpDownField _field;

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Accepts values from 0 up to Int32.MaxValue milliseconds.
            _field = new NumericUpDownField("Max Execution Time", "Defines the maximum execution time for the scenario (ms).",
                                                 PropertyHelper<CSimCl_ExecSimulator>.GetProperty(t => t.ExecutionTimeout), FieldType.NumericUpDown, 0, Int32.MaxValue, this);

            var properties = new List<PropertyField> { _field };

            return properties;
        }

        /// <summary>
        /// Requires the base check, with NoOperation as the action, and a non-null coupler. A DCLB
        /// coupler must be a CSC2 that returns a contactless simulator interface. Any other coupler
        /// must be a CouplerContactless with card emulation available, and its simulator interface
        /// must implement IContactlessSimulator.
        /// </summary>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            Boolean success = Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.NoOperation);

            if (success)
            {
                if (coupler == null)
                {
                    return false;
                }

                if (IsDCLB(coupler))
                {
                    MPSDK.Coupler.CSC2 sc2 = coupler as MPSDK.Coupler.CSC2;
                    return (sc2 != null) && (sc2.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.CCONTACTLESSSIMULATOR) != null);
                }
                else
                {
                    var couplerContactless = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;

                    if (couplerContactless == null || !couplerContactless.CardEmulationAvailable)
                    {
                        return false;
                    }

                    var simulatorContactless = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.CCONTACTLESSSIMULATOR) as IContactlessSimulator;

                    return simulatorContactless != null;
                }
            }

            return false;
        }

        public override string ToolTipText
        {
            get { return "Execute simulator"; }
        }

        public override string DescriptionText
        {
            get { return "Execute simulator"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override int ImageIndex
        {
            get { return 5; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the execution time is carried over. The setter may raise the clone's Timeout
            // accordingly.
            var command = new CSimCl_ExecSimulator() { ExecutionTimeout = _executionTimeout, };

            return command;
        }

        /// <summary>
        /// Executes only when a sequence id is stored in the persistent context. Otherwise it
        /// appends an error line, and Result is not marked failed.
        /// </summary>
        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            MPSDK.Protocol.Simulator.Contactless.CContactlessSimulator ss = (MPSDK.Protocol.Simulator.Contactless.CContactlessSimulator)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.CCONTACTLESSSIMULATOR);

            if (CPersistentContext.NativeSimulatorId != null)
            {
                Result.AppendLineResDecod("The scenario is being executed...");
                ss.ExecuteSimulator(CPersistentContext.NativeSimulatorId.Value, _executionTimeout);
                // Appended only after ExecuteSimulator returns.
                Result.AppendLineResDecod("The scenario was executed succesfully.");
            }
            else
            {
                Result.AppendLineError("Sequence not open");
            }
        }
    }
}
