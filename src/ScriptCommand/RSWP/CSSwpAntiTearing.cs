/*
 * Script command that makes the coupler's SWP protocol interface run anti-tearing, with a delay
 * taken from ClockCount and shown and edited in nanoseconds. The delay is kept in one field. The
 * property setter, the UI field from GetProperties, the clone and ExecuteNative all read or write
 * that field, and ExecuteNative narrows it to uint for IRSwp.AntiTearing. Exists and ExecuteNative
 * look up the same Swp protocol interface: Exists to decide whether the command is available,
 * ExecuteNative to run it.
 */
using System;
using System.Collections.Generic;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RSWP {

    /// <summary>
    /// Provide the CI_LB_ANTITEARING command
    /// </summary>
    public class CSSwpAntiTearing : CAbstractCommand, IScriptCommand {
        /// <summary>
        /// Menu path under which the command is listed, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = {
            "LLC", "SWP (low level)", "Anti tearing"
        };

        /// <summary>
        /// Default value for parameter <see cref="ClockCount"/>.
        /// </summary>
        private long _clockCount = MIN_CLOCKCOUNT;

        /// <summary>
        /// Minimum authorized value for the clock count = 20
        /// </summary>
        public const long MIN_CLOCKCOUNT = 20;

        /// <summary>
        /// Maximum authorized value for the clock count = 2^32 - 1
        /// </summary>
        public const long MAX_CLOCKCOUNT_VALUE = 4294967295;

        /// <summary>
        /// Get/Set the Clock count
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public long ClockCount {
            get {
                return _clockCount;
            }
            set {
                // Raises the UI-description event only on a real change, so assigning the current
                // value, such as 20 to a fresh command, notifies nobody. No range check is done
                // here; the bounds come from the UI field.
                if ( _clockCount != value ) {
                    _clockCount = value;
                    this.OnUserInterfaceDescriptionChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// <see cref="ICommand.DefaultName"/>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName {
            get {
                return "SWP:Anti tearing"; // no localization
            }
        }

        /// <summary>
        /// <see cref="ICommand.InParameter"/>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter {
            get {
                // Invariant culture keeps the number free of culture-specific formatting; a
                // ClockCount of 1500 gives "1500 ns".
                return _clockCount.ToString( System.Globalization.CultureInfo.InvariantCulture ) + " ns";
            }
        }

        /// <summary>
        /// <see cref="ICommand.OutParameter"/>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter {
            get {
                return string.Empty;
            }
        }

        public override bool Exists( MPSDK.ICoupler coupler ) {
            // A null coupler makes the command unavailable. So does a coupler whose SWP interface
            // is missing or is not IRSwp, because the as cast yields null instead of throwing.
            if( coupler == null )
                return false;
            var protocol = coupler.GetProtocolInterface( EProtocolInterface.Swp ) as IRSwp;
            return protocol != null;
        }

        /// <summary>
        /// <see cref="ICommand.ToolTipText"/>
        /// </summary>
        public override string ToolTipText {
            get {
                return "Anti tearing";
            }
        }

        /// <summary>
        /// <see cref="ICommand.DescriptionText"/>
        /// </summary>
        public override string DescriptionText {
            get {
                return "This function is used to simulate the card tearing by switching all contacts to high " +
                       "impedance state in the middle of the next command. " +
                       "The stopping time is defined in ns from the end of the SOF sent by the terminal.\n" +
                       "This function must be called before the SWP command to test.";
            }
        } 

        /// <summary>
        /// <see cref="ICommand.Arborescence"/>
        /// </summary>
        public override string[] Arborescence {
            get {
                return _arborescence;
            }
        }

        /// <summary>
        /// <see cref="ICommand.GetProperties"/>
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The numeric field bounds user input to MIN_CLOCKCOUNT..MAX_CLOCKCOUNT_VALUE, that is
            // 20 to 4294967295, which all fits in a uint, so the later cast keeps the value.
            return new List<PropertyField> 
            {
                new LongNumericUpDownField("Tearing Delay", "Time (in ns) left from the next command before shutting Vcc down. Maximum value is 0xEFFFFFFF nanoseconds.",
                    PropertyHelper<CSSwpAntiTearing>.GetProperty(t => t.ClockCount), FieldType.LongNumericUpDown, MIN_CLOCKCOUNT, MAX_CLOCKCOUNT_VALUE, this)
                    {
                        // The unit shown beside the field is the name of EUnit.Nanoseconds, as
                        // text.
                        Unit=EUnit.Nanoseconds.ToString()
                    },
            };
        }
        

        /// <summary>
        /// <see cref="ICommand.CloneWithSameArgs"/>
        /// </summary>
        public override IScriptCommand CloneWithSameArgs() {
            // Copies name, expected return code and delay. ClockCount goes through its setter, so
            // the new command raises a description-change event when the delay differs from the
            // default of 20.
            CSSwpAntiTearing command = new CSSwpAntiTearing() {
                Name = this.Name,
                ExpectedReturnCode = this.ExpectedReturnCode,

                ClockCount = _clockCount
            };
            return command;
        }


        /// <summary>
        /// <see cref="CAbstractCommand.ExecuteNative"/>
        /// </summary>
        public override void ExecuteNative( MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent ) {
            // Base handling runs before anything is sent to the SWP interface.
            base.ExecuteNative( coupler, args, parent );

            // Unlike Exists, this is a direct cast, so a coupler without an IRSwp SWP interface
            // fails here instead of being skipped.
            IRSwp swpProtocol = (IRSwp) coupler.GetProtocolInterface( EProtocolInterface.Swp );

            // The long is cast to uint; values in the UI range 20..4294967295 keep their value,
            // for example 4294967295 becomes uint.MaxValue.
            swpProtocol.AntiTearing( (uint)_clockCount );
        }
    }
}
