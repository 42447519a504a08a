using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443.TypeA.Configure
{
    /// <summary>
    /// Provides way to enable/disable the parity bit when using type A 106 kbits/s.
    /// </summary>
    public class CR14443_A_TxParity : CAbstractCommand
    {
        #region Fields

        /// <summary>
        /// The first node keeps its trailing spaces here. The names built from the same text trim
        /// them away.
        /// </summary>
        private readonly string[] _arborescence = { "ISO14443    ", "Type A", "Configure", "Tx Parity" };

        /// <summary>
        /// Enabled by default, which matches the description shown to the user.
        /// </summary>
        private bool _txparity = true;
        #endregion

        #region Constructors

        /// <summary>
        /// Prepare a new instance from <see cref="CR14443_A_TxParity" />
        /// </summary>
        public CR14443_A_TxParity()
        {
        }

        /// <summary>
        /// Prepare a new instance from <see cref="CR14443_A_TxParity" /> by copying the parity setting from an existing command
        /// </summary>
        /// <param name="toCLone"></param>
        public CR14443_A_TxParity(CR14443_A_TxParity toCLone)
        {
            // A null source leaves the default, which is parity enabled.
            if (toCLone == null)
            {
                return;
            }

            // Only the parity flag is copied. Name and other base state keep their defaults.
            TxParity = toCLone.TxParity;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the kind of command associate to this script
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessTypeACommand;
            }
        }

        /// <summary>
        /// Gets the default name that must be given to the instance of the command class
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // The trimmed result is "ISO14443 Type A:Tx Parity".
                return ("ISO14443    ").Trim() + " Type A:Tx Parity";
            }
        }

        /// <summary>
        /// Gets the list of input parameters description, if any
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                String toReturn = string.Empty;
                // The text reads "Tx parity : enable" or "Tx parity : disable".
                toReturn = "Tx parity : ";
                if (_txparity)
                {
                    toReturn += "enable";
                }
                else
                {
                    toReturn += "disable";
                }
                return toReturn;
            }
        }

        /// <summary>
        /// Gets the list of output parameters description, if any
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the tooltip that must be associated with the button on the toolbar to execute this command
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Tx Parity";
            }
        }

        /// <summary>
        /// Gets the description of this command showed to the user
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Enable or disable the parity bit transmission when using the type A 106 kbits/s communication. By default the transmission of the parity bit is enabled. ";
            }
        }

        /// <summary>
        /// Gets the list of nodes that must be created in the user Interface tree view to classify this command.
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// Parity Bit value
        /// </summary>
        public bool TxParity
        {
            get { return _txparity; }
            set
            {
                // Setting the same value again returns early, so the description-changed event
                // fires only on a real change.
                if (_txparity == value)
                {
                    return;
                }

                _txparity = value;
                // InParameter depends on this flag, so the UI is told to refresh its description
                // text.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns the list of properties that can be modified by the user in the user Interface
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The single checkbox is bound to TxParity and edits this instance directly.
            CheckBoxPropertyField txParity = new CheckBoxPropertyField("enable/disable Tx parity", "Enable or disable the parity bit.", PropertyHelper<CR14443_A_TxParity>.GetProperty(t => t.TxParity), this, this);
            return new List<PropertyField> { txParity };
        }

        /// <summary>
        /// Returns a clone of this command
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_A_TxParity clone = new CR14443_A_TxParity(this);
            return clone;
        }

        /// <summary>
        /// Check if the command can be executed
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler, or one without a Type A interface, makes the command unavailable
            // rather than throwing.
            return coupler != null && coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA) is IR14443_TypeA;
        }

        /// <summary>
        /// Executes the command report using the specified coupler, argument and parent report
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"> </param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base call runs first, before the reader setting is changed.
            base.ExecuteNative(coupler, args, parent);

            // The reader receives the setting as an int: 1 means parity is enabled and 0 means it
            // is disabled.
            int txParityValue = TxParity ? 1 : 0;

            // Exists only accepts a coupler whose Type A interface is an IR14443_TypeA, so this
            // cast relies on that check having passed. The value is set through IR14443, where the
            // TxParity setter takes an int.
            IR14443_TypeA typea = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);
            ((IR14443)typea).TxParity = txParityValue;
        }
        #endregion
    }
}
