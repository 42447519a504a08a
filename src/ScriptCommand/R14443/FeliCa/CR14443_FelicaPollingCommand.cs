using System;
using System.Collections.Generic;
using System.Globalization;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RFeliCa;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.R14443.FeliCa
{
    /// <summary>
    /// Script command that sends a FeliCa polling request with a system code and a time slot count,
    /// and writes the card's answer into the result.
    /// </summary>
    public class CR14443_FelicaPollingCommand : CAbstractCommand, IScriptCommand
    {
        #region Class members

        readonly string[] _arborescence = new[] { "FeliCa", "FeliCa Polling Command" };
        /// <summary>
        /// FFFF is the default system code. It stays a four-digit hex string, as the text box below
        /// requires.
        /// </summary>
        string _systemCode = "FFFF";
        /// <summary>
        /// The first count the editor offers, so a new command polls before one is chosen.
        /// </summary>
        string _timeSlot = "0";
        /// <summary>
        /// The keys are the shown labels and the values the hex digits stored in TimeSlot; each
        /// allowed count is a power of two minus one.
        /// </summary>
        readonly Dictionary<string, object> _timeSlotValues = new Dictionary<string, object>()
            {
                { "00", "0" },
                { "01", "1" },
                { "03", "3" },
                { "07", "7" },
                { "0F", "F" }
            };

        #endregion // Class members

        #region Properties

        [System.Xml.Serialization.XmlElement]
        public string SystemCode
        {
            get
            {
                return _systemCode;
            }
            set
            {
                if (_systemCode != value)
                {
                    _systemCode = value;
                    OnUserInterfaceDescriptionChanged(new EventArgs());
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        private ushort SystemCodeInt
        {
            get
            {
                try
                {
                    return ushort.Parse(SystemCode, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // A code that does not parse as hexadecimal, or is empty or null, gives 0
                    // instead of an exception.
                    return 0;
                }
            }
        }

        [System.Xml.Serialization.XmlElement]
        public string TimeSlot
        {
            get
            {
                return _timeSlot;
            }
            set
            {
                if (_timeSlot != value)
                {
                    _timeSlot = value;
                    OnUserInterfaceDescriptionChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Script command type
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeFelicaCommand; }
        }

        /// <summary>
        /// Default name of the script command
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "FeliCa Polling Command"; }
        }

        /// <summary>
        /// Input parameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                string sRet = string.Empty;

                sRet += "Time Slot: " + _timeSlot + " - System Code: "+ _systemCode ;
                return sRet;
            }
        }

        /// <summary>
        /// Output parameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Get the command properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var props = new List<PropertyField>
                            {
                                new ComboBoxPropertyField("Time Slot", "Maximum number of the Time Slot used to avoid Card Collision.",
                                            PropertyHelper<CR14443_FelicaPollingCommand>.GetProperty(t => t.TimeSlot),
                                            this){
                                                PossibleValues = _timeSlotValues,
                                                DefaultValue = TimeSlot
                                                },
                                new StringTextBoxPropertyField("System Code", "System Code.",
                                                PropertyHelper<CR14443_FelicaPollingCommand>.GetProperty(t => t.SystemCode),
                                                FieldType.HexaStringTextBox, 4, 4, this)
                            };

            return props;
        }

        /// <summary>
        /// Test if the command is valid for the Coupler.
        /// </summary>
        /// <param name="coupler">Coupler.</param>
        /// <returns>True if exists.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var iCoupler = coupler.GetProtocolInterface(EProtocolInterface.RFeliCa) as CRFeliCa;
            return iCoupler != null;
        }

        ///<summary>
        ///Get the corresponding ToolTip text.
        ///</summary>
        ///<returns>
        ///Returns the corresponding ToolTip text of the command
        ///</returns>
        public override string ToolTipText { get { return "Felica Polling Command"; } }

        ///<summary>
        ///Get the corresponding DescriptionText.
        ///</summary>
        ///<returns>
        ///Returns the corresponding Description text of the command
        ///</returns>
        public override string DescriptionText { get { return "Sending the polling command to FeliCa card"; } }

        ///<summary>
        ///Return the arborescence of the command to construct XX menu
        ///</summary>
        ///<returns>Return an array of string</returns>
        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        /// Clone the current command.
        /// </summary>
        /// <returns>Return the cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var ret = new CR14443_FelicaPollingCommand
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                TimeSlot = _timeSlot,
                SystemCode = _systemCode
            };

            return ret;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">Script args</param>
        /// <param name="parent">Command parent.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var iCoupler = (IRFeliCa)coupler.GetProtocolInterface(EProtocolInterface.RFeliCa);
            // The system code is passed as a string. TimeSlot is read as hex, so F gives 15; a
            // non-hex TimeSlot throws here.
            var rResult = iCoupler.FelicaPollingCommand(SystemCode, "1", int.Parse(TimeSlot, NumberStyles.HexNumber, CultureInfo.InvariantCulture));

            // Index 0 of the answer holds the byte count and index 1 the polling response.
            Result.AppendLine(string.Format(" Nb bytes: {0}", rResult[0]));
            Result.AppendLine(string.Format(" Polling Response: {0}", rResult[1]));
        }

        #endregion
    }
}
