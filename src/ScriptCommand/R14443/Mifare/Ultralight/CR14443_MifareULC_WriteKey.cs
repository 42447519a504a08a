using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;


namespace LanraRa.ScriptCommand.R14443.Mifare.Ultralight
{
    /// <summary>
    /// Execute UltraLight C write Key.
    /// </summary>
    public class CR14443_MifareULC_WriteKey : CAbstractCommand,
                                                  IScriptCommand
    {
        /// <summary>
        /// New first key, as hex text, that gets written to the card.
        /// </summary>
        private string _key1;

        /// <summary>
        /// New second key, as hex text, that gets written to the card.
        /// </summary>
        private string _key2;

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
        /// Gets or sets the key1 used to send the command.
        /// </summary>
        [XmlElement]
        public string Key1
        {
            get { return (_key1); }
            set
            {
                // Only a real change refreshes the displayed description.
                if (_key1 != value)
                {
                    _key1 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the key2 used to send the command.
        /// </summary>
        [XmlElement]
        public string Key2
        {
            get { return (_key2); }
            set
            {
                if (_key2 != value)
                {
                    _key2 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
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
                // Gives "Ultralight C:Write Keys".
                return ("Ultralight C".Trim() + ":Write Keys");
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
                // A null key shows as an empty string in the summary.
                inPara += "Key1: " + _key1 + " - Key2: " + _key2;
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
                return ("MIFARE Ultralight C Write Keys");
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
                return ("Write new keys into an authenticated MIFARE Ultralight C card.");
            }
        }

        private readonly string[] _arborescence = { "MIFARE", "Ultralight C", "Write Keys" };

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
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each new key is limited to 16 hex characters, which is 8 bytes as the field hints
            // state.
            return new List<PropertyField>
                       {
                           // Key 1 value
                           new StringTextBoxPropertyField("Key 1 Value",
                                                          "8 bytes long new key 1",
                                                          PropertyHelper<CR14443_MifareULC_WriteKey>.GetProperty
                                                              (
                                                               t =>
                                                               t.Key1),
                                                          FieldType.HexaStringTextBox,
                                                          16, 0, this),
                           // Key 2 value
                           new StringTextBoxPropertyField("Key 2 Value",
                                                          "8 bytes long new key 2",
                                                          PropertyHelper<CR14443_MifareULC_WriteKey>.GetProperty
                                                              (
                                                               t =>
                                                               t.Key2),
                                                          FieldType.HexaStringTextBox,
                                                          16, 0, this)
                       };
        }


        /// <summary>
        /// Clone script with same attributes.
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The initializer runs the setters, so non-null keys raise description changes on the
            // clone.
            CR14443_MifareULC_WriteKey clone = new CR14443_MifareULC_WriteKey
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Key1 = _key1,
                Key2 = _key2
            };
            return clone;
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
            // A null coupler gives false instead of an exception.
            if (coupler == null) return false;
            // Null when the MIFARE Type A interface is absent.
            IRMifare protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.RTypeAMifare) as IRMifare;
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
            // The base class runs its part before the write.
            base.ExecuteNative(coupler, args, parent);
            // The cast assumes Exists has already passed for this coupler.
            IRMifare rMifare = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.RTypeAMifare);
            // The keys are passed exactly as entered; this method does not check them.
            rMifare.MifareULWriteKey(_key1,_key2);
        }
    }
}
