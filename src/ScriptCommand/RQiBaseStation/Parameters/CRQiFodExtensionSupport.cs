using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
    
namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// This classe wrap CRQiFodExtensionSupport command.
    /// </summary>
    public class CRQiFodExtensionSupport : CAbstractCommand
    {
        #region Fields

        /// <summary>
        /// The UI labels this flag "FOD Extension", and its value is sent to the device's
        /// MediumPower property.
        /// </summary>
        private bool _mediumPower;

        private readonly string[] _arborescence = { "Qi", "Power Transmitter Emulation", "Initial Parameters", "FOD Extension" };

        #endregion

        #region Properties
    
        [XmlElement]
        public bool MediumPower
        {
            get { return _mediumPower; }
            set
            {
                // An unchanged value does not raise a UI refresh.
                if (_mediumPower == value) return;

                _mediumPower = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Power Profile"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Shown on the step block instead of True or False.
                return _mediumPower ? "Activated" : "Not activated";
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
            // The flag is edited through a single check box labelled as FOD Extension support.
            return new List<PropertyField>
                {
                    new CheckBoxPropertyField("FOD Extension", "Support of FOD Extension",
                                              PropertyHelper<CRQiFodExtensionSupport>.GetProperty(t => t.MediumPower),
                                              this, this)
                };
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
        public override string ToolTipText { get { return "Power Profile"; } }

        /// <summary>
        /// Gets the description text. This information is display on a tooltip in the toolbar.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            // Changing the TPT resets this value on the device, so this step must come after any
            // TPT step.
            get { return "FOD Extension support.\nThis command should be called before starting the charging loop.\nChanging the TPT will reset this parameter"; }
        }

        /// <summary>
        /// Gets the arborescence of the command in the tree view.
        /// </summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence { get { return _arborescence; } }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CRQiFodExtensionSupport();
            command.ExpectedReturnCode = ExpectedReturnCode;
            command.Name = Name;

            command.MediumPower = _mediumPower;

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
            baseStation.MediumPower = _mediumPower;
        }

    }


}
