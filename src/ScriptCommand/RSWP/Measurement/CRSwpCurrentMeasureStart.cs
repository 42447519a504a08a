/*
 * Script command that starts an SWP current measurement on the coupler's low-frequency scope
 * interface, using the number of samples the user chose. The sample count lives in one field. A
 * numeric field limited to 1..512 edits it, InParameter shows it, the clone copies it and
 * ExecuteNative hands it to StartMeasure. CRSwpCurrentMeasure later reads the figures back through
 * the same interface.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK.Scope;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RSWP.Measurement
{

    /// <summary>
    /// Provide SWP start current measure command
    /// </summary>
    public class CRSwpCurrentMeasureStart : CAbstractCommand, IScriptCommand
    {

        /// <summary>
        /// Number of samples
        /// </summary>
        private int m_nbSamples = 10;
        /// <summary>
        /// Menu path under which the command is listed, returned unchanged by Arborescence.
        /// </summary>
        private readonly string[] _arborescence = {
            "LLC", "Measurement", "SWP start current measure"
        };
        /// <summary>
        /// Get/Set the Nb Samples
        /// </summary>
        [XmlElement]
        public int NbSamples
        {
            get
            {
                return m_nbSamples;
            }
            set
            {
                // Only a real change notifies the UI, so setting the same count again raises no
                // event.
                if ( m_nbSamples != value )
                {
                    m_nbSamples = value;
                    OnUserInterfaceDescriptionChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// <see cref="ICommand.DefaultName"/>
        /// </summary>
        [XmlIgnore]
        public override string DefaultName {
            get {
                return "SWP:Measurement:SWP start current measure"; // no localization
            }
        }

        /// <summary>
        /// <see cref="ICommand.InParameter"/>
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // A new command shows "Nb Samples: 10".
                return "Nb Samples: " + m_nbSamples;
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


        /// <summary>
        /// <see cref="ICommand.GetProperties"/>
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {

            // The UI bounds the count to 1..512. The setter itself accepts any int, for example
            // from XML.
            List<PropertyField> ret = new List<PropertyField>
                    {   
                        new NumericUpDownField("Samples Number", "Samples Number", PropertyHelper<CRSwpCurrentMeasureStart>.GetProperty(t => t.NbSamples), FieldType.NumericUpDown, 1, 512, this) 
                    };
            return ret;
        }

        public override bool Exists( MPSDK.ICoupler coupler ) {
            // A null coupler, or a scope interface that is missing or not
            // ILowFreqMeasureSwpCurrent, makes the command unavailable instead of throwing.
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
                return "SWP start current measure";
            }
        }

        /// <summary>
        /// <see cref="ICommand.DescriptionText"/>
        /// </summary>
        public override string DescriptionText {
            get {
                return "Initialize the system in order to measure the current on the SWP S2 line. Current is sampled\n" +
                      "at each logic ‘1’ bit sent by the card.";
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
        /// <see cref="ICommand.CloneWithSameArgs"/>
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Only the sample count is set on the copy, through its setter.
            CRSwpCurrentMeasureStart command = new CRSwpCurrentMeasureStart {
                NbSamples = this.NbSamples
            };

            return command;
        }


        /// <summary>
        /// <see cref="CAbstractCommand.ExecuteNative"/>
        /// </summary>
        public override void ExecuteNative( MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent ) {
            base.ExecuteNative( coupler, args, parent );

            // Direct cast, unlike Exists: a coupler without this scope interface fails here.
            ILowFreqMeasureSwpCurrent swpProtocol = (ILowFreqMeasureSwpCurrent)coupler.GetScopeInterface(EScopeInterface.SwpLowFrequencyMeasure);      
            // NbSamples is passed as it is; with the default it asks for 10 samples.
            swpProtocol.StartMeasure(NbSamples);

        }
    }
}
