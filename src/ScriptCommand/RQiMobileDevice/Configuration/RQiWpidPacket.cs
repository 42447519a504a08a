/*
 * Builds a script step that sets the Wireless Power ID of the emulated Qi power receiver, either
 * to a fixed value or to a fresh random one at each run. The fixed value is held as a number but
 * exchanged with the editor and XML as a twelve-digit hex string. While the random flag is set,
 * the hex text box is disabled. ExecuteNative picks between the two modes after the base class has
 * run and writes the result to the coupler's mobile device interface.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    /// <summary>
    /// This classe wrap CRQiWpidPacket command.
    /// </summary>
    public class RQiWpidPacket : CAbstractCommand
    {
        #region Fields

        /// <summary>
        /// InParameter shows only the low 48 bits of this value, and the random path produces only
        /// 48 bits; the Wpid setter parses any hex text into it.
        /// </summary>
        private UInt64 _wpid;

        private Boolean _randomWpid;
 
        /// <summary>
        /// Created in GetProperties; RandomWpid uses it, when present, to grey out manual entry.
        /// </summary>
        private StringTextBoxPropertyField _wpidField;

        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Configuration", "Wireless Power ID Packet" };

        #endregion

        #region Properties

        [XmlElement]
        public Boolean RandomWpid
        {
            get { return _randomWpid; }
            set
            {
                if (_randomWpid == value) return;

                _randomWpid = value;

                // field activation
                if (_wpidField != null)
                {
                    // Manual WPID entry is possible only while the random option is off.
                    _wpidField.Enable = !value;
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public String Wpid
        {
            // X12 pads to at least twelve upper-case hex digits; for example, 0xABC gives
            // "000000000ABC".
            get { return _wpid.ToString("X12", CultureInfo.InvariantCulture); }
            set
            {
                // Comparing against the formatted text skips re-parsing and the change event when
                // the same twelve-digit string is assigned again.
                if (_wpid.ToString("X12", CultureInfo.InvariantCulture).Equals(value)) return;

                // When the text is not valid hex, TryParse leaves _wpid at 0, and the change event
                // is still raised.
                UInt64.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _wpid);
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Receiver Emulation:Wireless Power ID Packet"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                if (!_randomWpid)
                {
                    // Splits the 48-bit value into six bytes, most significant first; for example,
                    // 0x0102030405AB shows as "01 02 03 04 05 AB".
                    return (((_wpid >> 40) & 0xFF)).ToString("X2", CultureInfo.InvariantCulture) + " "
                    + (((_wpid >> 32) & 0xFF)).ToString("X2", CultureInfo.InvariantCulture) + " "
                    + (((_wpid >> 24) & 0xFF)).ToString("X2", CultureInfo.InvariantCulture) + " "
                    + (((_wpid >> 16) & 0xFF)).ToString("X2", CultureInfo.InvariantCulture) + " "
                    + (((_wpid >> 8) & 0xFF)).ToString("X2", CultureInfo.InvariantCulture) + " "
                    + ((_wpid & 0xFF)).ToString("X2", CultureInfo.InvariantCulture);
                }
                else
                {
                    return "Random";
                }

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
            var randomWpidField = new CheckBoxPropertyField("Random WPID", "Generate a random WPID",
                                                PropertyHelper<RQiWpidPacket>.GetProperty(t => t.RandomWpid), this, this);

            
            // Enable is set from the current flag, so a loaded command with random WPID opens with
            // the text box already disabled.
            _wpidField = new StringTextBoxPropertyField("WPID", "Wireless Power ID Packet\nWPID transmission should be activated in Negotiation Scenario command.",
                                                        PropertyHelper<RQiWpidPacket>.GetProperty(t => t.Wpid),
                                                        FieldType.HexaStringTextBoxNoEye,
                                                        12,
                                                        0, 
                                                        this)
                                                        {Enable = !_randomWpid };


            var properties = new List<PropertyField> { randomWpidField, _wpidField };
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
            return (coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice != null);
        }

        /// <summary>
        /// Gets the tooltip text. This information is display on step block.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText { get { return "Set the Wireless Power ID packet"; } }

        /// <summary>
        /// Gets the description text. This information is display on a tooltip in the toolbar.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get { return "Set the Wireless Power ID packet.\nThis command should be called before starting the charging loop"; }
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
            var command = new RQiWpidPacket();
            command.ExpectedReturnCode = ExpectedReturnCode;
            command.Name = Name;

            // The WPID is copied through its hex string form, which parses back into the same
            // number.
            command.Wpid = _wpid.ToString("X12", CultureInfo.InvariantCulture);
            command.RandomWpid = _randomWpid;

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

            var mobileDevice = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            // A random WPID is drawn anew on every execution, so repeated runs of the same step
            // can send different values.
            if(_randomWpid)
            { 
                var rnd = new Random();
                // Two non-negative Random.Next draws are combined: the first is shifted into the
                // upper 32 bits and the second is added below it. The mask then keeps bits 0 to
                // 47, so the first draw contributes only its low 16 bits.
                mobileDevice.Wpid = (((UInt64)rnd.Next() << 32) + (uint)rnd.Next()) & 0xFFFFFFFFFFFF;
            }
            else
            {
                // The fixed WPID is sent exactly as parsed from the hex text.
                mobileDevice.Wpid = _wpid;
            }

        }
    }
}
