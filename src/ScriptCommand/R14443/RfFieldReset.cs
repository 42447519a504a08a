/*
 * Performs a timed RF field reset on a contactless coupler: the field is switched off for
 * ResetDuration microseconds, then a minimum guard time in microseconds passes before the next
 * command. Both values are edited through numeric up/down fields and stored as XML elements. Each
 * change raises the user-interface description event. ExecuteNative passes both values, with a
 * fixed first argument and an empty bit frame, to the Type A interface's RF reset test call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443
{
    /// <summary>
    ///  Command that perform an RF field reset with precision
    /// </summary>
    public class RfFieldReset : CAbstractCommand, IScriptCommand
    {
        #region members
        /// <summary>
        /// Limits and defaults are in microseconds: the reset runs from 5 µs to 300000 µs (300 ms)
        /// and the guard time from 50 µs up, both with a default of 5000 µs (5 ms).
        /// </summary>
        private const int MinResetDuration = 5;
        private const int MaxResetDuration = 300000;
        private const int DefaultResetDuration = 5000;
        private const int MinGuardTimeDuration = 50;
        private const int MaxGuardTimeDuration = 300000;
        private const int DefaultGuardTimeDuration = 5000;

        private readonly string[] _arborescence = new[]
                                                     {
                                                         "Contactless Common",                                                         
                                                         "RF Field Reset"
                                                     };

        /// <summary>
        /// Both fields start at 0 and are set to the defaults by the public constructor.
        /// </summary>
        private int _resetDuration;
        private int _minGuardTime;

        #endregion

        #region Constructors
        /// <summary>
        /// Build a RfFieldReset Commande
        /// </summary>
        public RfFieldReset()
        {
            // Assigned through the properties, so the description-changed event fires once for
            // each value here.
            ResetDuration = DefaultResetDuration;
            MinGuardTime = DefaultGuardTimeDuration;
        }


        /// <summary>
        /// Copy constructor used by CloneWithSameArgs; unlike StartVpStepMeasurement, it does not
        /// check for a null source.
        /// </summary>
        private RfFieldReset(RfFieldReset rfFieldReset)
            : base(rfFieldReset)
        {
            ResetDuration = rfFieldReset.ResetDuration;
            MinGuardTime = rfFieldReset.MinGuardTime;
        }
        #endregion

        #region Properties
        [XmlElement]
        public int ResetDuration
        {
            get { return _resetDuration; }
            set
            {
                // Setting the current value again does not raise the event.
                if (_resetDuration != value)
                {
                    _resetDuration = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int MinGuardTime
        {
            get { return _minGuardTime; }
            set
            {
                if (_minGuardTime != value)
                {
                    _minGuardTime = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Overriden methods
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return ("Contactless Common".Trim()) + ":" + ("RF Field Reset".Trim()); }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Builds two lines, for example "Reset duration = 5000 µs" and "Minimum Guard time =
            // 5000 µs" on the next line.
            get { return "Reset duration = " + ResetDuration + " µs" + Environment.NewLine + "Minimum Guard time = " + MinGuardTime + " µs"; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The guard-time field takes MinGuardTimeDuration as its lower bound and MaxResetDuration
        /// as its upper bound; both maximums equal 300000.
        /// </summary>
        public override IEnumerable<ScriptCommand.PropertyParameters.PropertyField> GetProperties()
        {
            return new List<ScriptCommand.PropertyParameters.PropertyField>{
                    new ScriptCommand.PropertyParameters.NumericUpDownField("Reset duration", @"Delay between Power Off and Power On in µs (from 5 µs to 300 ms)",
                                               PropertyParameters.PropertyHelper<RfFieldReset>.GetProperty(t => t.ResetDuration),
                                               PropertyParameters.FieldType.NumericUpDown, MinResetDuration, MaxResetDuration,
                                               this) { Unit=UnitConverter.GetName(EUnit.Micro)},
                    new ScriptCommand.PropertyParameters.NumericUpDownField("Min. Guard Time", "Minimum delay between the Power On and the next command (from 50 µs to 300 ms)",
                                               PropertyParameters.PropertyHelper<RfFieldReset>.GetProperty(t => t.MinGuardTime),
                                               PropertyParameters.FieldType.NumericUpDown, MinGuardTimeDuration, MaxResetDuration,
                                               this) { Unit=UnitConverter.GetName(EUnit.Micro)}
            };
        }


        /// <summary>
        /// Returns false for a null coupler or one that is not contactless; otherwise it depends on
        /// the coupler's accurate-reset capability flag.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            MPSDK.Coupler.CouplerType.CouplerContactless couplerContactless = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            // Protocol handle by the coupler
            if (couplerContactless == null)
                return false;
            return couplerContactless.RfGenerationFeatureSupported.AccurateResetSupported;
        }


        public override string ToolTipText
        {
            get { return "Perform a RF Field reset with a precise reset duration"; }
        }

        public override string DescriptionText
        {
            get
            {
                return ("Perform a RF Field reset with a precise reset duration");
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 2; /*Icon "Information"*/}
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clonedRfFieldReset = new RfFieldReset(this);
            return clonedRfFieldReset;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base execution runs first, before the coupler interface is used.
            base.ExecuteNative(coupler, args, parent);
            // The Type A interface is cast directly, with no null check.
            IR14443_TypeA r14433 = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.Iso14443_TypeA);

            // Passes 1000, the two configured durations and an empty bit frame (no bytes, zero
            // bits) to the RF reset call.
            r14433.TestRfResetCmd(1000, ResetDuration, MinGuardTime, new MPSDK.SmartCard.CBitsFrame(new byte[0],0));
            return;
        }

        #endregion

    }
}
