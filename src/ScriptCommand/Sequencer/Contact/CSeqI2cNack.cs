/*
 * Defines a sequencer script command that adds an I²C NACK perturbation to a sequence. The command
 * owns one CPerturbationI2cNack, built in its constructor and exposed for XML serialization. When
 * run, it hands that object to the inherited ExecuteNativeCommand. Support is checked against the
 * PERTURBATION_I2C_FORCE_NACK sequence action.
 */
using System;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    /// <summary>
    ///   Seq NACK command
    /// </summary>
    [Serializable]
    public class CSeqI2cNack : CSeqCommandBase
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and never replaced, so the property-changed subscription
        /// made there stays attached for the command's whole lifetime.
        /// </summary>
        private readonly CPerturbationI2cNack _action;
        private readonly string[] _arborescence = new[]
                                                  {
                                                      "Sequencer",
                                                      "Add (Perturbation)",
                                                      "I²C",
                                                      "NACK transmission",
                                                  };

        #endregion

        public CSeqI2cNack()
        {
            _action = new CPerturbationI2cNack();
            // Routes the action's property changes to the inherited parameter_PropertyChanged
            // handler.
            _action.PropertyChanged += parameter_PropertyChanged;
        }

        #region Members

        /// <summary>
        ///   I2C NACK class.
        /// </summary>
        [XmlElement]
        public CPerturbationI2cNack I2cNack
        {
            // The getter returns the instance built in the constructor; the setter below ignores
            // what it is given, so an assignment never swaps this object.
            get { return _action; }
            set { }
        }

        #endregion

        #region Overrides

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        I²C NACK transmission"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Nothing more to clone than empty. 
            return new CSeqI2cNack();
        }

        /// <summary>
        ///   Checks if core supports the sequence
        /// </summary>
        /// <param name="coupler">Coupler interface</param>
        /// <returns>true if sequence is recognized</returns>
        public override bool Exists(ICoupler coupler)
        {
            // Delegates to the inherited overload with this command's sequence action code.
            return Exists(coupler, ESeqAction.PERTURBATION_I2C_FORCE_NACK);
        }

        /// <example>Send an I2C NACK condition</example>
        public override string ToolTipText
        {
            get { return "Send an I²C NACK condition"; }
        }

        /// <example>Send an I2C NACK condition</example>
        public override string DescriptionText
        {
            get { return "Send an I²C NACK condition"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        #region Methods

        public override void ExecuteNative(
            ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base step runs first. Only a false return from ExecuteNativeCommand marks the
            // result as failed; any other state of Result is left as the base set it.
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(_action, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
