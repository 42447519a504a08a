using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.Miscellaneous
{
    /// <summary>
    /// Reads the card status from the coupler and fails when it differs from the expected status.
    /// </summary>
    public class CRCardDetect : CAbstractCommand, IScriptCommand
    {
        #region Fields

        private readonly string[] _arborescence = { "Card Detect" };

        ECardStatus _cardStatus = ECardStatus.Present;

        #endregion Fields

        #region Properties substitution

        /// <summary>
        /// Status of card expected
        /// </summary>
        /// <value>The card status.</value>
        [XmlElement]
        public ECardStatus CardStatus
        {
            get { return _cardStatus; }
            set
            {
                _cardStatus = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Get Name of the command
        /// </summary>
        /// <value>The default name.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Card Detect"; }
        }

        /// <summary>
        /// Gets  In parameters
        /// </summary>
        /// <value>The in parameter.</value>
        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets  Out Parameter
        /// </summary>
        /// <value>The out parameter.</value>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return _cardStatus.ToString(); }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var list = new List<PropertyField>();
            var statusNames = Enum.GetNames(typeof(ECardStatus));

            var propertyCardStatus = new ComboBoxPropertyField("Status", "Expected card status.", PropertyHelper<CRCardDetect>.GetProperty(t => t.CardStatus), this)
            {
                PossibleValues = (from t in statusNames.ToList()
                                  select t).ToDictionary(t => t, t => Enum.Parse(typeof(ECardStatus), t)),
                DefaultValue = CardStatus.ToString()
            };
            list.Add(propertyCardStatus);

            return list;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RCardDetect) as IRCardDetect;
            return protocol != null;
        }

        /// <summary>
        /// Gets tool tip
        /// </summary>
        /// <value>ToolTipText</value>
        public override string ToolTipText
        {
            get { return "Get the status of the card."; }
        }

        /// <summary>
        /// Gets description
        /// </summary>
        /// <value>DescriptionText</value>
        public override string DescriptionText
        {
            get { return "Check the status of the card (absent or present)"; }
        }

        /// <summary>
        /// Gets tree display map for the menu
        /// </summary>
        /// <value>Arborescence member </value>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion Properties substitution

        #region Public methods

        /// <summary>
        /// Replication of the current command with esentially the same arguments
        /// </summary>
        /// <returns>IScriptCommand.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Sets the field directly, so the clone raises no description change event.
            var clone = new CRCardDetect { Name = Name, ExpectedReturnCode = ExpectedReturnCode, _cardStatus = _cardStatus };


            return clone;
        }

        #endregion Public methods

        #region Other methods

        /// <summary>
        /// Called when [command execute].
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">Arguments used to perform the methods</param>
        /// <param name="parent"> </param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // by forward instruction base class
            base.ExecuteNative(coupler, args, parent);

            // Direct cast; Exists should have returned true first, otherwise protocol is null and
            // Status throws.
            var protocol = (IRCardDetect)coupler.GetProtocolInterface(EProtocolInterface.RCardDetect);

            var status = protocol.Status;

            if (status == ECardStatus.Absent)
                Result.AppendLine("Card absent");

            if (status == ECardStatus.Present)
                Result.AppendLine("Card present");


            // Any status other than the expected one fails, including values that are neither
            // Absent nor Present and so add no line above.
            if (status != _cardStatus)
                throw new CMPException(EErrorCode.UnknowEMVCardStatus, "", "", null);
        }

        #endregion Other methods
    }
}
