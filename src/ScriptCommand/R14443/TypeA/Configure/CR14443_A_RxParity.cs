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
    /// Class for the enable or disable the reception of the parity bits.
    /// </summary>
    public class CR14443_A_RxParity : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Gets the type of the script command.
        /// </summary>
        /// <value>
        /// The type of the script command.
        /// </value>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeACommand; }
        }

        /// <summary>
        /// Gets the default name.
        /// </summary>
        /// <value>The default name.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Trim removes the padding from the tree label, giving "ISO14443 Type A:Rx
                // Parity".
                return ("ISO14443    ".Trim() + " Type A:Rx Parity");
            }
        }

        /// <summary>
        /// Gets the command parameter(s).
        /// </summary>
        /// <value>In parameter(s).</value>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                String inPara = string.Empty;
                inPara = "Rx parity : ";
                // true shows "enable" and false shows "disable".
                if (_rxparity)
                    inPara += "enable";
                else
                    inPara += "disable";
                return (inPara);
            }
        }

        /// <summary>
        /// Gets the command return.
        /// </summary>
        /// <value>Out parameters.</value>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the tooltip text.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get
            {
                return ("Rx Parity");
            }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get
            {
                return ("Inform the reader that no parity bits will be sent by the PICC when using the type A at 106 kbits/s. By default the reception of the parity bits is enabled.");
            }
        }

        /// <summary>
        /// The first level keeps its trailing spaces, so it must match the other commands that use
        /// this tree label.
        /// </summary>
        private readonly string[] _arborescence = { "ISO14443    ", "Type A", "Configure", "Rx Parity" };

        /// <summary>
        /// Gets the arborescence.
        /// </summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence
        {
            get
            {
                return (_arborescence);
            }
        }
        
        /// <summary>
        /// Starts as true, matching the reader default where parity reception is on.
        /// </summary>
        private bool _rxparity = true;

        /// <summary>
        /// Gets or sets a value indicating whether [Rx Parity].
        /// </summary>
        /// <value><c>true</c> if [Rx parity]; otherwise, <c>false</c>.</value>
        public bool RxParity
        {
            get { return _rxparity; }
            set
            {
                // Only a real change refreshes the displayed description.
                if (_rxparity != value)
                {
                    _rxparity = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Rx parity
            CheckBoxPropertyField fieldRxParity =
                new CheckBoxPropertyField("enable/disable Rx parity",
                                          "Enable or disable the reception of the parity bits.",
                                          PropertyHelper<CR14443_A_RxParity>.GetProperty(t => t.RxParity),
                                          this,
                                          this);
            // return the list
            return new List<PropertyField> { fieldRxParity };
        }

        /// <summary>
        /// Clone script with same attributes.
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The copy constructor copies only RxParity.
            CR14443_A_RxParity clone = new CR14443_A_RxParity(this);
            return clone;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CR14443_A_RxParity()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="toCLone">The command to clone.</param>
        public CR14443_A_RxParity(CR14443_A_RxParity toCLone)
        {
            // A null source leaves the defaults in place.
            if (toCLone == null) return;
            // This goes through the setter, so a false value raises a description change on the
            // clone.
            RxParity = toCLone.RxParity;
        }

        /// <summary>
        /// Determines whether the specified coupler exists.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>
        /// 	<c>true</c> if the specified coupler exists; otherwise, <c>false</c>.
        /// </returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler gives false.
            if (coupler == null) return false;
            // Null when the coupler has no Type A interface.
            IR14443_TypeA protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.RTypeA) as IR14443_TypeA;
            return !(protocolInterface == null);
        }

        /// <summary>
        /// Executes the specified coupler.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base class runs its part first.
            base.ExecuteNative(coupler, args, parent);
            // The reader takes an integer flag, so true becomes 1 and false becomes 0.
            int atrrxparity = RxParity?1:0;
            // The Type A interface is cast to IR14443 to set RxParity, so it must implement both.
            IR14443_TypeA interface_14443 = ((IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.RTypeA));
            ((IR14443)interface_14443).RxParity = atrrxparity;
        }

    }
}
