/*
 * Holds three measurement script commands for contactless couplers that share one pattern. Exists
 * gates each command on a capability flag, GetProperties builds its edit field, and ExecuteNative
 * fetches a device interface, takes one reading and appends a line to Result. GetPiccDataRate
 * reads the data rate of the last card response for a chosen card type. GetVov and GetVdcIn read a
 * voltage over a duration in milliseconds and never leave the inherited timeout below that
 * duration, lifting it to duration + 1000 ms when either value is changed. A null coupler makes
 * ExecuteNative return silently; a coupler lacking the needed interface makes it throw.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

using MPSDK;

using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Scope;
using MPSDK.Scope.Burst;

namespace LanraRa.ScriptCommand.Measurement.SpyTcl3
{
    /// <summary>
    /// Reports the data rate of the last PICC response of one card type, chosen from Type A, Type B
    /// and FeliCa.
    /// </summary>
    [UsedImplicitly]
    public class GetPiccDataRate : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Starts as an empty CClCardType; the ClCardType getter swaps in the first list entry
        /// while it has no Label.
        /// </summary>
        private CClCardType _clCardType = new CClCardType();
        private readonly string[] _arborescence = new[] {"Measurement", "PICC Data Rate"};

        /// <summary>
        /// Not serialized and rebuilt on each read. Returns null while CScriptPlugin.Coupler is
        /// unset, so the ClCardType getter and GetProperties, which index or enumerate it, need a
        /// coupler to be set.
        /// </summary>
        [XmlIgnore]
        public CClCardType[] ListCardType
        {
            get
            {
                if(CScriptPlugin.Coupler != null)
                {
                    return new[]
                               {
                                   CContactLessEFactory.TYPE_A,
                                   CContactLessEFactory.TYPE_B,
                                   CContactLessEFactory.TYPE_Felica
                               };
                }
                return null;
            }
        }

        public override string DefaultName
        {
            get
            {
                return "Measurement".Trim() + ":PICC Data Rate";
            }
        }

        public override string InParameter
        {
            get
            {
                // Reading ClCardType here can replace an unlabelled card type and raise the
                // description-changed event.
                return "Card Type = " + ClCardType.Label;
            }
        }

        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Serialized; a value with no Label reads back as Type A once a coupler is set.
        /// </summary>
        [XmlElement]
        public CClCardType ClCardType
        {
            get
            {
                // Lazy default: a null or unlabelled value becomes ListCardType[0] (Type A), and
                // listeners are told the summary text changed. With no coupler set, ListCardType
                // is null and indexing it throws.
                if(_clCardType == null || _clCardType.Label == null)
                {
                    _clCardType = ListCardType[0];
                    OnUserInterfaceDescriptionChanged(new EventArgs());
                }
                return _clCardType;
            }
            set
            {
                // Assignments are dropped while the backing field is null. Otherwise any value,
                // null included, is stored and the change is announced.
                if(_clCardType == null)
                {
                    return;
                }
                _clCardType = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public override string ToolTipText
        {
            get
            {
                return "Measure the PICC data rate for Type A, Type B and Type F.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Measure the data rate of the last response received from the PICC." +
                       "The data rate is available for Type A, Type B and Type F (FeliCa) cards.\r\n" +
                       "Warning: If no response is received, the last value measured will be returned." +
                       " This means that you have to pay attention of the return code of the Exchange command " +
                       "to be sure the measurement returned is the actual value you wanted to capture.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the card type carries over, and the clone shares the same CClCardType instance.
            // The new command's setter accepts it because its field starts non-null.
            return new GetPiccDataRate {ClCardType = ClCardType};
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var fields = new List<PropertyField>();
            // ToList needs ListCardType to be non-null, so this requires a coupler. The dictionary
            // is keyed by Label, so two card types with one label would throw; values are the
            // CClCardType objects.
            var cardTypes = ListCardType.ToList();
            var cardTypesDico = cardTypes.Select( type => type)
                .ToDictionary(t => t.Label, t => (object)t);

            // These help lines are joined with CRLF to form the combo description.
            var typeList = new[]
                               {
                                   "Select the type of the PICC response to capture.",
                                   "If Type A is selected, the data rate will be measured on the last Type A PICC response received.",
                                   "If Type B is selected, the data rate will be measured on the last Type B PICC response received.",
                                   "If FeliCa is selected, the data rate will be measured on the last FeliCa PICC response received."
                               };

            // Bound through PropertyHelper to ClCardType; the default shown is the current label.
            var comboFieldPiccType = new ComboBoxPropertyField("Card Type", String.Join("\r\n", typeList), PropertyHelper<GetPiccDataRate>.GetProperty(t => t.ClCardType), this)
            {
                PossibleValues = cardTypesDico,
                DefaultValue = ClCardType.Label
            };
            fields.Add(comboFieldPiccType);
            return fields;
        }

        public override bool Exists(ICoupler coupler)
        {
            var c = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            // Only contactless couplers whose measurement features report PICC data rate support
            // offer this command.
            if(c == null || !c.MeasurementFeatureSupported.PiccDataRateMeasurementAvailable)
            {
                return false;
            }
            return true;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            if (coupler == null)
            {
                return;
            }
            // The interface must be the concrete TCL3BurstClMeasure, not just any burst measure;
            // otherwise the command throws.
            var iBurstClMeasure = coupler.GetScopeInterface(EScopeInterface.Burst_RsaAndCardEmulation) as TCL3BurstClMeasure;
            if (iBurstClMeasure == null)
            {
                throw new Exception("This coupler is not able to measure the data rate of the card");
            }
            // For example, 105938 is divided by 1000, rounded to one decimal (105.9) and printed
            // with at least one integer digit and one decimal.
            uint dataRate = iBurstClMeasure.GetDataRate(ClCardType.CardType);
            Result.AppendLine("Data rate = " + Math.Round(dataRate/1000d, 1).ToString("#0.0") + " kbit/s");

        }

    }

     /// <summary>
     /// Takes one Vov voltage reading over Duration milliseconds through the coupler's RF field
     /// measurement test interface.
     /// </summary>
     [UsedImplicitly]
    public class GetVov: CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Bounds of the Duration edit field, in milliseconds.
        /// </summary>
        private const int MinDuration = 1;
        private const int MaxDuration = 10000;

        /// <summary>
        /// Measurement length in ms; set it through Duration so the timeout follows.
        /// </summary>
        private int _duration;

        private readonly string[] _arborescence = new[] { "Measurement", "Vov measurement" };

        public GetVov()
        {
            // Goes through the Duration setter: if the inherited timeout is below 10, it becomes
            // 1010 and the timeout-changed event fires.
            Duration = 10;
        }

        public override int Timeout
        {
            get
            {
                // Backed by the inherited _delay, which the Duration setter also writes.
                return _delay;
            }
            set
            {
                // Stored first; a value below the duration is then lifted to duration + 1000. For
                // example, Duration 500 and Timeout 200 give 1500, while a value at or above the
                // duration is kept.
                _delay = value;
                //Timeout cannot be lower than duration, check set new timeout
                if (_delay < _duration)
                {
                    _delay = _duration + 1000;
                    //raise event to Screen
                    OnTimeoutChanged(new EventArgs());
                }
                // Raised on every assignment, whether or not the timeout was adjusted.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public override string DefaultName
        {
            get
            {
                return "Measurement".Trim() + ":Vov measurement";
            }
        }

        public override string InParameter
        {
            get
            {
                // For example, "Measurement duration = 10 ms".
                return "Measurement duration = " + Duration + " ms";
            }
        }

        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override string ToolTipText
        {
            get
            {
                return "Perform a voltage measurement (Vov).";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Perform a voltage measurement with the 9071306 internal voltmeter" +
                       " for a given duration. It returns an average measured value for the period.\r\n" +
                       "The card emulation mode (or passive target mode) shall be configured before using this command.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only Duration is copied; the clone's own Duration setter then adjusts its timeout.
            return new GetVov { Duration = Duration };
        }

        /// <summary>
        /// Writing _delay directly, instead of through Timeout, avoids running the timeout check
        /// and its events a second time.
        /// </summary>
        public int Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                // Stored before the check so the comparison uses the new duration. For example,
                // Timeout 3000 and Duration 5000 give a timeout of 6000.
                _duration = value;
                //check timeout
                if (Timeout < _duration)
                {
                    _delay = _duration + 1000;
                    //raise event to Screen
                    OnTimeoutChanged(new EventArgs());
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            string description = "Voltage measurement duration in ms." +
                                 "\r\nMinimum value = 0 ms" +
                                 "\r\nMaximum value = 10,000 ms.";
            // Accepts MinDuration to MaxDuration in steps of 1 and writes back through Duration,
            // so each edit re-runs the timeout check.
            var field = new NumericUpDownField("Duration:",
                                               description,
                                               PropertyHelper<GetVov>.GetProperty(t => t.Duration),
                                               FieldType.NumericUpDown,
                                               MinDuration, MaxDuration,
                                               this)
                            {
                                Step = 1,
                                Unit = "ms"
                            };

            return new List<PropertyField> { field };
        }

        public override bool Exists(ICoupler coupler)
        {
            var c = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            // Requires a contactless coupler whose measurement features report Vov support.
            if (c == null || !c.MeasurementFeatureSupported.VovMeasurementAvalaible)
            {
                return false;
            }
            return true;
        }

        //Execute non generic code here
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            if (coupler == null)
            {
                return;
            }
            // Vov comes from the RF field measurement test interface, not from the scope interface
            // that GetVdcIn uses.
            var testInterface = coupler.GetTestInterface(MPSDK.Test.ETestInterface.TestRfFieldMeasurement) as MPSDK.Test.RfFieldMeasurement.IRfFieldMeasurement;
            if (testInterface == null)
            {
                throw new Exception("This coupler is not able to perform Vov measurement");
            }
            // Duration is cast to uint for the call; the reading is printed in mV.
            uint rfLevel = testInterface.GetVovMeasurement((uint)Duration);
            Result.AppendLine("Vdc = " + rfLevel + " mV");

        }
    }

    /// <summary>
    /// Takes one voltage reading on the AUX1 input over Duration milliseconds through the TCL3
    /// burst measurement interface.
    /// </summary>
    [UsedImplicitly]
    public class GetVdcIn : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// The lower bound is 0 here, so a zero-length duration can be entered.
        /// </summary>
        private const int MinDuration = 0;
        private const int MaxDuration = 10000;

        private int _duration;

        private readonly string[] _arborescence = new[] { "Measurement", "Vdc measurement" };

        public GetVdcIn()
        {
            // As in GetVov, this can raise the inherited timeout to 1010 and fire the timeout
            // event.
            Duration = 10;
        }

        public override int Timeout
        {
            get
            {
                return _delay;
            }
            set
            {
                // Same rule as GetVov: for example, Duration 2000 and Timeout 1500 give 3000.
                _delay = value;
                //Timeout cannot be lower than duration, check set new timeout
                if (_delay < _duration)
                {
                    _delay = _duration + 1000;
                    //raise event to Screen
                    OnTimeoutChanged(new EventArgs());
                }
                // Raised on every assignment, even when the timeout is kept.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public override string DefaultName
        {
            get
            {
                return "Measurement".Trim() + ":Vdc measurement";
            }
        }

        public override string InParameter
        {
            get
            {
                // Built from Duration each time, so it follows every edit.
                return "Measurement duration = " + Duration + " ms";
            }
        }

        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override string ToolTipText
        {
            get
            {
                return "Perform a voltage measurement on the AUX1 connector.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Perform a voltage measurement on the AUX1 connector. The measured voltage " +
                       "is the maximum voltage measured during the specified duration." +
                       "This function can be used to measure a chasing device VOV.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only Duration is copied, and the clone's setter re-applies the timeout rule.
            return new GetVdcIn { Duration = Duration };
        }

        /// <summary>
        /// Writing _delay directly, instead of through Timeout, skips the timeout check and its
        /// events.
        /// </summary>
        public int Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                // Stored first. For example, raising Duration from 10 to 8000 with Timeout 1010
                // sets the timeout to 9000.
                _duration = value;
                //check timeout
                if (Timeout < _duration)
                {
                    _delay = _duration + 1000;
                    //raise event to Screen
                    OnTimeoutChanged(new EventArgs());
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            string description = "Voltage measurement duration in ms." +
                                 "\r\nMinimum value = 0 ms" +
                                 "\r\nMaximum value = 10,000 ms.";
            // Writes back through Duration, so each edit re-checks the timeout.
            var field = new NumericUpDownField("Duration:",
                                               description,
                                               PropertyHelper<GetVdcIn>.GetProperty(t => t.Duration),
                                               FieldType.NumericUpDown,
                                               MinDuration, MaxDuration,
                                               this)
            {
                Step = 1,
                Unit = "ms"
            };

            return new List<PropertyField> { field };
        }

        public override bool Exists(ICoupler coupler)
        {
            var c = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            // Requires Vdc support in the contactless coupler's measurement features.
            if (c == null || !c.MeasurementFeatureSupported.VdcMeasurementAvalaible)
            {
                return false;
            }
            return true;
        }

        //Execute non generic code here
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            if (coupler == null)
            {
                return;
            }
            // Needs the concrete TCL3BurstClMeasure scope interface; any other coupler throws
            // here.
            var scopeInterface = coupler.GetScopeInterface(EScopeInterface.Burst_RsaAndCardEmulation) as TCL3BurstClMeasure;
            if (scopeInterface == null)
            {
                throw new Exception("This coupler is not able to perform Vdc measurement");
            }
            // The reading comes back as uint and is printed in mV.
            uint ui32RfLevel = scopeInterface.GetVdcIn((uint)Duration);
            Result.AppendLine("Vdc = " + ui32RfLevel + " mV");
        }
    }
}
