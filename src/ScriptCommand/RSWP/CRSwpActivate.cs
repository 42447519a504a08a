/*
 * Wraps the SWP activation step as a script command, using the IRSwp protocol object taken from
 * the coupler. The name, tooltip, description, category path and icon are fixed values, and the
 * command takes and returns no parameters. Exists makes the command available only when the
 * coupler exposes an IRSwp. ExecuteNative runs the base step, flushes both directions, and then
 * activates.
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
    /// Command used to configure and activate VCCx, IOx and RST if any
    /// </summary>
    public class CRSwpActivate : CAbstractCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Category path returned by Arborescence; the same readonly array instance is handed to
        /// every caller.
        /// </summary>
        private readonly string[] _arborescence = { "LLC", "SWP (low level)", "Activate" };
        #endregion

        #region Properties
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Builds the SWP module label from CModules, followed by a colon and "Activate".
                return String.Format("{0}:{1}", CModules.SWP, "Activate");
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
        /// A null coupler gives false. The "as" cast turns any protocol object that is not an IRSwp
        /// into null, so true means an IRSwp is present.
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
                return "Activate SWP interface";
            }
        }
        #endregion

        #region DescriptionText

        public override string DescriptionText
        {
            get
            {
                return "Power up the card and activate the SWP interface. If VCC was not established, this command will set VCC before activating SWIO line.";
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
                return 1;
            }
        }

        #endregion

        #region Clone

        public override IScriptCommand CloneWithSameArgs()
        {
            // The command has no arguments of its own, so the clone copies just Name and
            // ExpectedReturnCode.
            var clone = new CRSwpActivate
                           {
                               ExpectedReturnCode = ExpectedReturnCode,
                               Name = Name
                           };
            return clone;
        }
        #endregion

        #region Execution

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This is a direct cast, so a protocol object of another type throws
            // InvalidCastException here instead of being skipped as in Exists.
            IRSwp swp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.SWP);
            try
            {
                // Flushes both directions before activation so that no data left over from earlier
                // traffic is still pending.
                swp.Flush(ESwpFlushFlag.BOTHDIR);
            }
            finally
            {
                // Placed in finally so activation is still attempted when the flush throws. The
                // flush exception then propagates once Activate returns.
                swp.Activate();
            }
        }


        #endregion

        #endregion
    }
}
