/*
 * Script command that sets the SWP activation time, the delay between activating contact C1 and
 * activating the SWIO contact, as a count plus an EUnit. Time and Unit are persisted as XML
 * elements and edited through a numeric field and a unit combo box, both built by GetProperties.
 * The numeric field is kept in _timeField so that a later Unit change can update its upper bound
 * through UpdateControl. ExecuteNative passes both values to the IRSwp interface in a single
 * SetActivationTime call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RSWP.Configure
{
    public class CRSwpConfActivationTime : CAbstractCommand
    {
        #region Constant

        [XmlIgnore]
        public const Int32 DEFAULT_TIME_VALUE = 50;

        [XmlIgnore]
        public const Int32 MAX_TIME_VALUE = 4294;

        [XmlIgnore]
        public const Int32 MIN_TIME_VALUE = 1;

        [XmlIgnore]
        public const Int32 STEP_TIME_VALUE = 1;

        [XmlIgnore]
        public const EUnit DEFAULT_UNIT_VALUE = EUnit.Many;

        #endregion

        private readonly String[] _arborescence = { "LLC",
                                                 "SWP (low level)", 
                                                 "Configure", 
                                                 "Activation Time" };

        /// <summary>
        /// Holds the last numeric field built by GetProperties. It stays null until GetProperties
        /// runs, and until then UpdateControl has nothing to adjust.
        /// </summary>
        private NumericUpDownField _timeField;

        private Int32 m_time = DEFAULT_TIME_VALUE;

        private EUnit m_unit = DEFAULT_UNIT_VALUE;

        [XmlElement]
        public Int32 Time
        {
            get
            {
                return m_time;
            }
            // Stores the value and raises the description-changed event on every write, even when
            // the value is unchanged.
            set
            {
                m_time = value;    
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EUnit Unit
        {
            get
            {
                return m_unit;
            }
            set
            {
                // Returning early for an unchanged unit skips both the field bound update and the
                // event.
                if (m_unit == value)
                {
                    return;
                }

                m_unit = value;

                // The bound is refreshed before the event, so the field's maximum already matches
                // the new unit when the event is raised.
                UpdateControl();

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        private Int32 MaxTime
        {
            // Micro allows a maximum of 4294. Any other unit, including the default Many, allows
            // 4294 * 1000 = 4,294,000.
            get { return Unit == EUnit.Micro ? MAX_TIME_VALUE : MAX_TIME_VALUE * 1000; }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "SWP:Activation Time"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // An invariant N0 number followed by the enum name; the defaults give "50 Many".
                return m_time.ToString("N0", CultureInfo.InvariantCulture) + " " + m_unit;
            }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each call replaces _timeField, so UpdateControl later adjusts only the most recently
            // built field. The range runs from 0 to the MaxTime for the current unit.
            _timeField =
                    new NumericUpDownField("Activation Time",
                                                "The time between the activation of the contact C1 and the activation of the SWIO contact.",
                                                PropertyHelper<CRSwpConfActivationTime>.GetProperty(t => t.Time),
                                                FieldType.NumericUpDown,
                                                0, MaxTime, this);

            // Both units are offered, keyed by their enum names, and the default selection is the
            // name of the current unit.
            var comboBoxPropertyField = new ComboBoxPropertyField("Unit",
                                                            "The unit chosen for the activation time.",
                                                            PropertyHelper<CRSwpConfActivationTime>.GetProperty(t => t.Unit),
                                                            this)
                                                            {
                                                                PossibleValues = new Dictionary<String, object>
                                                                {
                                                                    {
                                                                        EUnit.Many.ToString(),
                                                                        EUnit.Many
                                                                    },
                                                                    {
                                                                        EUnit.Micro.ToString(),
                                                                        EUnit.Micro
                                                                    }
                                                                },
                                                                DefaultValue = Unit.ToString()
                                                            };


            var properties = new List<PropertyField> { _timeField, comboBoxPropertyField };
            return properties;
        }

        private void UpdateControl()
        {
            // Nothing to update before GetProperties has built the field.
            if (_timeField == null)
                return;
            _timeField.MaxValue = MaxTime;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.Swp) as IRSwp;
            return protocol != null;
        }

        public override String ToolTipText
        {
            get
            {
                return "Activation Time";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Set the time between the activation of the contact C1 and the activation of the SWIO contact.";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Time is set before Unit. On the new clone _timeField is null, so a unit change only
            // raises the event; the default unit Many returns early without raising it.
            return new CRSwpConfActivationTime
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Time = m_time,
                Unit = m_unit
            };
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var swpProtocol = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.Swp);
            // Sends the stored count and unit together in one call to the SWP interface.
            swpProtocol.SetActivationTime(m_time, m_unit);
        }
    }
}
