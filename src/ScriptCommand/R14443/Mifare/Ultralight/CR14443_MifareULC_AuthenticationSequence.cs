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
    /// Execute MIFARE UltraLight C authentication.
    /// </summary>
    public class CR14443_MifareULC_AuthenticationSequence : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Hex text of the first key exactly as typed; it reaches the reader unchanged in
        /// ExecuteNative.
        /// </summary>
        private string _key1;

        /// <summary>
        /// Hex text of the second key, handled the same way as the first.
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
            // Groups this command with the contactless Type A commands.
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
                // String comparison here is by value, so setting an equal key does not raise a
                // user interface refresh.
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
                // Trim leaves this literal unchanged, so the name is "Ultralight
                // C:Authentication".
                return ("Ultralight C".Trim() + ":Authentication");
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
                // A null key concatenates as an empty string, so an unset command shows "Key1:  -
                // Key2: ".
                inPara += "Key1: "+_key1+" - Key2: "+_key2;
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
            get { return string.Empty;}
        }

        /// <summary>
        /// Gets the tooltip text.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get
            {
                return ("MIFARE Ultralight C Authentication");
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
                return ("Authentication must be performed before any read/write operation with the card. This function starts the authentication sequence. If the selected key and the key of the card match, the authentication is effected and the data will be encrypted in the future exchanges.");
            }
        }

        /// <summary>
        /// Path of this command in the command tree, from the top level down to the leaf.
        /// </summary>
        private readonly string[] _arborescence = { "MIFARE", "Ultralight C", "Authentication" };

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
            // Each key box accepts hex text of at most 16 characters, which is 8 bytes per key.
            return new List<PropertyField>
                       {
                           // Key 1
                           new StringTextBoxPropertyField("Key 1 Value",
                                                          "Key 1",
                                                          PropertyHelper<CR14443_MifareULC_AuthenticationSequence>.
                                                              GetProperty
                                                              (
                                                               t =>
                                                               t.Key1),
                                                          FieldType.
                                                              HexaStringTextBox,
                                                          16, 0, this),
                           // Key 2
                           new StringTextBoxPropertyField("Key 2 Value",
                                                          "Key 2",
                                                          PropertyHelper<CR14443_MifareULC_AuthenticationSequence>.
                                                              GetProperty
                                                              (
                                                               t =>
                                                               t.Key2),
                                                          FieldType.
                                                              HexaStringTextBox,
                                                          16, 0, this)
                       };
        }


        /// <summary>
        /// Clone script with same attributes.
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The initializer runs the property setters, so a non-null key also raises a
            // description change on the new instance.
            CR14443_MifareULC_AuthenticationSequence clone = new CR14443_MifareULC_AuthenticationSequence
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
            // A missing coupler means the command is unavailable, rather than an exception.
            if (coupler == null) return false;
            // The "as" cast gives null when the coupler lacks a MIFARE Type A interface, so Exists
            // then returns false.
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
            // The base class runs its part before any card exchange.
            base.ExecuteNative(coupler, args, parent);
            // A direct cast throws if the interface has another type, and a null interface fails
            // on the next call; Exists is the check that avoids both.
            IRMifare rMifare = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.RTypeAMifare);
            // Both keys go out as stored, with no length check here beyond the 16-character limit
            // of the input boxes.
            rMifare.MifareULAuthenticationSequence(_key1,_key2);
        }
    }
}
