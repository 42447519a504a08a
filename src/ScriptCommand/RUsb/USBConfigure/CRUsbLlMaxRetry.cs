/*
 * Defines two script commands that configure the coupler's RUsbLl protocol interface: one sets the
 * maximum USB packet retry count, the other the maximum NACK reception time. Each command keeps a
 * single integer, edited through one numeric property field. Each reports itself available only
 * when the coupler exposes an IRUsbLl interface. On execution it writes the integer, cast to uint,
 * into MaxRetry or Timeout. Setting Param notifies the base class, so displayed text built from
 * it, such as InParameter, can refresh.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RUsb.USBConfigure
    {
        /// <summary>
        /// Script command whose execution writes Param into the coupler's MaxRetry; the editable
        /// upper bound comes from RetryMax, so it depends on the coupler connected when the
        /// properties are built.
        /// </summary>
        public class CRUsbLlMaxRetry : CAbstractCommand, IScriptCommand
        {
            /// <summary>
            /// Parameter of the RUsb MaxRetry Command
            /// </summary>
            [XmlElement]
            int _param = 3;

            /// <summary>
            /// The setter raises the description-changed notification because InParameter embeds
            /// this value; CloneWithSameArgs also assigns through this setter.
            /// </summary>
            public int Param
            {
                get { return _param; }
                set
                {
                    _param = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }

            private readonly string[] _arborescence = { "USB", "Configure", "Retry Number" };

            /// <summary>
            /// Max Retry depends on the unit reset duration programable flag
            /// </summary>
            public int RetryMax
            {
                // Starts at 3 and rises to 65535 only when a global coupler is set, it exposes an
                // IRUsbLl, and that interface reports a programmable reset duration; any missing
                // piece keeps 3. It is read each time GetProperties builds the field, so the bound
                // follows the coupler present at that moment.
                get
                {
                    var retryMax = 3;

                    if (CScriptPlugin.Coupler != null)
                    {
                        var rusbll = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RUsbLl) as IRUsbLl;
                        if (rusbll != null)
                        {
                            if (rusbll.IsResetDurationProgrammable)
                            {
                                retryMax = 65535;
                            }
                        }
                    }
                    return retryMax;
                }
            }       

            [XmlIgnore]
            public override string DefaultName { get { return ("USB" + ":Retry Number").Trim(); } }
            
            [XmlIgnore]
            public override string InParameter { get { return "Max USB Retry: " + Param; } }
            [XmlIgnore]
            public override string OutParameter { get { return string.Empty; } }

            /// <summary>
            /// Returns true only for a non-null coupler whose RUsbLl interface can be cast to
            /// IRUsbLl; ExecuteNative depends on this holding.
            /// </summary>
            public override bool Exists(ICoupler coupler)
            {
                if (coupler == null)
                {
                    return false;
                }

                IRUsbLl usbll = coupler.GetProtocolInterface(EProtocolInterface.RUsbLl) as IRUsbLl;
                return !(usbll == null);
            }

            public override string ToolTipText { get { return "USB Retry Number"; } }
            public override string DescriptionText { get { return "Set the maximum retry number of USB packets"; } }
            public override string[] Arborescence { get { return _arborescence; } }

            public override IEnumerable<PropertyField> GetProperties()
            {
                // The range is 0 to RetryMax, for example 0..3 on a coupler without a programmable
                // reset duration and 0..65535 with one.
                var field = new NumericUpDownField("Retry Number", // Name
                    "Set the maximum retry number of USB packets", // Description
                    PropertyHelper<CRUsbLlMaxRetry>.GetProperty(t => t.Param), // Reference to entity
                    FieldType.NumericUpDown, 0, RetryMax, this);

                var fields = new List<PropertyField> { field };
               
               return fields;
            }

            public override IScriptCommand CloneWithSameArgs()
            {
                // Copies name, expected return code and Param; Param goes through its setter, so
                // the clone raises its own description-changed notification.
                var clone = new CRUsbLlMaxRetry
                {
                    Name        = Name,
                    ExpectedReturnCode = ExpectedReturnCode,
                    Param       = _param
                };
                return clone;
            }

            public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
            {
                base.ExecuteNative(coupler, args, parent);
                // This is a direct cast: a non-IRUsbLl interface throws InvalidCastException, and
                // a null one throws NullReferenceException on the assignment below, so the command
                // should only run where Exists returned true.
                var rusbll = (IRUsbLl)coupler.GetProtocolInterface(EProtocolInterface.RUsbLl);

                rusbll.MaxRetry = (uint)_param;
            }
        }

    /// <summary>
    /// Class of the Command that set RUsbLl timeout
    /// </summary>
    public class CRUsbLlTimeout : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// The default timeout is 500 ms; GetProperties bounds edits to 0..MaxTimeout (65535 ms), a
        /// fixed range unlike the retry command's coupler-dependent one.
        /// </summary>
        [XmlElement]
        int _param = 500;   // 500ms

        public int Param
        {
            get { return _param; }
            set
            {
                _param = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        private readonly string[] _arborescence = { "USB", "Configure", "Timeout" };

        const int MaxTimeout = 65535; //ms

        [XmlIgnore]
        public override string DefaultName { get { return ("USB" + ":Timeout").Trim(); } }        
        [XmlIgnore]
        public override string InParameter { get { return "USB Timeout: " + Param; } }
        [XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRUsbLl usbll = coupler.GetProtocolInterface(EProtocolInterface.RUsbLl) as IRUsbLl;
            return !(usbll == null);
        }

        public override string ToolTipText { get { return "USB Timeout"; } }
        public override string DescriptionText { get { return "Set the maximum duration for NACK packets reception."; } }
        public override string[] Arborescence { get { return _arborescence; } }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Uses the base class's COMMAND_TIMEOUT as the field name and labels the value in
            // milliseconds.
            var field = new NumericUpDownField(COMMAND_TIMEOUT, // Name
                "Set the maximum duration for NACK packets reception.", // Description
                PropertyHelper<CRUsbLlTimeout>.GetProperty(t => t.Param), // Reference to entity
                FieldType.NumericUpDown, 0, MaxTimeout, this)
                {
                    Unit = EUnit.Ms.ToString()
                };

            var fields = new List<PropertyField> { field };
           
           return fields;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRUsbLlTimeout
            {
                Name        = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Param       = _param
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Same preconditions as the retry command: the interface must be a non-null IRUsbLl,
            // which Exists checks.
            var rusbll = (IRUsbLl)coupler.GetProtocolInterface(EProtocolInterface.RUsbLl);

            rusbll.Timeout = (uint)_param;
        }
    }
}
