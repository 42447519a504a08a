/*
 * Represents a clock-stop sequencer step that carries two cycle counts, tg and th, in a lazily
 * created parameter object. The property grid binds to the Tg and Th wrappers, which forward to
 * the parameter and raise a description-changed notification so the summary in InParameter
 * refreshes. GetProperties builds two numeric fields, with bounds taken from the parameter itself,
 * plus an image field. ExecuteNative sends the parameter through the shared native-command path
 * and flags failure on the command's Result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact{
    public class CSeqClockStop : CSeqCommandBase, IScriptCommand {

        #region Attributes

        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Parameter)", "Clock stop" };
        private CParameterClockStop _clockStop;

        #endregion

        #region Properties

        [XmlElement]
        public CParameterClockStop ClockStop {
            get {
                if (_clockStop == null) {
                    _clockStop = CScriptPlugin.Coupler != null ? new CParameterClockStop(CScriptPlugin.Coupler) : new CParameterClockStop();
                    _clockStop.PropertyChanged += parameter_PropertyChanged;
                }
                return _clockStop;
            }

            // Values are copied into the existing instance so the getter's PropertyChanged
            // subscription stays attached. Nothing is copied while _clockStop is still null or
            // when value is null.
            set {
                if (_clockStop != null && value != null) {
                    _clockStop.Tg = value.Tg;
                    _clockStop.Th = value.Th;
                }
            }
        }

        public int Tg {
            // Reading ClockStop creates the parameter on first use, and that getter never returns
            // null, so the value comes from the parameter rather than the 0 fallback.
            get { return ClockStop != null ? ClockStop.Tg : 0; }
            set {
                if (ClockStop != null) {
                    ClockStop.Tg = value;
                    // Raising the notification after the write lets listeners rebuild InParameter
                    // with the new tg.
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public int Th {
            get { return ClockStop != null ? ClockStop.Th : 0; }
            set {
                if (ClockStop != null) {
                    ClockStop.Th = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns a new empty BitmapImage on every read. It serves as the bound property for the
        /// image field, which is given ImageType.ClockStopImage.
        /// </summary>
        public BitmapImage DrawingExplanation {
            get { return new BitmapImage(); }
        }

        [XmlIgnore]
        public override string DefaultName {
            get { return "        Clock stop"; }
        }

        [XmlIgnore]
        public override string InParameter {
            get { return "tg: " + ClockStop.Tg + " th: " + ClockStop.Th + " clk"; }
        }

        #endregion

        #region Method

        public override IEnumerable<PropertyField> GetProperties() {
            // Min and max are read from the parameter instance, so the allowed range is whatever
            // that object reports, and values are counted in clock cycles.
            var tg = new NumericUpDownField("tg", 
                                            "I/O must remains at state Z for at least tg clock cycles before clock stop", 
                                            PropertyHelper<CSeqClockStop>.GetProperty(t => t.Tg), 
                                            FieldType.NumericUpDown, 
                                            ClockStop.TgMin, 
                                            ClockStop.TgMax, 
                                            this)
                         {
                             Unit = CMeasureUnitValues.ClockCycles
                         };

            var th = new NumericUpDownField("th", "I/O exchange can continue after at least th clock resume", PropertyHelper<CSeqClockStop>.GetProperty(t => t.Th), FieldType.NumericUpDown, ClockStop.ThMin, ClockStop.ThMax, this) {
                Unit = CMeasureUnitValues.ClockCycles
            };

            // Label and description are empty strings, so only the image type distinguishes this
            // field.
            var drawing = new ImagePropertyField(string.Empty, string.Empty, PropertyHelper<CSeqClockStop>.GetProperty(t => t.DrawingExplanation), FieldType.Image, this, ImageType.ClockStopImage);
            return new List<PropertyField> { tg, th, drawing };
        }

        public override bool Exists(MPSDK.ICoupler coupler) {
            return Exists(coupler, ESeqAction.ClockStop);
        }

        #endregion

        #region IScriptCommand Members

        public override string ToolTipText {
            get { return "Set Clock stop"; }
        }

        public override string DescriptionText {
            get { return "Accordingly to ISO7816-3, §6.3.4, the clock applied to the smart card may be stopped at high\nor low level. tg : I/O must remains at state Z for at least D1 clock cycles before clock stop – th : I/O\nexchange can continue after at least tg clock cycles after clock resume."; }
        }
        
        public override string[] Arborescence {
            get { return _arborescence; }
        }
        public override IScriptCommand CloneWithSameArgs() {
            var clone = new CSeqClockStop();

            // Reading clone.ClockStop creates the clone's own parameter, with its subscription,
            // before Copy fills it with this command's tg and th.
            clone.ClockStop.Copy(ClockStop);
            return clone;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent) {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(ClockStop, coupler, args, parent)) {
                Result.Failed = true;
            }
        }
        #endregion
    }
}
