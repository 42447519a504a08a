/*
 * Runs the reader sequence whose id is held in the shared persistent context, waiting at most a
 * configurable execution time. The command is only offered when the coupler exposes a contactless
 * reader sequencer. The execution timeout and the command's overall Timeout are kept linked so the
 * overall timeout is never below the execution timeout. The one editable property writes through
 * ExecutionTimeout, so editing it can also raise Timeout.
 */
using System;
using System.Collections.Generic;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer.Contactless;
using System.Xml.Serialization;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand
{
    public class CSeqCl_ExecuteSequence : Sequencer.Contactless.CSeqCl_CommandBase,
                                          IScriptCommand,
                                          IScriptSequence
    {
        ///<summary>
        /// Specific variables for token name
        ///</summary>
        private const string ExecutionTimeoutTokenName = "EXECUTION_TIMEOUT";
        /// <summary>
        /// Default execution time in milliseconds, matching the unit shown in the property field.
        /// </summary>
        private const int DefaultTimeoutValue = 10000;

        #region ATTRIBUTES


        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Execute Reader Sequence" };
        private int _executionTimeout = DefaultTimeoutValue;
        private NumericUpDownField _field;
        #endregion


        #region IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Execute Reader Sequence"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
            }
        }

        public override int Timeout
        {
            get { return base.Timeout; }
            set
            {
                base.Timeout = value;
                // Keeps Timeout at least one second above ExecutionTimeout; for example, with
                // ExecutionTimeout 10000 a requested Timeout of 5000 becomes 11000 and raises
                // TimeoutChanged.
                if (base.Timeout < ExecutionTimeout)
                {
                    base.Timeout = ExecutionTimeout + 1000;
                    OnTimeoutChanged(new EventArgs());
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public int ExecutionTimeout
        {
            get { return _executionTimeout; }
            set
            {
                _executionTimeout = value;
                // Writes base.Timeout directly rather than through the override, so only
                // TimeoutChanged is raised here; for example, with Timeout 11000, setting 20000
                // raises Timeout to 21000.
                if (Timeout < _executionTimeout)
                {
                    base.Timeout = ExecutionTimeout + 1000;
                    OnTimeoutChanged(new EventArgs());
                }
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            // Reports the command as available only when the coupler returns a
            // ContactlessReaderSequencer interface that is an IContactlessSequencer.
            if (coupler == null)
            {
                return false;
            }
            IContactlessSequencer sequencer =
                    coupler.GetProtocolInterface(EProtocolInterface.ContactlessReaderSequencer) as IContactlessSequencer;
            return (sequencer != null);
        }

        public override string ToolTipText
        {
            get { return "Execute the last opened sequence"; }
        }

        public override string DescriptionText
        {
            get => "Execute the last opened sequence";
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 5; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the execution timeout is carried over; assigning it through the property also
            // raises the clone's Timeout when needed.
            var command = new CSeqCl_ExecuteSequence() { ExecutionTimeout = _executionTimeout };
            return command;
        }


        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field is bound to ExecutionTimeout, so edits pass through its setter and keep
            // Timeout in step.
            _field = new NumericUpDownField("Max Execution Time", 
                "Defines the maximum execution time for the scenario (ms).", 
                PropertyHelper<CSeqCl_ExecuteSequence>.GetProperty(t => t.ExecutionTimeout), 
                FieldType.NumericUpDown, 0, int.MaxValue,
                this);
            return new List<PropertyField>(){_field};
            
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            IContactlessSequencer sequencer =
                    (IContactlessSequencer)coupler.GetProtocolInterface(EProtocolInterface.ContactlessReaderSequencer);
            
            // The id comes from shared static state; if no sequence id has been stored, nothing is
            // sent to the reader.
            int? sequenceId = CPersistentContext.NativeSequenceId;

            if (sequenceId != null)
            {
                this.Result.AppendLineResDecod("The sequence is being executed...");
                sequencer.ExecuteSequence(CPersistentContext.NativeSequenceId.Value, _executionTimeout);
                // Written only after ExecuteSequence returns, so an exception from the call leaves
                // just the first line in the result.
                this.Result.AppendLineResDecod("The sequence returned with success.");
            }
            else
            {
                this.Result.AppendLine("ERR: Sequence not open");
            }
        }
        #endregion
    }
}
