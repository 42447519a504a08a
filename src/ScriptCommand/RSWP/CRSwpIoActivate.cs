/*
 * Wraps the step that puts the SWIO line into its suspended state as a script command, leaving VCC
 * and RST as they were. The command has fixed display text and no parameters. Exists checks that
 * the coupler offers an IRSwp. ExecuteNative makes a single IoActivate call after the base step,
 * with no flush around it.
 */
using System;
using System.Xml.Serialization;

using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Bases;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.RSWP
{
    /// <summary>
    /// Set SWIO into Suspended state and let VCC and RST as they are
    /// </summary>
    public class CRSwpIoActivate : CAbstractCommand, IScriptCommand
    {
        #region Fields

        /// <summary>
        /// Category path returned by Arborescence, shared across calls.
        /// </summary>
        private readonly string[] _arborescence = { "LLC", "SWP (low level)", "IO Activate" };
        #endregion

        #region Properties
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return String.Format("{0}:{1}", CModules.SWP, "IO Activate");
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
        /// A null coupler, or a protocol object that the "as" cast cannot turn into IRSwp, gives
        /// false.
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
                return "SWP IO Activate";
            }
        }
        #endregion

        #region DescriptionText

        public override string DescriptionText
        {
            get
            {
                return "Put the SWIO line into Suspend state. Let other pins in their previous state.";
            }
        }
        #endregion

        #region Arborescence

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion
       
        #region Clone

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies Name and ExpectedReturnCode, the only settable values this command uses.
            var clone = new CRSwpIoActivate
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

            // This is a direct cast, so another protocol type throws InvalidCastException here.
            IRSwp swp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.SWP);
            // Only the SWIO line is changed, and no flush happens first, unlike the full activate
            // command.
            swp.IoActivate();
        }


        #endregion

        #endregion
    }
}
