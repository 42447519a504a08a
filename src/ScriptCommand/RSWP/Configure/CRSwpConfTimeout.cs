/*
 * Sets the SWP communication timeout as a script command, using a number together with a seconds
 * or milliseconds unit. The Unit setter clamps the number to 4294 when seconds are chosen and
 * adjusts the editor's maximum to suit the unit. ExecuteNative converts seconds to milliseconds
 * before writing IRSwp.Timeout. The property editor offers a numeric field and a unit combo box,
 * each bound to its property. Exists returns false for every coupler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Bases;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RSWP.Configure
{
    /// <summary>
    /// Command used to set the SWP card timeout
    /// </summary>
    public class CRSwpConfTimeout : CAbstractCommand, IScriptCommand
    {
        #region Constants

        /// <summary>
        /// Defaults give a timeout of 1 second. MAX_TIME_VALUE is only the editor's starting
        /// maximum, and the Unit setter replaces it.
        /// </summary>
        [XmlIgnore]
        public const int DEFAULT_TIME_VALUE = 1;
        [XmlIgnore]
        public const int MAX_TIME_VALUE = int.MaxValue;
        [XmlIgnore]
        public const int MIN_TIME_VALUE = 1;
        [XmlIgnore]
        public const int STEP_TIME_VALUE = 1;
        [XmlIgnore]
        public const EUnit DEFAULT_UNIT_VALUE = EUnit.SECONDS;

        #endregion

        #region Fields

        /// <summary>
        /// Timeout count in whichever unit m_unit names.
        /// </summary>
        private int m_time = DEFAULT_TIME_VALUE;
        private EUnit m_unit = DEFAULT_UNIT_VALUE;
        private readonly string[] _arborescence = { "LLC", "SWP (low level)", "Configure", "Communication Timeout" };
        private NumericUpDownField _timeField;
        #endregion

        #region Properties
        [XmlElement]
        public int Time
        {
            get { return m_time; }
            // No range check is made here. Limits are applied only by the Unit setter and by the
            // editor.
            set
            {
                m_time = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EUnit Unit
        {
            get { return m_unit; }
            set
            {
                m_unit = value;

                // Switching to seconds caps both the stored value and the editor at 4294.
                // Switching to milliseconds only raises the editor's maximum to 4294000 and leaves
                // the value as it is.
                switch (m_unit)
                {
                    case EUnit.SECONDS:
                        // Assigns through the Time property so the description refresh still
                        // fires. For example, 5000 becomes 4294.
                        if (m_time > 4294)
                            Time = 4294;

                        // The field exists only after GetProperties has run, so before then only
                        // the value is clamped.
                        if (_timeField != null)
                            _timeField.MaxValue = 4294;
                        
                        break;

                    case EUnit.MILLISECONDS:
                        if (_timeField != null)
                            _timeField.MaxValue = 4294000;

                        break;
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return String.Format("{0}:{1}", CModules.SWP, "Communication Timeout");
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Invariant grouping followed by the enum name. For example, 1500 in milliseconds
                // becomes "1,500 MILLISECONDS".
                return String.Format("{0} {1}", m_time.ToString("N0", CultureInfo.InvariantCulture), m_unit);
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region IScriptCommand Members

        #region property builders
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Built with the full int range first. A later Unit assignment narrows the maximum
            // through _timeField.
            _timeField = new NumericUpDownField("Communication Timeout",
                                                "Set the new value of the SWP communication timeout.",
                                                PropertyHelper<CRSwpConfTimeout>.GetProperty(t => t.Time),
                                                FieldType.NumericUpDown, MIN_TIME_VALUE, MAX_TIME_VALUE, this){Step = STEP_TIME_VALUE};

            // Maps each unit's name to its enum value, and the current Unit selects the initial
            // entry.
            var komboTe1 = new ComboBoxPropertyField("Unit",
                                                     "The unit chosen for the activation time.",
                                                     PropertyHelper<CRSwpConfTimeout>.GetProperty(t => t.Unit), this)
                           {
                               PossibleValues = new Dictionary<string, object>
                                                {
                                                    { EUnit.MILLISECONDS.ToString(), EUnit.MILLISECONDS },
                                                    { EUnit.SECONDS.ToString(), EUnit.SECONDS }
                                                },
                                                DefaultValue = Unit.ToString()
                           };

            var listFields = new List<PropertyField>
                             {
                                 _timeField,
                                 komboTe1
                             };
            return listFields;
        }
        #endregion

        #region ToolTipText

        public override string ToolTipText
        {
            get 
            {
                return "SWP Communication Timeout";
            }
        }
        #endregion

        #region DescriptionText

        public override string DescriptionText
        {
            get
            {
                return "Set the new value of the SWP communication timeout.";
            }
        }
        #endregion

        #region Arborescence

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion
       
        #region ImageIndex

        #endregion

        #region Clone

        public override IScriptCommand CloneWithSameArgs()
        {
            // Time is assigned before Unit, so the Unit setter sees the copied count and clamps it
            // if the unit is seconds.
            return new CRSwpConfTimeout
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Time = m_time,
                Unit = m_unit
            };
        }
        #endregion

        #region Exists
        public override bool Exists(ICoupler coupler)
        {
            // Returns false whatever coupler is passed; no protocol lookup is made.
            return false;
        }

        #endregion

        #region Execution

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This is a direct cast, so another protocol type throws InvalidCastException. For
            // example, 5 SECONDS is sent as 5000, while 5 MILLISECONDS is sent as 5.
            IRSwp swp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.SWP);
            // The count is sent in milliseconds, converted from seconds when m_unit is SECONDS.
            swp.Timeout = m_unit == EUnit.SECONDS ? m_time * 1000 : m_time;
        }
        #endregion

        #endregion
    }
}
