/*
 * Stops any RF perturbation currently running on a contactless coupler. The command takes no input
 * and produces no output. It is offered only when the coupler is contactless and reports RF
 * perturbation support. Executing it calls CancelRfPerturbation on the coupler's misc protocol
 * interface.
 */
#region

using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
#endregion
namespace LanraRa.ScriptCommand.RfPerturbation
{
    public class CancelRfPerturbation : Bases.CAbstractCommand, Interfaces.IScriptCommand
    {
        /// <summary>
        /// Tab and the overridable Eol are protected, so derived classes can use them.
        /// </summary>
        protected const string Tab = "\t";

        private readonly string[] _arborescence = { "RF Perturbations", "Cancel Perturbation" };

        protected virtual string Eol
        {
            get { return System.Environment.NewLine; }
        }
        #region Overrides

        [XmlIgnore]
        public override Bases.EScriptCommandType ScriptCommandType
        {
            get { return Bases.EScriptCommandType.ScriptContactLessCommand; }
        }
        [XmlIgnore]
        public override string DefaultName
        {
            // The literal has no surrounding spaces, so the result is "RF Perturbations:Cancel
            // Perturbation".
            get { return "RF Perturbations:" + "Cancel Perturbation".Trim(); }
        }
        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            // Requires both a contactless coupler and its RfPerturbationsAvailable flag.
            var cl = coupler as CouplerContactless;
            return cl != null && cl.RfPerturbationsAvailable;
        }

        public override string ToolTipText { get { return "Cancel RF perturbation"; } }
        public override string DescriptionText { get { return "Cancel the current RF perturbation, if any."; } }
        public override string[] Arborescence { get { return _arborescence; } }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 1; }
        }

        public override Interfaces.IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CancelRfPerturbation
            {
                Name = this.Name,
                ExpectedReturnCode = this.ExpectedReturnCode
            };
            return cloned;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Asks the coupler for the misc interface and casts it with "as" to CRMisc.
            var mi = coupler.GetProtocolInterface(EProtocolInterface.cCRmisc) as CRMisc;
            mi.CancelRfPerturbation();
        }

        #endregion

    }
}
