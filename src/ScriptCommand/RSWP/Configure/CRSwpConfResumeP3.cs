/*
 * Sets the SWP P3 resume time, in nanoseconds, as a configurable script command. Param holds the
 * value, and when it changes the setter updates the editor's step size and refreshes the
 * description. The step is 20 ns below 82320 ns and 40960 ns from there up. ExecuteNative writes
 * the value to IRSwp.ResumeP3. Exists returns false for every coupler.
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
using LanraRa.Resources.Collections;

namespace LanraRa.ScriptCommand.RSWP.Configure
{
    /// <summary>
    /// Command used to set the SWP resume time
    /// </summary>
    public class CRSwpConfResumeP3 : CAbstractCommand, IScriptCommand
    {
        #region Constants

        /// <summary>
        /// Default of 500 ns, used to initialise _param.
        /// </summary>
        [XmlIgnore]
        public const int DEFAULT_VALUE = 500;
        /// <summary>
        /// Upper and lower bounds given to the numeric editor. The Param setter itself does not
        /// enforce them.
        /// </summary>
        [XmlIgnore]
        public const int MAX_VALUE = 160000000;
        [XmlIgnore]
        public const int MIN_VALUE = 400;

        #endregion

        #region Fields
        
        private readonly string[] _arborescence = { "LLC", "SWP (low level)", "Configure", "Resume P3" };

        [XmlElement]
        private int _param = DEFAULT_VALUE;
        #endregion

        #region properties

        public int Param
        {
            get
            {
                return _param;
            }
            
            set
            {
                // An unchanged value returns early, so no step update or description event fires.
                if (_param == value)
                    return;

                _param = value;
                // The step size depends on the value, so the editor's increment must be refreshed
                // whenever Param moves across 82320.
                UpdateControls();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Editor increment in nanoseconds. For example, 82319 gives 0x14 (20) and 82320 gives
        /// 40960.
        /// </summary>
        [XmlIgnore]
        private int Step
        {
            get
            {
                if (Param >= 82320)
                    return 40960;

                return 0x14;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return String.Format("{0}:{1}", CModules.SWP, "Resume P3");
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Formats the value with invariant group separators followed by the nanosecond
                // unit text. For example, 160000000 becomes "160,000,000" plus the unit.
                return _param.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Nanosecond;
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
        private NumericUpDownField _paramField;

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The editor's initial increment comes from the current Param value; later changes
            // come through UpdateControls.
            _paramField = new NumericUpDownField("Master Resume Time",
                                                 "The new value of the P3 resume timing, defined as the master resume time expressed in ns. P3 resolution is 20ns when P3 is less than 82.32µs, else 40.96µs.",
                                                 PropertyHelper<CRSwpConfResumeP3>.GetProperty(t => t.Param),
                                                 FieldType.NumericUpDown, MIN_VALUE, MAX_VALUE, this)
                          {
                              Step = Step,
                              Unit = "ns"
                          };
            var listFields = new List<PropertyField>
                             {
                                 _paramField,
                             };
            return listFields;
        }

        private void UpdateControls()
        {
            // Before GetProperties runs there is no field to update, so the call does nothing.
            if (_paramField == null)
                return;

            _paramField.Step = Step;
        }
        #endregion

        #region ToolTipText

        public override string ToolTipText
        {
            get 
            { 
                return "Resume P3";
            }
        }
        #endregion

        #region DescriptionText

        public override string DescriptionText
        {
            get
            {
                return "Set the new value of the P3 resume timing, defined as the master resume time expressed in ns.";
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
            // Param goes through its setter. If the value equals the new instance's default of
            // 500, the setter returns early and the stored value is unchanged.
            return new CRSwpConfResumeP3
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Param = _param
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

            // This is a direct cast, so a protocol object that is not an IRSwp throws
            // InvalidCastException.
            IRSwp swp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.SWP);
            // The stored nanosecond value is passed through unchanged.
            swp.ResumeP3 = _param;
            
        }
        #endregion

        #endregion
    }
}
