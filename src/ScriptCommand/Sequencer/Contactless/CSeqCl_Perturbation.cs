using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    /// <summary>
    ///  Ergonomic class for the action Perturbation for ContactLess sequencer (Add (Configure) -> Add Type A -> Perturbation)
    /// </summary>
    public class CSeqCl_Perturbation : CSeqCl_CommandBase, IScriptSequence
    {
        readonly CClParityError m_parityError;
        readonly string[] m_arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Type A", "Parity Error" };

        /// <summary>Initializes a new instance of the <see cref="CSeqCl_Perturbation" /> class.</summary>
        public CSeqCl_Perturbation()
        {
            // Binds to the connected coupler when one exists, otherwise an unbound parameter is
            // used.
            if (CScriptPlugin.Coupler != null)
            {
                m_parityError = new CClParityError(CScriptPlugin.Coupler);
            }
            else
            {
                m_parityError = new CClParityError();
            }

            m_parityError.PropertyChanged += parameter_PropertyChanged;
        }


        /// <summary>Gets or sets the ParityErrorValue (byte number).</summary>
        /// <value>The perturbation value.</value>
        /// <overloadsummary>Gets or sets the perturbation.</overloadsummary>
        [XmlElement]
        public CClParityError ParityError
        {
            get
            {
                return m_parityError;
            }

            set
            {
                // Only the byte number is copied into the readonly instance; a null value is
                // ignored.
                if (m_parityError != null && value != null)
                {
                    m_parityError.ParameterValue = value.ParameterValue;
                }
            }
        }

        /// <summary>Gets the default name.</summary>
        /// <value>The name of the default.</value>        
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Parity Error"; }
        }

        /// <summary>Gets the in parameter.</summary>        
        /// <value>The in parameter.</value>        
        [XmlIgnore]
        public override string InParameter
        {
            get { return "Byte Nb: " + m_parityError.ParameterValue; }
        }

        /// <summary>Gets the properties.</summary>
        /// <returns>List of PropertyField items containing the Pertubation properties.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The range and step come from the parameter object itself rather than fixed numbers
            // as in the pause commands.
            return new List<PropertyField>
            {
                new NumericUpDownField("Parity Error on Byte", "Defines the number of the byte to corrupt in the next frame that will be sent. Only one byte of the frame can be assigned.", PropertyHelper<CSeqCl_Perturbation>.GetProperty<int>(t => t.ParityError.ParameterValue), FieldType.NumericUpDown, ParityError.Mini, ParityError.Maxi, this, ParityError)
                {
                    Step = ParityError.Step
                }
            };
        }

        /// <summary>Determines whether perturbation action exists within the specified coupler.</summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>True if can add perturbation action, false otherwise</returns>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.ParityError);
        }

        /// <summary>Gets the tool tip for the specified command.</summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get { return "Perturbation"; }
        }

        /// <summary>Gets the description for the specified command.</summary>
        /// <value>The description.</value>
        public override string DescriptionText
        {
            get { return "Defines the number of the byte to corrupt in the next frame that will be sent. Only one byte of the frame can be assigned."; }
        }

        /// <summary>Gets the arborescence.</summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence
        {
            get
            {
                return m_arborescence;
            }
        }

        /// <summary>Clones with same args.</summary>
        /// <returns>The same command with same parameters.</returns>        
        public override IScriptCommand CloneWithSameArgs()
        {
            // Copy is used on the new instance's own parameter, so the clone keeps its coupler
            // binding and does not share the object.
            var pertubation = new CSeqCl_Perturbation();
            pertubation.ParityError.Copy(ParityError);
            return pertubation;
        }

        /// <summary>Executes native command.</summary>
        /// <param name="coupler">The current coupler to perform the command with.</param>
        /// <param name="args">The scenario arguments.</param>
        /// <param name="parent">The scenario engine.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(m_parityError, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
