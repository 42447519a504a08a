/*
 * Wraps SWP deactivation and card power-off as a script command with no parameters, using the
 * coupler's IRSwp. Exists makes the command available only when that interface exists.
 * ExecuteNative deactivates first and only then flushes both directions, swallowing any flush
 * failure so that the flush never changes the outcome of a deactivation that succeeded.
 */
using System;
using System.Xml.Serialization;

using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Bases;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RSWP
{
    /// <summary>
    /// Deactivate VCCx, IOx and RST if any
    /// </summary>
    public class CRSwpDeactivate : CAbstractCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Category path returned by Arborescence; the same array instance is shared across calls.
        /// </summary>
        private readonly string[] _arborescence = { "LLC", "SWP (low level)", "Deactivate" };
        #endregion

        #region Properties
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return String.Format("{0}:{1}", CModules.SWP, "Deactivate");
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region IScriptCommand Members
        
        #region Exists
        /// <summary>
        /// A null coupler gives false. The "as" cast yields null for a protocol object that is not
        /// an IRSwp, so true means deactivation can run.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.SWP) as IRSwp;
            return protocol != null;
        }

        #endregion

        #region ToolTipText

        public override string ToolTipText
        {
            get
            {
                return "Deactivate SWP interface";
            }
        }
        #endregion

        #region DescriptionText

        public override string DescriptionText
        {
            get
            {
                return "Deactivate the SWP interface and power off the card.";
            }
        }
        #endregion

        #region Arborescence

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion
        
        #region ImageIndex

        [XmlIgnore]
        public override int ImageIndex
        {
            get
            {
                // Icon index 2, where the activate command uses 1.
                return 2;
            }
        }

        #endregion

        #region Clone

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only Name and ExpectedReturnCode exist to copy, since the command carries no
            // arguments.
            var clone = new CRSwpDeactivate
                           {
                               Name = Name,
                               ExpectedReturnCode = ExpectedReturnCode
                           };
            return clone;
        }
        #endregion

        #region Execution

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This is a direct cast, so a protocol object that is not an IRSwp throws
            // InvalidCastException.
            IRSwp swp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.SWP);
            // Deactivate runs before the flush. If it throws, the flush is skipped and the
            // exception propagates to the caller.
            swp.Deactivate();

            try
            {
                // The bare catch swallows every exception type raised by the flush, so the
                // command's result depends only on Deactivate.
                swp.Flush(ESwpFlushFlag.BOTHDIR);
            }
            catch
            {
                // Flush failures are ignored
            }
        }


        #endregion

        #endregion
    }
}
