using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
    
namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// This classe wrap CRQiTPT command.
    /// </summary>
    public class CRQiTPT : CAbstractCommand
    {
        #region Fields

        /// <summary>
        /// Created by GetProperties and stays null until the property grid is built.
        /// </summary>
        private ComboBoxPropertyField _tprProperty;

        /// <summary>
        /// Default antenna type when a step is new or its XML has no TPT element.
        /// </summary>
        private EQiTPT _tpt = EQiTPT.A1;

        private readonly EnumTypeConverter _enumTypeConverter =
            new EnumTypeConverter(typeof(EQiTPT));

        private readonly string[] _arborescence = { "Qi", "Power Transmitter Emulation", "Initial Parameters", "TPT" };
     
        #endregion

        #region Properties
    
        [XmlElement]
        public EQiTPT TPT
        {
            get { return _tpt; }
            set
            {
                // An unchanged value does not raise a UI refresh.
                if (_tpt == value) return;

                _tpt = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
                      
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:TPT"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return _enumTypeConverter.ConvertToString(_tpt);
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

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The hint text tells the user that the device resets several other parameters when
            // the TPT is selected. Steps that set those parameters therefore have to come after
            // this one.
            _tprProperty = new ComboBoxPropertyField("TPT", "Select the TPT antenna.\nResets input voltage, duty cycle, frequency, transmitted power offset, major and minor versions, medium power mode.",
                                        PropertyHelper<CRQiTPT>.GetProperty(t => t.TPT), this);

            InitializeRange();

            var properties = new List<PropertyField> { _tprProperty };
            return properties;
        }

        #region Actions
        /// <summary>
        /// Test if command match with the ConnectionString.
        /// Overiden from <see cref="IScriptCommand"/>.
        /// </summary>
        /// <param name="coupler">The tester's coupler</param>
        /// <returns>Returns true if command match with the connectionString given in parameter.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            // The step is offered only when the coupler exposes a base-station interface of the
            // expected type.
            return (coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation != null);
        }

        /// <summary>
        /// Gets the tooltip text. This information is display on step block.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText { get { return "Select the TPT"; } }

        /// <summary>
        /// Gets the description text. This information is display on a tooltip in the toolbar.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get { return "Select the TPT antenna.\nResets input voltage, duty cycle, frequency, transmitted power offset, major and minor versions, medium power mode..\nThis command should be called before starting the charging loop"; }
        }

        /// <summary>
        /// Gets the arborescence of the command in the tree view.
        /// </summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence { get { return _arborescence; } }

        #endregion

        /// <summary>
        /// Initialize ranges of properties
        /// </summary>
        private void InitializeRange()
        {
            // Guards a call made before GetProperties has created the combo box.
            if (_tprProperty == null)
            {
                return;
            }
            var item = new Dictionary<string, object>();
            if (CScriptPlugin.Coupler != null)
            {
                var baseStation = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
                if (baseStation != null)
                {
                    foreach(EQiTPT tpt in Enum.GetValues(typeof(EQiTPT)))
                    {
                        // NoTpt is never offered in the list, but a step loaded from XML can still
                        // hold it and will send it to the device.
                        if(tpt != EQiTPT.NoTpt)
                        {
                            String value = _enumTypeConverter.ConvertToString(tpt);
                            // Values with empty display text are skipped. Duplicate display texts
                            // would make Add throw.
                            if (!String.IsNullOrEmpty(value))
                            {
                                item.Add(value, tpt);
                            }
                        }
                    }
                }
            }

            // An empty dictionary is assigned when no base station is present, which clears any
            // stale choices.
            _tprProperty.PossibleValues = item;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CRQiTPT();
            command.ExpectedReturnCode = ExpectedReturnCode;
            command.Name = Name;

            command.TPT = _tpt;

            return command;

        }

        /// <summary>
        /// Executes the native.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent">The parent.</param>
        public override void ExecuteNative(ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);


            // Direct cast. This assumes Exists accepted this coupler, and it throws otherwise.
            var baseStation = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation);
            // Setting this on the device resets the dependent parameters, so it has to run before
            // the steps that set them.
            baseStation.TPT = _tpt;
        }

    }


}
