/*
 * Models a script command that sets the fields of a Qi Tx capability packet: guaranteed and
 * potential power, each with a 2-bit class, plus a 0/1 flag. The properties hold the values,
 * notify the user interface when a value changes, and are exposed as editable numeric fields.
 * InParameter shows the values as a hex packet string. ExecuteNative writes them to the coupler's
 * base-station protocol interface, packing each class and power pair differently from InParameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    /// <summary>
    /// QI Config Packet Command
    /// </summary>
    public class QiConfigPacket : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Four-level category path returned by Arborescence; the last level matches the suffix of
        /// DefaultName.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Qi", "Power Transmitter Emulation", "Initial Configuration", "Tx Capability Packet" };

        /// <summary>
        /// Both power values start at 30 and both class values start at 0, so a fresh command packs
        /// to 0x1E in InParameter and 0x001E in ExecuteNative.
        /// </summary>
        private byte _guaranteedPower = 30;
        private byte _potentialPower = 30;

        #region Output parameters
        /// <summary>
        /// The user-interface field limits this to 0 or 1. ExecuteNative passes it on as
        /// ConstantFrequency, while InParameter does not use it.
        /// </summary>
        private byte _notResSens;
        [XmlElement]
        public byte NotResSens
        {
            get { return _notResSens; }
            // The change event fires only when the value actually differs, so assigning the same
            // value, as in CloneWithSameArgs, raises no notification.
            set { if (_notResSens != value) { _notResSens = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }

        private byte _guaranteedPowerClass;
        [XmlElement]
        public byte GuaranteedPowerClass
        {
            get { return _guaranteedPowerClass; }
            set { if (_guaranteedPowerClass != value) { _guaranteedPowerClass = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }
        [XmlElement]
        public byte GuaranteedPower
        {
            get { return _guaranteedPower; }
            set { if (_guaranteedPower != value) { _guaranteedPower = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }

        private byte _potentialPowerClass;
        [XmlElement]
        public byte PotentialPowerClass
        {
            get { return _potentialPowerClass; }
            set { if (_potentialPowerClass != value) { _potentialPowerClass = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }
        [XmlElement]
        public byte PotentialPower
        {
            get { return _potentialPower; }
            set { if (_potentialPower != value) { _potentialPower = value; OnUserInterfaceDescriptionChanged(EventArgs.Empty); } }
        }

        #endregion

        #region Base Overrides

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Qi Power Transmitter Emulation:Tx Capability Packet";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // The class goes into bits 7–6 and the power into bits 5–0. For example, class 1
                // and power 30 give 64 + 30 = 94, which is 0x5E.
                var gpClass = (byte)((_guaranteedPowerClass << 6) + _guaranteedPower);
                var pClass = (byte)((_potentialPowerClass << 6) + _potentialPower);
                // Produces four space-separated hex bytes: a leading 31, the two packed bytes, and
                // a trailing 00. With the defaults this gives "31 1E 1E 00".
                return "31 " + gpClass.ToString("X2", CultureInfo.InvariantCulture) + " " + pClass.ToString("X2", CultureInfo.InvariantCulture) + " 00";
            }
        }

        /// <summary>
        /// Command Out parameters
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Description Field Get/Set
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field limits 0–3 and 0–0x3F match the 2-bit class and 6-bit power widths used by
            // InParameter, so in-range values do not spill into each other's bits.
            var gpClassField = new ByteNumericUpDownField("Guaranteed Power Class", "Set the Guaranteed Power Class to be sent", PropertyHelper<QiConfigPacket>.GetProperty(t => t.GuaranteedPowerClass), FieldType.ByteNumericUpDown, 0, 3, this);
            var gpField = new ByteNumericUpDownField("Guaranteed Power", "Set the Guaranteed Power to be sent", PropertyHelper<QiConfigPacket>.GetProperty(t => t.GuaranteedPower), FieldType.ByteNumericUpDown, 0, 0x3F, this);
            var pClassField = new ByteNumericUpDownField("Potential Power Class", "Set the Potential Power Class to be sent", PropertyHelper<QiConfigPacket>.GetProperty(t => t.PotentialPowerClass), FieldType.ByteNumericUpDown, 0, 3, this);
            var pField = new ByteNumericUpDownField("Potential Power", "Set the Potential Power to be sent", PropertyHelper<QiConfigPacket>.GetProperty(t => t.PotentialPower), FieldType.ByteNumericUpDown, 0, 0x3F, this);
            var notResSensField = new ByteNumericUpDownField("Not Res Sens", "Not Res Sens", PropertyHelper<QiConfigPacket>.GetProperty(t => t.NotResSens), FieldType.ByteNumericUpDown, 0, 1, this);

            // New field objects are built on each call, listed in this display order.
            return new List<PropertyField> { gpClassField, gpField, pClassField, pField, notResSensField };
        }

        public override bool Exists(ICoupler coupler)
        {
            // A null coupler counts as unavailable.
            if (coupler == null) return false;

            var qiRProtocolInterface = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
            return qiRProtocolInterface != null;
        }

        public override string ToolTipText
        {
            get { return "Set the Capability packet fields"; }
        }

        public override string DescriptionText
        {
            get { return "Set the Capability packet fields.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone is built through the public setters, so the values pass the same change
            // check as user edits.
            var clone = new QiConfigPacket {ExpectedReturnCode = ExpectedReturnCode, Name = Name, GuaranteedPowerClass = _guaranteedPowerClass, GuaranteedPower = _guaranteedPower, PotentialPowerClass = _potentialPowerClass, PotentialPower = _potentialPower, NotResSens = _notResSens};
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Here the class goes into the high byte and the power into the low byte of a 16-bit
            // value. For example, class 1 and power 30 give 256 + 30 = 286, which is 0x011E.
            int fpp = (_guaranteedPowerClass << 8) + _guaranteedPower;
            int fppMax = (_potentialPowerClass << 8) + _potentialPower;
            // The direct cast assumes the interface is present, as Exists tests. Without it, the
            // cast yields null and the property writes below throw.
            var qiBsProtocol = (IRQiBaseStation)(coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation));
            qiBsProtocol.GuaranteedPower = (ushort)fpp;
            qiBsProtocol.PotentialPower = (ushort)fppMax;
            qiBsProtocol.ConstantFrequency = _notResSens;
        }
        #endregion

    }
}
