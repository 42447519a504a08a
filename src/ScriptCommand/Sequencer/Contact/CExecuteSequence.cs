/*
 * Runs the sequence whose id an earlier open-sequence command stored in
 * CPersistentContext.NativeSequenceId, using the coupler's IContactSequencer interface.
 * GetTimeoutValueForCommand turns the chosen EExecutionMode into a single timeout value. The
 * command summary (InParameter) and the device call both read that value, so the text shown always
 * matches what is sent. GetProperties builds a radio-button field for the mode and a numeric field
 * for the seconds. UpdateTimeoutFromMode keeps the numeric field enabled only in BlockingTimeout
 * mode, both when the mode changes and when the fields are rebuilt. If no sequence id is stored,
 * execution stops with an error before the device is touched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using MPSDK;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.Enums;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.SourceGenerator;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CExecuteSequence : CSeqCommandBase, IScriptSequence
    {
        [TypeConverter(typeof(EnumTypeConverter))]
        public enum EExecutionMode
        {
            [EnumDisplayName("Non-blocking")]
            NonBlocking,
            [EnumDisplayName("Blocking with infinite timeout")]
            BlockingInfinite,
            [EnumDisplayName("Blocking with specified timeout")]
            BlockingTimeout
        }

        /// <summary>
        /// Sentinel timeouts passed to ExecuteSequence: -1 means wait without limit and 0 means
        /// return at once. InParameter switches on these same values to pick its text.
        /// </summary>
        private const int InfiniteTimeout = -1;
        private const int NoTimeout = 0;
        private const int DefaultTimeout = 1;
        /// <summary>
        /// Seconds; used only in BlockingTimeout mode, and the UI field limits it to 1–100.
        /// </summary>
        private int _timeoutSec = DefaultTimeout;
        private readonly string[] _arborescence = { "Sequencer", "Execute sequence" };
        private EExecutionMode _executionMode = EExecutionMode.NonBlocking;
        /// <summary>
        /// Assigned by GetProperties, so it stays null until the property fields have been built;
        /// this is why UpdateTimeoutFromMode checks it for null.
        /// </summary>
        private NumericUpDownField _timeoutField;

        public int TimeoutSec
        {
            get
            {
                return _timeoutSec;
            }
            set
            {
                // Only a real change raises the description event, so assigning the same value
                // again does not refresh the UI.
                if (_timeoutSec != value)
                {
                    _timeoutSec = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public EExecutionMode ExecutionMode
        {
            get
            {
                return _executionMode;
            }
            set
            {
                // Unlike TimeoutSec, this setter raises the event even when the mode is unchanged.
                // The timeout field's enabled state is updated first, so the refreshed UI already
                // sees it.
                _executionMode = value;
                UpdateTimeoutFromMode();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }

        }

        #region IScriptCommandBase Members

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Execute Sequence"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Example: BlockingTimeout with 5 s gives 5000, which falls to the default branch
                // and shows "Timeout: 5 s". BlockingInfinite gives -1 and shows "Blocking".
                switch (GetTimeoutValueForCommand())
                {
                    case NoTimeout:
                        return "Non-blocking";
                    case InfiniteTimeout:
                        return "Blocking";
                    default:
                        return "Timeout: " + _timeoutSec + " s";
                }
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // ValueMapping pairs each enum member's display name with the member itself. The radio
            // buttons therefore show the readable names while writing an EExecutionMode back into
            // ExecutionMode.
            RadioButtonPropertyField executionMode = new RadioButtonPropertyField(
               "Execution Mode",
               "Non-blocking mode means that the command will return without waiting for the completion of the sequence. Therefore, the sequence and the script can be executed in parallel.\r\nExecuting the sequence with an infinite timeout means that the command will return only on the completion of the sequence.\r\nThe command will return on the completion of the sequence or when the specified timeout will be elapsed.",
               PropertyHelper<CExecuteSequence>.GetProperty(t => t.ExecutionMode),
               true,
               this,
               EStackPanelOrientation.Vertical)
                                     {
                                         ValueMapping =
                                             Enum.GetValues(typeof (EExecutionMode)).Cast<EExecutionMode>().ToDictionary(
                                                 t => t.GetDisplayName(), t => t as object)
                                     };

            _timeoutField =
                new NumericUpDownField(
                    COMMAND_TIMEOUT,
                    "A timeout expressed in second.",
                    PropertyHelper<CExecuteSequence>.GetProperty(t => t.TimeoutSec),
                    FieldType.NumericUpDown, 1, 100, this)
                               {
                                   Unit = "s"
                               };

            // Applies the current mode to the newly created field, so its enabled state matches
            // the mode from the moment it is shown.
            UpdateTimeoutFromMode();

            return new List<PropertyField> { executionMode, _timeoutField };
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The mode is set before the timeout, and each setter raises its change event on the
            // new instance.
            var clone = new CExecuteSequence
            {
                ExecutionMode = ExecutionMode,
                TimeoutSec = TimeoutSec
            };
            return clone;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            // The coupler supports this command only if its sequencer interface is an
            // IContactSequencer. A null coupler returns false before any lookup.
            var seqInterface = coupler.GetProtocolInterface(EProtocolInterface.Sequencer) as IContactSequencer;
            return seqInterface != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Execute the last opened sequence";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Execute the last opened sequence";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return (int)CScriptResourcesEnum.EnumImage.ExecuteSequenceWhite; }
        }

        private void UpdateTimeoutFromMode()
        {
            // Only BlockingTimeout uses TimeoutSec, so the field is editable only in that mode.
            // Before GetProperties has run there is no field and nothing changes.
            switch (ExecutionMode)
            {
                case EExecutionMode.NonBlocking:
                    if (_timeoutField != null)
                        _timeoutField.Enable = false;
                    break;
                case EExecutionMode.BlockingInfinite:
                    if (_timeoutField != null)
                        _timeoutField.Enable = false;
                    break;
                case EExecutionMode.BlockingTimeout:
                    if (_timeoutField != null)
                        _timeoutField.Enable = true;
                    break;
            }
        }

        private int GetTimeoutValueForCommand()
        {
            switch (ExecutionMode)
            {
                case EExecutionMode.NonBlocking:
                    return NoTimeout;
                case EExecutionMode.BlockingInfinite:
                    return InfiniteTimeout;
                case EExecutionMode.BlockingTimeout:
                    // Seconds times 1000, so the device receives milliseconds. Example: 5 s gives
                    // 5000. Within the UI range of 1–100 the result lies between 1000 and 100000,
                    // so it cannot equal the 0 or -1 sentinels.
                    return TimeoutSec * 1000;
                default:
                    // Any mode value outside the three members falls back to non-blocking.
                    return NoTimeout;
            }
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var seqInterface = (IContactSequencer)coupler.GetProtocolInterface(EProtocolInterface.Sequencer);

            // The id is set by the open-sequence command. Without it, the command logs an error
            // and returns, and ExecuteSequence is never called.
            if (!CPersistentContext.NativeSequenceId.HasValue)
            {
                Result.AppendLineError("Sequence not open");
                return;
            }

            Result.AppendLineResDecod("The sequence is being executed...");

            // Passes the stored sequence id together with the mode's timeout; that timeout decides
            // how long this call waits for the sequence.
            seqInterface.ExecuteSequence(CPersistentContext.NativeSequenceId.Value, GetTimeoutValueForCommand());
            Result.AppendLineResDecod("The sequence returned with success.");
        } 
        #endregion

    }
}
