using MPModel.Tools.Enums;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

using MPSDK;
using MPSDK.Protocol.RQiBaseStation;

using System.Collections.Generic;
using System;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    public class CRQiIDemodType : CAbstractCommand, IScriptCommand
    {
        #region members

        /// <summary>
        /// Command arborescence
        /// </summary>
        private readonly string[] _arborescence = new string[]
        {
            "Qi", "Power Transmitter Emulation", "Initial Parameters", "I Demodulator"
        };

        /// <summary>
        /// One converter supplies the display text both for InParameter and for the combo box
        /// entries, so both always show the same wording.
        /// </summary>
        private readonly EnumTypeConverter _enumTypeConverter =  new EnumTypeConverter(typeof(EQiIdemodulatorType));

        /// <summary>
        /// New commands and commands loaded without this element start with the Default type.
        /// </summary>
        private EQiIdemodulatorType _iDemod = EQiIdemodulatorType.Default;

        private ComboBoxPropertyField _iDemodProperty;

        #endregion

        #region Script command members

        /// <summary>
        /// Current Demodulator type
        /// </summary>
        [XmlElement]
        public EQiIdemodulatorType IDemod
        {
            get { return _iDemod; }
            set
            {
                // The change event is raised only for a real change, so re-assigning the same
                // value does not refresh the script view.
                if (_iDemod != value)
                {
                    _iDemod = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        ///     Gets the default name
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:I Demodulator"; }
        }

        /// <summary>
        ///     Gets the input parameter
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // The parameter text is the converter's display text for the selected type, not the
            // raw enum name.
            get { return _enumTypeConverter.ConvertToString(_iDemod); }
        }

        /// <summary>
        ///     Gets the output parameter
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        ///     Gets dynamic parameters
        /// </summary>
        /// <returns>Related properties</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field is rebuilt on every call and must be assigned before InitializeRange,
            // which does nothing while the field is null.
            _iDemodProperty = new ComboBoxPropertyField("I Demodulator", "Select current demodulator type on I-Demod output", PropertyHelper<CRQiIDemodType>.GetProperty(t => t.IDemod), this);
            InitializeRange();
            var retList = new List<PropertyField> { _iDemodProperty };

            return retList;
        }

        /// <summary>
        /// Indicates whether the specified coupler is suitable for the current command
        /// </summary>
        /// <param name="coupler">Coupler to evaluate</param>
        /// <returns>True if coupler is suitable; otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var test = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
            return test != null;
        }

        /// <summary>
        ///     Gets the tooltip text
        /// </summary>
        public override string ToolTipText
        {
            get { return "Current Demodulator type"; }
        }

        /// <summary>
        ///     Gets the description of this script command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Select current demodulator type on I-Demod output.\nThis command should be called before starting the charging loop";
            }
        }

        /// <summary>
        ///     Gets the arborescence
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion


        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the CRQiIDemodType class
        /// </summary>
        public CRQiIDemodType()
        {
        }


        #endregion

        /// <summary>
        ///     Update the possible demodulator types
        /// </summary>
        private void InitializeRange()
        {
            if (_iDemodProperty == null) return;
            var possibleValues = new Dictionary<string, object>();
            // With no global coupler, or one lacking the RQi interface, the choices are set to an
            // empty dictionary, so the combo box offers nothing.
            if (CScriptPlugin.Coupler != null)
            {
                var rqiIfc = CScriptPlugin.Coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
                if (rqiIfc != null)
                {
                    foreach (EQiIdemodulatorType value in Enum.GetValues(typeof (EQiIdemodulatorType)))
                    {
                        var textValue = _enumTypeConverter.ConvertToString(value);
                        // Enum values with empty display text are left out. Two values sharing the
                        // same text would make Add throw an ArgumentException.
                        if (!string.IsNullOrEmpty(textValue))
                            possibleValues.Add(textValue, value);
                    }
                }
            }
            _iDemodProperty.PossibleValues = possibleValues;
        }

        /// <summary>
        ///     deferred cloning
        /// </summary>
        /// <returns>Command Clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // IDemod is set through the property, so the clone raises its own change event only
            // when the type differs from Default.
            var retCmd = new CRQiIDemodType
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = this.Name,
                IDemod = this._iDemod
            };
            return retCmd;
        }

        /// <summary>
        ///     Implements the command processing
        /// </summary>
        /// <param name="coupler">Coupler that will be used for the command processing</param>
        /// <param name="args">Argument(s) that will be used for the command processing</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // This assumes the coupler passed Exists, otherwise ifc is null.
            var ifc = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
            // The type is written to the device as soon as the command runs; nothing is kept for
            // later.
            ifc.IdemodulatorType = _iDemod;
        }
    }
}
