using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443
{
    /// <summary>
    /// Class for Protocol Stop Timeout.
    /// </summary>
    public class CR14443_ProtocolStopTimeout : CAbstractCommand, IScriptCommand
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
            // Listed under the general contactless commands, not the Type A ones, although
            // execution uses the Type A interface.
            get { return EScriptCommandType.ScriptContactLessCommand; }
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
                // Gives "Contactless Common:Protocol Stop Timeout".
                return ("Contactless Common".Trim() + ":Protocol Stop Timeout");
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
                // The assignment replaces the empty start value; the value is shown in
                // milliseconds.
                inPara = "Timeout : " + ProtocolTimeout + " ms";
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
                return ("Protocol Stop Timeout");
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
                return ("Select a timeout for S(WTX) exchanges."+
                        "In the protocol ISO/IEC 14443-4, a card may send S(WTX) blocks without any limit,"+ 
                        " then can hang the PCD as it will always answer by a S(WTX) response. ");
            }
        }

        private readonly string[] _arborescence = { "Contactless Common", "Protocol Stop Timeout" };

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
        /// The time out in ms behind Timeout.
        /// </summary>
        private int cy;

        /// <summary>
        /// Gets or sets the time out in ms. It is kept above the protocol timeout.
        /// </summary>
        public override int Timeout
        {
            // Command timeout in ms, kept at or above ProtocolTimeout so the command does not
            // expire before the protocol stop does.
            get{
                return cy;
            }
            set
            {
                cy = value;
                // A value below ProtocolTimeout is raised to ProtocolTimeout plus 1000; for
                // example, 3000 with the default of 4000 becomes 5000.
                if (cy < ProtocolTimeout)
                {
                    cy = ProtocolTimeout + 1000;
                    // The timeout change event fires only when the value was adjusted, but the
                    // description refresh below always fires.
                    OnTimeoutChanged(new EventArgs());
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Default protocol stop timeout of 4000 ms.
        /// </summary>
        private int _protocoltimeout = 4000;

        /// <summary>
        /// Gets or sets the protocol timeout
        /// </summary>
        [XmlElement]
        public int ProtocolTimeout
        {
            get
            {
                return _protocoltimeout;
            }
            set
            {
                if (_protocoltimeout != value)
                {
                    _protocoltimeout = value;
                    // Raising ProtocolTimeout above the current Timeout pushes Timeout to
                    // ProtocolTimeout plus 1000, for example 6000 becomes 7000.
                    if (Timeout < _protocoltimeout)
                    {
                        cy = ProtocolTimeout + 1000;
                        OnTimeoutChanged(new EventArgs());
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Keeps the field that was built last; each call to GetProperties replaces it.
        /// </summary>
        private NumericUpDownField _numericUpDownFieldStopTimeout;

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // stop timeout
            _numericUpDownFieldStopTimeout = new NumericUpDownField(COMMAND_TIMEOUT,
                                                                 "Protocol Stop Timeout",
                                                                 PropertyHelper<CR14443_ProtocolStopTimeout>.GetProperty
                                                                     (t => t.ProtocolTimeout),
                                                                 FieldType.
                                                                     NumericUpDown,
                                                                 0, int.MaxValue, this)
                                         {Step = 1, Unit = "ms"};
            return new List<PropertyField> { _numericUpDownFieldStopTimeout };
        }
       
        /// <summary>
        /// Clone script with same attributes.
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The copy constructor copies only ProtocolTimeout.
            CR14443_ProtocolStopTimeout clone = new CR14443_ProtocolStopTimeout(this);
            return clone;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CR14443_ProtocolStopTimeout()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="toClone">The corresponding RF command.</param>
        public CR14443_ProtocolStopTimeout(CR14443_ProtocolStopTimeout toClone)
        {
            if (toClone == null) return;
            // This goes through the setter, so the clone also applies the rule that Timeout stays
            // above ProtocolTimeout.
            ProtocolTimeout = toClone.ProtocolTimeout;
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
            // The Type A interface is cast to IR14443 to set the stop timeout, so it must
            // implement both.
            var interface_14443 = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.RTypeA);
            ((IR14443)interface_14443).ProtocolStopTimeout = ProtocolTimeout;
        }
    }
}
