/*
 * Script command that sets the Extra Guard Time added between the last bytes of a Type B frame and
 * its End Of Frame. Two settings interact: a value in clock cycles (default 256) and a disable
 * flag (default set). Execution sends 0 while the flag is set and the stored value otherwise.
 * GetProperties builds the numeric field and keeps it so the disable setter can enable or grey it
 * out later; before GetProperties runs that field is null, and toggling the flag changes only the
 * stored state.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443.TypeB.Configure
{
    public class CR14443_EGTbeforeEOF : CAbstractCommand
    {
        /// <summary>
        /// Set by GetProperties, and each call replaces it, so the disable setter toggles only the
        /// most recently built field.
        /// </summary>
        private NumericUpDownField _numericUpDownFieldEGT;

        private readonly string[] _arborescence = { "ISO14443    ", "Type B", "Configure", "EGT before EOF" };

        /// <summary>
        /// Kept in clock cycles; the editor limits it to the range 2 to 65535.
        /// </summary>
        private int _egtbeforeeof = 256;

        private bool _egtbeforeeofdisable = true;

        public CR14443_EGTbeforeEOF()
        {
        }

        public CR14443_EGTbeforeEOF(CR14443_EGTbeforeEOF toCLone)
        {

            if (toCLone == null)
            {
                return;
            }

            // The value is stored whatever the flag, so the order of these copies does not
            // matter.
            EGTbeforeEOF = toCLone.EGTbeforeEOF;
            // Only the two EGT settings are copied by this constructor.
            EGTbeforeEOFdisable = toCLone.EGTbeforeEOFdisable;
        }

        #region PROPERTIES

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType => EScriptCommandType.ScriptContactLessTypeBCommand;

        [XmlIgnore]
        public override string DefaultName => "ISO14443    ".Trim() + " Type B:EGT before EOF";

        [XmlIgnore]
        /// <summary>
        ///     Description for the InParameters zone
        /// </summary>
        public override string InParameter
        {
            get
            {
                var temp = string.Empty;
                temp = "EGT before EOF : ";
                // Shows what will be sent. With the flag set and a stored 300 the text is "EGT
                // before EOF : 0"; with the flag cleared it is "EGT before EOF : 300".
                if (EGTbeforeEOFdisable)
                {
                    temp += "0";
                }
                else
                {
                    temp += EGTbeforeEOF;
                }

                return (temp);
            }
        }

        [XmlIgnore]
        /// <summary>
        ///     Description for the OutParameters zone
        /// </summary>
        public override string OutParameter => string.Empty;

        public override string ToolTipText => "EGT before EOF";

        public override string DescriptionText => "Add an Extra Guard Time between the last bytes of a type B frame and "
                                                  + "the End Of Frame.";

        /// <summary>
        ///     Get CAT string array
        /// </summary>
        public override string[] Arborescence => _arborescence;

        /// <summary>
        ///     Time to wait before EOF
        /// </summary>
        public int EGTbeforeEOF
        {
            get => _egtbeforeeof;

            set
            {
                // The value is stored even while disabled; 0 is sent instead only at execution.
                if (_egtbeforeeof != value)
                {
                    _egtbeforeeof = value;
                }
                // Raised on every assignment, even an unchanged one, unlike the other setters in
                // these commands.
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        public bool EGTbeforeEOFdisable
        {
            get => _egtbeforeeofdisable;

            set
            {
                if (_egtbeforeeofdisable != value)
                {
                    _egtbeforeeofdisable = value;
                    // The field exists only after GetProperties has run, hence the null check.
                    if (_numericUpDownFieldEGT != null)
                    {
                        _numericUpDownFieldEGT.Enable = !value;
                    }
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }
        #endregion

        #region FUNCTIONS

        public override IEnumerable<PropertyField> GetProperties()
        {
            _numericUpDownFieldEGT = new NumericUpDownField("EGT before EOF",
                "EGT before EOF from 2 to 65,535 /fc.",
                PropertyHelper<CR14443_EGTbeforeEOF>.GetProperty(t => t.EGTbeforeEOF),
                FieldType.NumericUpDown, 2,
                65535, this)
            {
                Step = 1,

                Unit = "clock cycles",
            };

            // Brings the new field's initial state in line with the flag, since the setter updates
            // it only on later changes.
            if (EGTbeforeEOFdisable)
            {
                _numericUpDownFieldEGT.Enable = false;
            }

            // The checkbox is bound to the disable flag itself, so checking it turns the guard
            // time off.
            var enableEgtBeforeEof = new CheckBoxPropertyField("EGT disable", "Enable or disable the EGT before EOF "
                + "(if disabled, no EGT before EOF will be generated).",
                PropertyHelper<CR14443_EGTbeforeEOF>.GetProperty(t => t.EGTbeforeEOFdisable), this, this);

            return new List<PropertyField> { _numericUpDownFieldEGT, enableEgtBeforeEof };
        }

        /// <summary>
        ///     Clone the command with parameters
        /// </summary>
        /// <returns>cloned command</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var temp = new CR14443_EGTbeforeEOF(this);
            return temp;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            var product = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB) as IR14443_TypeB;

            return product != null;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            int egtValue;
            // 0 is sent to mean no EGT before EOF, matching the checkbox help text.
            if (EGTbeforeEOFdisable)
            {
                egtValue = 0;
            }
            else
            {
                egtValue = EGTbeforeEOF;
            }

            // Requires the coupler to expose the Type B interface, the same condition Exists
            // reports.
            var prot = (IR14443_TypeB) coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB);

            prot.EgtBeforeEof = egtValue;
        }
        #endregion
    }
}
