/*
 * Script command that sends a chosen stop-watch action to the coupler's SWP protocol interface
 * and, for SW_TIME only, writes the returned duration to the result. The action lives in one enum
 * field. A combo box built from the enum's names edits it, the clone copies it and ExecuteNative
 * reads it. Exists checks for the same IRSwp interface that ExecuteNative casts to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MPSDK.Protocol;
using MPSDK.Protocol.R7816Ll;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RSWP {

    /// <summary>
    /// Provide CI_LB_STOPWATCH command
    /// </summary>
    public class CSSwpStopWatch : CAbstractCommand, IScriptCommand {
        /// <summary>
        /// Menu path under which the command is listed, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = {
            "LLC", "SWP (low level)", "Stop watch"
        };
        /// <summary>
        /// Starts at the enum's zero value until it is set by the UI, by XML or by a clone.
        /// </summary>
        private EStopWatch _stopWatch;

        /// <summary>
        /// Get/Set the stopWatch
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public EStopWatch StopWatch
        {
            get
            {
                return _stopWatch;
            }
            set
            {
                // Only a real change notifies the UI, so reselecting the same action raises no
                // event.
                if ( _stopWatch != value )
                {
                    _stopWatch = value;
                    this.OnUserInterfaceDescriptionChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// <see cref="ICommand.DefaultName"/>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName {
            get {
                return "SWP:Stop watch"; // no localization
            }
        }

        /// <summary>
        /// <see cref="ICommand.InParameter"/>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter {
            get {
                // The enum value is shown by its name, for example "Action: SW_TIME".
                return "Action: " + _stopWatch;
            }
        }

        /// <summary>
        /// <see cref="ICommand.OutParameter"/>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter {
            get {
                return string.Empty;
            }
        }

        public override bool Exists( MPSDK.ICoupler coupler ) {
            // A null coupler, or an SWP interface that is missing or not IRSwp, makes the command
            // unavailable; the as cast returns null rather than throwing.
            if( coupler == null )
                return false;
            var protocol = coupler.GetProtocolInterface( EProtocolInterface.Swp ) as IRSwp;
            return protocol != null;
        }

        /// <summary>
        /// <see cref="ICommand.ToolTipText"/>
        /// </summary>
        public override string ToolTipText {
            get {
                return "Stop watch";
            }
        }

        /// <summary>
        /// <see cref="ICommand.DescriptionText"/>
        /// </summary>
        public override string DescriptionText {
            get {
                return "This function is used to retrieve the execution time in ns of the last command sent to the card. " +
                       "The execution time is defined as the time between the end of the SOF sent by the terminal," +
                       " and the end of EOF sent by the card.";
            }
        }

        /// <summary>
        /// <see cref="ICommand.Arborescence"/>
        /// </summary>
        public override string[] Arborescence {
            get {
                return _arborescence;
            }
        }

        /// <summary>
        /// <see cref="ICommand.GetProperties"/>
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties() {

            // One label for each enum name. The Select maps each name to itself, since the names
            // are already strings.
            List<string> ret = Enum.GetNames(typeof(EStopWatch)).Select(label => label.ToString()).ToList();

            return new List<PropertyField> {
                new ComboBoxPropertyField( "Action", "Action to perform on the counter :\n" + 
                                                     "SW_TIME (0), get the duration of the last command sent to the card\n"+
                                                     "SW_ENABLE (1), activate the timer for the next commands\n" +
                                                     "SW_DISABLE (2), stop using the timer",
                    PropertyHelper<CSSwpStopWatch>.GetProperty( t => t.StopWatch ), this ) {
                    // Maps each label back to its enum value with Enum.Parse, so the combo box
                    // stores an EStopWatch rather than text. Enum names are distinct, so
                    // ToDictionary never meets a duplicate key.
                    PossibleValues = ret.ToDictionary(t => t, t => Enum.Parse(typeof(EStopWatch), t))
                }
            };
        }

        /// <summary>
        /// <see cref="ICommand.CloneWithSameArgs"/>
        /// </summary>
        public override IScriptCommand CloneWithSameArgs() {
            // The new command gets the same name, expected return code and action.
            return new CSSwpStopWatch()
            {
                Name = this.Name,
                ExpectedReturnCode = ExpectedReturnCode,
                StopWatch=_stopWatch
            };
        }


        /// <summary>
        /// <see cref="CAbstractCommand.ExecuteNative"/>
        /// </summary>
        public override void ExecuteNative( MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent ) {
            base.ExecuteNative( coupler, args, parent );

            // Direct cast, unlike Exists: a coupler without an IRSwp SWP interface fails here.
            IRSwp swpProtocol = (IRSwp) coupler.GetProtocolInterface(EProtocolInterface.Swp);

            // StopWatch is called whatever the action; its return value is used only in the
            // SW_TIME case below.
            int duration = swpProtocol.StopWatch(_stopWatch); // Run the command and get the result
            
            // Only SW_TIME reports a duration: a return of 15000 appends "15000 ns", while other
            // actions add nothing to Result.
            if (_stopWatch==EStopWatch.SW_TIME)
                Result.AppendLine(String.Format("{0} ns", duration));
        }
    }
}
