/*
 * Script command that reads the SWP current measurement from the coupler's low-frequency scope
 * interface and writes the sample count and the average, minimum and maximum, in nA, to the
 * result. It has no parameters of its own. It reads what was gathered through the same scope
 * interface that CRSwpCurrentMeasureStart passes a sample count to with StartMeasure. Exists
 * checks for that interface before the command is offered.
 */
using System.Xml.Serialization;
using MPSDK.Scope;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.RSWP.Measurement {
    /// <summary>
    /// Provide SWP get current measure command
    /// </summary>
    public class CRSwpCurrentMeasure : CAbstractCommand, IScriptCommand {
        /// <summary>
        /// Menu path under which the command is listed, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] m_arborescence = {
            "LLC", "Measurement", "SWP get current measure"
        };

        /// <summary>
        /// <see cref="ICommand.DefaultName"/>
        /// </summary>
        [XmlIgnore]
        public override string DefaultName {
            get {
                return "SWP:Measurement:SWP get current measure"; // no localization
            }
        }

        /// <summary>
        /// <see cref="ICommand.InParameter"/>
        /// </summary>
        [XmlIgnore]
        public override string InParameter {
            get {
                return "Get SWP current measure";
            }
        }

        /// <summary>
        /// <see cref="ICommand.OutParameter"/>
        /// </summary>
        [XmlIgnore]
        public override string OutParameter {
            get {
                return string.Empty;
            }
        }

        public override bool Exists( MPSDK.ICoupler coupler ) {
            // A null coupler, or a scope interface that is missing or not
            // ILowFreqMeasureSwpCurrent, makes the command unavailable; the as cast yields null
            // rather than throwing.
            if( coupler == null )
                return false;
            var scope = coupler.GetScopeInterface( EScopeInterface.SwpLowFrequencyMeasure ) as ILowFreqMeasureSwpCurrent;
            return scope != null;
        }

        /// <summary>
        /// <see cref="ICommand.ToolTipText"/>
        /// </summary>
        public override string ToolTipText {
            get {
                return "SWP get current measure";
            }
        }

        /// <summary>
        /// <see cref="ICommand.DescriptionText"/>
        /// </summary>
        public override string DescriptionText {
            get {
                return "SWP get current measure";
            }
        }

        /// <summary>
        /// <see cref="ICommand.Arborescence"/>
        /// </summary>
        public override string[] Arborescence {
            get {
                return m_arborescence;
            }
        }


        /// <summary>
        /// <see cref="ICommand.CloneWithSameArgs"/>
        /// </summary>
        public override IScriptCommand CloneWithSameArgs() {
            // The command has no settings of its own, so the copy is a plain new instance.
            CRSwpCurrentMeasure command = new CRSwpCurrentMeasure();

            return command;
        }


        /// <summary>
        /// <see cref="CAbstractCommand.ExecuteNative"/>
        /// </summary>
        public override void ExecuteNative( MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent ) {
            base.ExecuteNative( coupler, args, parent );

            // Direct cast, unlike Exists: a coupler without this scope interface fails here.
            ILowFreqMeasureSwpCurrent swpProtocol = (ILowFreqMeasureSwpCurrent)coupler.GetScopeInterface(EScopeInterface.SwpLowFrequencyMeasure); 

            // Get Result
            SSwpCurrentMeasurementResult res = swpProtocol.GetMeasurements();
            
            // When the result compares equal to null, only "No result" is written and the figures
            // below are skipped.
            if (res.Equals(null)) 
            {
                Result.AppendLine("No result");
                return;
            }

            Result.AppendLine(string.Format("Nb samples: {0}", res.SampleNb));
            // The "# ### ##0" format groups digits in threes separated by spaces, so an average of
            // 1234567 prints as "1 234 567". Minimum and maximum use the same format.
            Result.AppendLine(string.Format("Load Modulation Amplitude: Avg ={0} nA", res.Average.ToString("# ### ##0")));
            Result.AppendLine(string.Format("Min ={0} nA", res.Minimum.ToString("# ### ##0")));
            Result.AppendLine(string.Format("Max ={0} nA", res.Maximum.ToString("# ### ##0")));


        }
    }
}
