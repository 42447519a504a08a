/*
 * Script command that holds the fourteen timing values of an ISO 14443 Type B frame, in clock
 * cycles, and writes them to a coupler's Type B protocol interface. SOF low, SOF high, EGT, EOF
 * and the stop bit each have a disable flag, and a disabled value is shown and sent as 0. The
 * start bit and the eight data bits are sent as stored. GetProperties builds the editor fields and
 * keeps references to the five numeric fields that can be disabled, so the disable setters can
 * grey them out later. InParameter and ExecuteNative apply the same zero-on-disable rule and list
 * the values in the same order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443.TypeB.Configure
{
    /// <summary>
    /// Derives from CAbstractCommand, which supplies OnUserInterfaceDescriptionChanged and the base
    /// ExecuteNative that runs before the timings are sent.
    /// </summary>
    public class CR14443_B_FrameTypeBTiming : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Disable flags for the five optional timing parts. Changing a flag never clears the
        /// stored value, so InParameter and ExecuteNative check the flags each time they run and
        /// substitute 0 then.
        /// </summary>
        private bool _soflowdisable;       
        private bool _sofhighdisable;
        private bool _egtdisable;
        private bool _eofdisable;
        private bool _stopbitdisable;
        /// <summary>
        /// Menu path of the command. The first entry keeps its trailing spaces, while DefaultName
        /// trims the same literal.
        /// </summary>
        readonly string[] _arborescence = { "ISO14443    ", "Type B", "Configure", "Frame Type B Timing" };

        /// <summary>
        /// Default durations in clock cycles are 1280 for SOF low and EOF, 256 for SOF high, and
        /// 128 for EGT and every bit, so a new command carries a full set of nonzero timings.
        /// </summary>
        private int _soflow = 1280;
        private int _sofhigh = 256;
        private int _egt = 128;
        private int _eof = 1280;
        private int _startbit = 128;
        private int _bit0 = 128;
        private int _bit1 = 128;
        private int _bit2 = 128;
        private int _bit3 = 128;
        private int _bit4 = 128;
        private int _bit5 = 128;
        private int _bit6 = 128;
        private int _bit7 = 128;
        private int _stopbit = 128;
        /// <summary>
        /// References to the editor fields built by the most recent GetProperties call, one for
        /// each part that has a disable checkbox. They are null until GetProperties runs, which is
        /// why the disable setters test them for null.
        /// </summary>
        private NumericUpDownField _numericUpDownFieldSOFLow;
        private NumericUpDownField _numericUpDownFieldSOFHigh;
        private NumericUpDownField _numericUpDownFieldEGT;
        private NumericUpDownField _numericUpDownFieldEOF;
        private NumericUpDownField _numericUpDownFieldStopbit;

        public CR14443_B_FrameTypeBTiming()
        {
        }

        /// <summary>
        /// Copies every timing before any disable flag. While the values are assigned, the new
        /// object's flags are still false, so the setters store the values unchanged. Copying the
        /// flags first would turn each disabled part's value into 0. Values equal to the defaults
        /// are skipped by the setters' change check but already match.
        /// </summary>
        public CR14443_B_FrameTypeBTiming(CR14443_B_FrameTypeBTiming ToClone)
        {
            SofHigh = ToClone.SofHigh;
            SofLow = ToClone.SofLow;
            Egt = ToClone.Egt;
            Eof = ToClone.Eof;
            StartBit = ToClone.StartBit;
            Bit0 = ToClone.Bit0;
            Bit1 = ToClone.Bit1;
            Bit2 = ToClone.Bit2;
            Bit3 = ToClone.Bit3;
            Bit4 = ToClone.Bit4;
            Bit5 = ToClone.Bit5;
            Bit6 = ToClone.Bit6;
            Bit7 = ToClone.Bit7;
            StopBit = ToClone.StopBit;
            SOFLowDisable = ToClone.SOFLowDisable;
            SOFHighDisable = ToClone.SOFHighDisable;
            EOFDisable =ToClone.EOFDisable;
            EGTDisable = ToClone.EGTDisable;
            StopBitDisable = ToClone.StopBitDisable;
        }

        /// <summary>
        /// Setter pattern shared by SofHigh, Egt, Eof and StopBit: only a different value is
        /// processed, and while the matching disable flag is set, 0 is stored instead of the given
        /// value. For example, with SOFLowDisable true, setting 2000 stores 0, and SofLow stays 0
        /// after re-enabling until it is set again. Each real change raises
        /// OnUserInterfaceDescriptionChanged.
        /// </summary>
        [XmlElement]
        public int SofLow
        {
            get { return _soflow; }
            set
            {
                if (_soflow != value)
                {
                    if (_soflowdisable)
                    {
                        _soflow = 0;
                    }
                    else
                    {
                        _soflow = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int SofHigh
        {
            get { return _sofhigh; }
            set
            {
                if (_sofhigh != value)
                {
                    if (_sofhighdisable)
                    {
                        _sofhigh = 0;
                    }
                    else
                    {
                        _sofhigh = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Egt
        {
            get { return _egt; }
            set
            {
                if (_egt != value)
                {
                    if (_egtdisable)
                    {
                        _egt = 0;
                    }
                    else
                    {
                        _egt = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Eof
        {
            get { return _eof; }
            set
            {
                if (_eof != value)
                {
                    if (_eofdisable)
                    {
                        _eof = 0;
                    }
                    else
                    {
                        _eof = value;
                    }
                        OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// StartBit and Bit0 to Bit7 have no disable flag, and their setters store any different
        /// value as given. The 2 and 256 limits are passed only to the editor fields built in
        /// GetProperties.
        /// </summary>
        public int StartBit
        {
            get { return _startbit; }
            set
            {
                if (_startbit != value)
                {
                    _startbit = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Bit0
        {
            get { return _bit0; }
            set
            {
                if (_bit0 != value)
                {
                    _bit0 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Bit1
        {
            get { return _bit1; }
            set
            {
                if (_bit1 != value)
                {
                    _bit1 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Bit2
        {
            get { return _bit2; }
            set
            {
                if (_bit2 != value)
                {
                    _bit2 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Bit3
        {
            get { return _bit3; }
            set
            {
                if (_bit3 != value)
                {
                    _bit3 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Bit4
        {
            get { return _bit4; }
            set
            {
                if (_bit4 != value)
                {
                    _bit4 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Bit5
        {
            get { return _bit5; }
            set
            {
                if (_bit5 != value)
                {
                    _bit5 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Bit6
        {
            get { return _bit6; }
            set
            {
                if (_bit6 != value)
                {
                    _bit6 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Bit7
        {
            get { return _bit7; }
            set
            {
                if (_bit7 != value)
                {
                    _bit7 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int StopBit
        {
            get { return _stopbit; }
            set 
            {
                if (_stopbit != value)
                {
                    // Reads the StopBitDisable property rather than the field; both return the
                    // same flag, so the rule matches the other disableable setters.
                    if (StopBitDisable)
                    {
                        _stopbit = 0;
                    }
                    else
                    {
                        _stopbit = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        // Handling disable status
        public bool SOFLowDisable
        {
            get
            {
                return _soflowdisable;
            }
            // Pattern shared by the five disable flags: on a change, the setter stores the flag,
            // enables or greys out the matching editor field if GetProperties has built one, and
            // raises the change notification. It leaves the stored timing untouched, so
            // re-enabling brings back the last value kept.
            set
            {
                if (_soflowdisable != value)
                {
                    _soflowdisable = value;
                    if (_numericUpDownFieldSOFLow != null)
                    {
                        _numericUpDownFieldSOFLow.Enable = !value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public bool SOFHighDisable
        {
            get
            {
                return _sofhighdisable;
            }
            set
            {
                if (_sofhighdisable != value)
                {
                    _sofhighdisable = value;
                    if (_numericUpDownFieldSOFHigh != null)
                    {
                        _numericUpDownFieldSOFHigh.Enable = !value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        public bool EGTDisable
        {
            get
            {
                return _egtdisable;
            }
            set
            {
                if (_egtdisable != value)
                {
                    _egtdisable = value;
                    if (_numericUpDownFieldEGT != null)
                    {
                        _numericUpDownFieldEGT.Enable = !value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public bool EOFDisable
        {
            get
            {
                return _eofdisable;
            }
            set
            {
                if (_eofdisable != value)
                {
                    _eofdisable = value;
                    if (_numericUpDownFieldEOF != null)
                    {
                        _numericUpDownFieldEOF.Enable = !value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public bool StopBitDisable
        {
            get
            {
                return _stopbitdisable;
            }
            set
            {
                if (_stopbitdisable != value)
                {
                    _stopbitdisable = value;
                    if (_numericUpDownFieldStopbit != null)
                    {
                        _numericUpDownFieldStopbit.Enable = !value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Trimming the padded literal gives "ISO14443 :Frame Type B Timing".
                return "ISO14443    ".Trim() + " :Frame Type B Timing";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Each disableable part is replaced by 0 when its flag is set. The flag is checked
                // here instead of relying on the stored value, because toggling a flag leaves that
                // value as it was. With the defaults and EGT disabled, the text reads "SOF low
                // 1280- SOF high 256- EGT 0- EOF 1280- Start bit 128- ... - Stop bit 128".
                var a = string.Empty;
                int soflowTemp;
                if (_soflowdisable)
                {
                    soflowTemp = 0;
                }
                else
                {
                    soflowTemp = SofLow;
                }

                int sofhighTemp;
                if (_sofhighdisable)
                {
                    sofhighTemp = 0;
                }
                else
                {
                    sofhighTemp = SofHigh;
                }

                int eofTemp;
                if (_eofdisable)
                {
                    eofTemp = 0;
                }
                else
                {
                    eofTemp = Eof;
                }

                int egtTemp;
                if (_egtdisable)
                {
                    egtTemp = 0;
                }
                else
                {
                    egtTemp = Egt;
                }

                int stpbitTemp;
                if (_stopbitdisable)
                {
                    stpbitTemp = 0;
                }
                else
                {
                    stpbitTemp = StopBit;
                }
                // Parts appear in the same order as in the array that ExecuteNative writes to the
                // coupler.
                a += "SOF low " + soflowTemp + "- SOF high " + sofhighTemp + "- EGT " + egtTemp + "- EOF " + eofTemp + "- Start bit " + StartBit + "- Bit 0 " + Bit0 + "- Bit 1 " + Bit1 + "- Bit 2 " + Bit2 + "- Bit 3 " + Bit3 + "- Bit 4 " + Bit4 + "- Bit5 " + Bit5 + "- Bit6 " + Bit6 + "- Bit7 " + Bit7 + "- Stop bit " + stpbitTemp;
                return a;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                // ExecuteNative reads nothing back from the coupler, so there is no output to
                // describe.
                var a = string.Empty;
                return a;
            }
        }

        public override string ToolTipText
        {
            get
            {
                return "Frame Type B Timing";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Select duration of each bit in Type B frames.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                // Files the command under the contactless Type B command type.
                return EScriptCommandType.ScriptContactLessTypeBCommand;
            }
        }

        /// <summary>
        /// Builds one numeric field per timing and a checkbox for each of the five disableable
        /// parts, each tied through PropertyHelper to the matching property of this object. Each
        /// call creates new fields and overwrites the stored references, so later flag changes
        /// enable or disable only the fields from the latest call.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // SOF low field Section
            _numericUpDownFieldSOFLow = new NumericUpDownField("SOF Low", "SOF low, 0, or 2 ≤ value < 65,536 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.SofLow), FieldType.NumericUpDown, 2, 65536, this) { Step = 1, Unit = "clock cycles" };
            // Starts the field disabled when its flag is already set, for example on a clone. This
            // is needed because the flag setter only toggles fields that exist at the moment it
            // runs.
            if (SOFLowDisable)
            {
                _numericUpDownFieldSOFLow.Enable = false;
            }
            // Checkbox for SOFLowDisable; a change to that property enables or greys out
            // _numericUpDownFieldSOFLow through its setter.
            var checkBoxPropertyFieldSOFLow = new CheckBoxPropertyField("SOF low disable", "Enable or disable the SOF low (if disabled, the SOF low will not be generated)", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.SOFLowDisable), this, this);
            
            // SOF high field Section   
            _numericUpDownFieldSOFHigh = new NumericUpDownField("SOF high", "SOF high, 0, or 2 ≤ value < 65,536 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.SofHigh), FieldType.NumericUpDown, 2, 65536, this) { Step = 1, Unit = "clock cycles" };
            if (SOFHighDisable)
            {
                _numericUpDownFieldSOFHigh.Enable = false;
            }
            var checkBoxPropertyFieldSOFHigh = new CheckBoxPropertyField("SOF high disable", "Enable or disable the SOF high (if disabled, the SOF high will not be generated)", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.SOFHighDisable), this, this);

            // EGT field Section   
            _numericUpDownFieldEGT = new NumericUpDownField("EGT", "EGT, 0, or 2 ≤ value < 65,536 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Egt), FieldType.NumericUpDown, 2, 65536, this) { Step = 1, Unit = "clock cycles" };
            if (EGTDisable)
            {
                _numericUpDownFieldEGT.Enable = false;
            }
            var checkBoxPropertyFieldEGT = new CheckBoxPropertyField("EGT disable", "Enable or disable the EGT (if disabled, no EGT will be generated)", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.EGTDisable), this, this);

            // EOF field Section   
            _numericUpDownFieldEOF = new NumericUpDownField("EOF", "EOF high, 0, or 2 ≤ value < 65,536 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Eof), FieldType.NumericUpDown, 2, 65536, this) { Step = 1, Unit = "clock cycles" };
            if (EOFDisable)
            {
                _numericUpDownFieldEOF.Enable = false;
            }
            var checkBoxPropertyFieldEOF = new CheckBoxPropertyField("EOF disable", "Enable or disable the EOF (if disabled, the EOF will not be generated)", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.EOFDisable), this, this);

            //Start bit field Section
            var numericUpDownFieldSB = new NumericUpDownField("Start bit", "Start bit, 0, or 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.StartBit), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };

            //Bit 0 field Section
            var numericUpDownFieldBit0 = new NumericUpDownField("Bit 0", "Bit 0, 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Bit0), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };
            //Bit 1 field Section
            var numericUpDownFieldBit1 = new NumericUpDownField("Bit 1", "Bit 1, 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Bit1), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };
            //Bit 2 field Section
            var numericUpDownFieldBit2 = new NumericUpDownField("Bit 2", "Bit 2, 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Bit2), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };
            //Bit 3 field Section
            var numericUpDownFieldBit3 = new NumericUpDownField("Bit 3", "Bit 3, 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Bit3), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };

            //Bit 4 field Section
            var numericUpDownFieldBit4 = new NumericUpDownField("Bit 4", "Bit 4, 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Bit4), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };
            //Bit 5 field Section
            var numericUpDownFieldBit5 = new NumericUpDownField("Bit 5", "Bit 5, 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Bit5), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };
            //Bit 6 field Section
            var numericUpDownFieldBit6 = new NumericUpDownField("Bit 6", "Bit 6, 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Bit6), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };

            //Bit 7 field Section
            var numericUpDownFieldBit7 = new NumericUpDownField("Bit 7", "Bit 7, 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.Bit7), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };

            // STOP bit field Section   
            _numericUpDownFieldStopbit = new NumericUpDownField("Stop bit", "Stop bit, 0, or 2 ≤ value < 256 in clock cycles. ", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.StopBit), FieldType.NumericUpDown, 2, 256, this) { Step = 1, Unit = "clock cycles" };
            // The stop bit uses the same 2 and 256 bounds as the data bits but, unlike them, can
            // be disabled.
            if (StopBitDisable)
            {
                _numericUpDownFieldStopbit.Enable = false;
            }
            var checkBoxPropertyFieldStopBitDisable = new CheckBoxPropertyField("Stop bit disable", "Enable or disable the stop bit (if disabled, the stop bit will not be generated)", PropertyHelper<CR14443_B_FrameTypeBTiming>.GetProperty(t => t.StopBitDisable), this, this);

            // Each disableable numeric field is followed directly by its checkbox, while the start
            // bit and Bit 0 to Bit 7 fields stand alone, making nineteen fields in all.
            return new List<PropertyField> { _numericUpDownFieldSOFLow, checkBoxPropertyFieldSOFLow, _numericUpDownFieldSOFHigh, checkBoxPropertyFieldSOFHigh, _numericUpDownFieldEGT, checkBoxPropertyFieldEGT, _numericUpDownFieldEOF, checkBoxPropertyFieldEOF, numericUpDownFieldSB, numericUpDownFieldBit0, numericUpDownFieldBit1, numericUpDownFieldBit2, numericUpDownFieldBit3, numericUpDownFieldBit4, numericUpDownFieldBit5, numericUpDownFieldBit6, numericUpDownFieldBit7, _numericUpDownFieldStopbit, checkBoxPropertyFieldStopBitDisable };
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone has equal timings and flags but no
        /// editor field references until GetProperties is called on it.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var copy = new CR14443_B_FrameTypeBTiming(this);
            return copy;
        }

        /// <summary>
        /// Offers the command only when the coupler is not null and its R14443_TypeB interface is
        /// an IR14443_TypeB. The as cast turns an interface of another type into false rather than
        /// an exception.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {

            if (coupler == null)
            {
                return false;
            }

            IR14443_TypeB iR14443_TypeB = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB) as IR14443_TypeB;
            return iR14443_TypeB != null;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Same zero-on-disable substitution as InParameter, so a value kept while its flag is
            // set is sent as 0.
            int soflowTemp;
            if (_soflowdisable)
            {
                soflowTemp = 0;
            }
            else
            {
                soflowTemp = SofLow;
            }

            int sofhighTemp;
            if (_sofhighdisable)
            {
                sofhighTemp = 0;
            }
            else
            {
                sofhighTemp = SofHigh;
            }

            int eofTemp;
            if (_eofdisable)
            {
                eofTemp = 0;
            }
            else
            {
                eofTemp = Eof;
            }

            int egtTemp;
            if (_egtdisable)
            {
                egtTemp = 0;
            }
            else
            {
                egtTemp = Egt;
            }

            int stpbitTemp;
            if (_stopbitdisable)
            {
                stpbitTemp = 0;
            }
            else
            {
                stpbitTemp = StopBit;
            }

            // A direct cast, unlike the as cast in Exists: an interface of another type throws
            // InvalidCastException here instead of being skipped.
            var iR14443_TypeB = (IR14443_TypeB)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeB);
            // The fourteen values go in a fixed order: SOF low, SOF high, EGT, EOF, start bit,
            // bits 0 to 7, stop bit. With the defaults and only EOF disabled, the array is {1280,
            // 256, 128, 0, 128, 128, ..., 128}.
            iR14443_TypeB.FrameTypeBTiming = new[] { soflowTemp, sofhighTemp, egtTemp, eofTemp, StartBit, Bit0, Bit1, Bit2, Bit3, Bit4, Bit5, Bit6, Bit7, stpbitTemp };
        }
    }
}
