/*
 * Sets the FeliCa frame format on the coupler: whether the preamble, the SYNC bytes and the data
 * field are sent, and how long the preamble is in bits. The four values are edited in the property
 * grid, XML-serialized as public properties and summed up in InParameter. ExecuteNative converts
 * the three flags to 1 or 0 and writes them, together with the duration, as one int array to the
 * FeliCa interface's FrameFelicaOption. GetProperties keeps the duration field it creates, so that
 * the PreamblePresence setter can enable or disable that field when the checkbox changes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.RFeliCa;

namespace LanraRa.ScriptCommand.R14443.FeliCa.Configure
{
    public class CR_F_FrameFelicaOption : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Set by GetProperties and null before its first call. PreamblePresence uses it to grey
        /// out the duration field when no preamble is sent.
        /// </summary>
        private NumericUpDownField _numericUpDownFieldPreambleDurationt;

        private readonly string[] _arborescence = new[]
        {
            "FeliCa",
            "Configure",
            "Frame FeliCa option"
        };

        /// <summary>
        /// Defaults: all three parts are sent and the preamble is 48 bits. These defaults also
        /// remain when the copy constructor gets null.
        /// </summary>
        private bool _preamblepresence = true;
        private bool _syncbytes = true;
        private bool _datafield = true;
        private int _preambleduration = 48;

        public CR_F_FrameFelicaOption()
        {
        }

        /// <summary>
        /// Copies the four frame settings through their setters, so each one that differs from its
        /// default also raises a UI change event. A null source leaves the defaults in place.
        /// </summary>
        public CR_F_FrameFelicaOption(CR_F_FrameFelicaOption toClone)
        {
            if (toClone == null)
            {
                return;
            }

            PreamblePresence = toClone.PreamblePresence;
            Sync = toClone.Sync;
            Datafield = toClone.Datafield;
            PreambleDuration = toClone.PreambleDuration;
        }


        [XmlIgnore]
        public override string DefaultName => "FeliCa".Trim() + ":Frame FeliCa option";

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Builds a one-line summary from the four settings. With the defaults it reads
                // "Preamble present - SYNC bytes present - Data field present -  Preamble duration
                // :48", with a double space because both the last flag text and the duration text
                // add one.
                string inpara = string.Empty;

                if (PreamblePresence)
                {
                    inpara += "Preamble present - ";
                }
                else
                {
                    inpara += "Preamble no present - ";
                }

                if (Sync)
                {
                    inpara += "SYNC bytes present - ";
                }
                else
                {
                    inpara += "SYNC bytes no present -";
                }

                if (Datafield)
                {
                    inpara += "Data field present - ";
                }
                else
                {
                    inpara += "Data field no present - ";
                }
                // The duration is listed even when the preamble is off.
                inpara += " Preamble duration :" + PreambleDuration;

                return inpara;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string outpara = string.Empty;

                return outpara;
            }
        }

        public override string ToolTipText
        {
            get { return "Frame FeliCa option"; }
        }

        public override string DescriptionText
        {
            get { return "Changes the FeliCa frame format."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public bool PreamblePresence
        {
            get
            {
                return _preamblepresence;

            }
            set
            {
                if (_preamblepresence != value)
                {
                    _preamblepresence = value;
                    // The field exists only after GetProperties has run. The null check lets this
                    // property be set by the copy constructor or by XML deserialization before any
                    // UI is built.
                    if (_numericUpDownFieldPreambleDurationt != null)
                    {
                        _numericUpDownFieldPreambleDurationt.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                }
            }
        }
        public bool Sync
        {
            get
            {
                return _syncbytes;

            }
            set
            {
                if (_syncbytes != value)
                {
                    _syncbytes = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                }
            }
        }
        public bool Datafield
        {
            get
            {
                return _datafield;

            }
            set
            {
                if (_datafield != value)
                {
                    _datafield = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                }
            }
        }

        public int PreambleDuration
        {
            get
            {
                return _preambleduration;

            }
            set
            {
                // There is no range check here. The 0 to 255 limit comes only from the
                // NumericUpDown field, so a value set in code or XML reaches ExecuteNative
                // unchanged.
                if (_preambleduration != value)
                {
                    _preambleduration = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                }
            }
        }




        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessTypeFelicaCommand;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each call creates new fields and replaces the stored duration field, so only the
            // most recently built field follows PreamblePresence.
            var syncPropertyField = new CheckBoxPropertyField("Preamble presence ",
                                                              "If checked, the FeliCa preamble will be sent.",
                                                              PropertyHelper<CR_F_FrameFelicaOption>.GetProperty(t => t.PreamblePresence), this, this);

            var syncbytesvalue = new CheckBoxPropertyField("SYNC bytes presence ",
                                                              "If checked, the FeliCa SYNC bytes (0xB24D) will be sent.",
                                                              PropertyHelper<CR_F_FrameFelicaOption>.GetProperty(t => t.Sync), this, this);
            var datafieldvalue = new CheckBoxPropertyField("Data field presence ",
                                                              "If checked, the data field will be sent.",
                                                              PropertyHelper<CR_F_FrameFelicaOption>.GetProperty(t => t.Datafield), this, this);
            // Allowed range is 0 to 255 in steps of 1 bit. The field starts disabled when the
            // preamble is off, matching what the setter does on later changes.
            _numericUpDownFieldPreambleDurationt = new NumericUpDownField("Preamble duration",
                                                              "Defines the FeliCa preamble duration from 0 to 255 in bit.",
                                                              PropertyHelper<CR_F_FrameFelicaOption>.GetProperty(t => t.PreambleDuration), FieldType.NumericUpDown, 0, 255, this);

            _numericUpDownFieldPreambleDurationt.Step = 1;
            _numericUpDownFieldPreambleDurationt.Unit = "bits";

            if (!PreamblePresence)
            {
                _numericUpDownFieldPreambleDurationt.Enable = false;
            }

            // The duration field is listed directly after the preamble checkbox it depends on,
            // before the SYNC and data field checkboxes.
            return new List<PropertyField> { syncPropertyField, _numericUpDownFieldPreambleDurationt,
                                     syncbytesvalue,datafieldvalue,};


        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // Offered when the coupler's RF_FELICA interface implements IRFeliCa, the same type
            // ExecuteNative casts to.
            var iintf = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RF_FELICA) as IRFeliCa;


            return iintf != null;
        }
        public override IScriptCommand CloneWithSameArgs()
        {
            var newSend = new CR_F_FrameFelicaOption(this);
            return newSend;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {

            base.ExecuteNative(coupler, args, parent);

            // Each flag maps to 1 when the part is sent and 0 when it is not; the branches below
            // always overwrite these initial 1 values.
            int preamblepresencevalue = 1;
            int syncpresencevalue = 1;
            int datafieldpresencevalue = 1;
            if (PreamblePresence)
            {
                preamblepresencevalue = 1;
            }
            else
            {
                preamblepresencevalue = 0;
            }
            if (Sync)
            {
                syncpresencevalue = 1;
            }
            else
            {
                syncpresencevalue = 0;
            }
            if (Datafield)
            {
                datafieldpresencevalue = 1;
            }
            else
            {
                datafieldpresencevalue = 0;
            }
            var iintf = (IRFeliCa)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RF_FELICA);

            // The array order is preamble, SYNC, data field, duration. For example, preamble off
            // with the rest at defaults writes { 0, 1, 1, 48 }. The duration is written even when
            // the preamble flag is 0.
            iintf.FrameFelicaOption = new[] { preamblepresencevalue, syncpresencevalue, datafieldpresencevalue, PreambleDuration };

            return;
        }

    }
}
