namespace LanraRa.ScriptCommand.R14443
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;

    using LanraRa.BusinessObjects;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using MPSDK;
    using MPSDK.Protocol;

    using CouplerContact = MPSDK.Coupler.CouplerType.CouplerContactless;

    /// <summary>
    /// Simulates card tearing by switching the RF field off after a programmable delay
    /// </summary>
    public class CR14443AntiTearing : CAbstractCommand
    {
        #region Constants

        /// <summary>
        /// Maximum clock count
        /// </summary>
        public const int MAX_CLOCKCOUNT_VALUE = 67108863; // 0x3FF FFFF 

        /// <summary>
        /// Minimum clock count
        /// </summary>
        public const int MIN_CLOCKCOUNT = 0;

        /// <summary>
        /// Default value
        /// </summary>
        public const int DEFAULT_CLOCKCOUNT = 1;

        #endregion


		#region Properties

        /// <summary>
        /// Wait time in clock count
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int ClockCount
        {
            get { return this._clockCount; }

            set
            {
                // The check keeps an unchanged value from raising a description-changed event, so
                // rebinding the same number does not refresh the editor.
                if (this._clockCount != value)
                {
                    this._clockCount = value;
                    this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Command short string identifier
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return CR14443_Common.InterfaceName.Trim() + ":Anti tearing";
            }
        }

        /// <summary>
        /// Command general description
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            // Invariant culture keeps the group separator fixed, so 67108863 always reads
            // "67,108,863" followed by the clock-cycle unit.
            get { return this._clockCount.ToString("N0", CultureInfo.InvariantCulture) + LanraRa.Resources.Collections.CMeasureUnitValues.ClockCycles; }
        }

        /// <summary>
        /// OutParameter is not used by the QuateRel commands
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Collects and returns the properties of this instance.
        /// </summary>
        /// <returns>The properties of this instance.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var properties = new List<PropertyField>();

            // The field bounds are the only range check on ClockCount; the setter accepts any int,
            // including values read back from a script file.
            var clockCount = new NumericUpDownField("Tearing Delay",
                                                            "Clock count left from the next command before switching the RF field off. Maximum value is 0x3FF FFFF clock cycles",
                                                            PropertyHelper<CR14443AntiTearing>.GetProperty(t => t.ClockCount),
                                                            FieldType.NumericUpDown, MIN_CLOCKCOUNT, MAX_CLOCKCOUNT_VALUE, this)
            {
                Unit = "Clock cycles",
                Step = 1
            };

            properties.Add(clockCount);
            return properties;
        }

        /// <summary>
        /// Returns if the command exists with the coupler
        /// </summary>
        /// <param name="coupler">ICoupler field</param>
        /// <returns>command availability</returns>
        public override bool Exists(ICoupler coupler)
        {
            // Availability depends only on a contactless coupler whose Tcl2Based flag is set; a
            // null coupler also fails the cast and yields false.
            CouplerContact coup = coupler as CouplerContact;
            return coup != null && coup.Tcl2Based;
        }

        /// <summary>
        /// MouseOver name on editor
        /// </summary>
        public override string ToolTipText
        {
            get { return "Anti tearing"; }
        }

        /// <summary>
        /// Long description
        /// </summary>
        public override string DescriptionText
        {
            get
            { 
                return "This function is used to simulate the card tearing by switching the RF field Off at a programmable time. \r\n" +
                    "The time is defined in periods of the carrier starting at the next first modulation of the lower tester (beginning of the next PCD command).\r\n" +
                    "The user is warned when the RF switch off occurs by checking the error code 240 when using the commands concerning the communication (REQ, APDU...).\r\n" +
                    "When this error code occurs, a new call to the AntiTearing command is mandatory in order to release the anti-tearing function. " +
                    "It is also recommmended to switch off the RF field."; 
            }
        }

        /// <summary>
        /// Nodes to add in treeview
        /// </summary>
        public override string[] Arborescence { get { return this._arborescence; } }

        /// <summary>
        /// CloneWithSameArgs of the command to make a same command
        /// </summary>
        /// <returns>The cloned command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // ClockCount is set through the property here, so the clone raises its own
            // description-changed event when the value differs from the default of 1.
            var result = new CR14443AntiTearing
                             {
                                 Name = this.Name,
                                 ExpectedReturnCode = this.ExpectedReturnCode,
                                 ClockCount = this._clockCount
                             };
            return result;
        }

        /// <summary>
        /// Execute the native command
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            // The base call runs first so any shared setup happens before the device is touched.
            base.ExecuteNative(coupler, args, parent);
            // This is a direct cast: a coupler without a Type A interface throws here instead of
            // skipping, so Exists must have been checked beforehand.
            IR14443_TypeA protoTypeA = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443TypeA);

            // The count is passed as stored; once the field is torn, a new AntiTearing call is
            // needed to release the function, as the description text tells the user.
            protoTypeA.AntiTearing(this._clockCount);
        }

        #endregion

      
		#region Fields

        /// <summary>
        /// Fennovel library arborescence
        /// </summary>
        private readonly string[] _arborescence = new[] { "Contactless Common", "Anti tearing" };

        /// <summary>
        /// Anti tearing value
        /// </summary>
        private int _clockCount = DEFAULT_CLOCKCOUNT;

        #endregion
    }
}
