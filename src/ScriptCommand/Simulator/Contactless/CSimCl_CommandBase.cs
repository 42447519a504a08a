/*
 * Shared base for contactless card-emulation script commands. It reports the command type, decides
 * whether a command is available on a coupler, and queues an action into the open emulation
 * sequence. Exists first checks for a DCLB-licensed coupler, then falls back to the contactless
 * simulator's list of available commands. ExecuteNative needs CPersistentContext.NativeSimulatorId
 * to be set beforehand.
 */
using System;
using System.Xml.Serialization;

using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;

using MPSDK;
using MPSDK.Coupler;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless;


namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public abstract class CSimCl_CommandBase : CAbstractCommand
    {
        #region Members
        protected const string ActionTokenName = "ACTION";
        #endregion

        #region Functions
        /// <summary>
        /// True only for a CSC2 coupler that has the Simulator_22 interface and holds the DCLB
        /// license.
        /// </summary>
        protected static bool IsDCLB(ICoupler coupler)
        {
            var c2 = coupler as CSC2;
            return c2 != null && c2.GetProtocolInterface(EProtocolInterface.Simulator_22) != null && c2.GetLicenses().Contains(CLicense.LICENSE_DCLB);
        }
        #endregion

        #region Script Command
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }
        #endregion

        #region INSCommand

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }


        /// <summary>
        /// Turns any action property change into a user-interface description change with empty
        /// arguments.
        /// </summary>
        protected void parameter_PropertyChanged(object sender, EventArgs e)
        {
            OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }

        protected bool Exists(ICoupler coupler, ESimAction commandType)
        {
            if (coupler == null)
            {
                return false;
            }

            // A DCLB coupler accepts every command except DoGuardTime without consulting any
            // command list.
            if (IsDCLB(coupler))
            {
                if (commandType == ESimAction.DoGuardTime)
                {
                    return false;
                }
                // The suffix is added only while the first entry is exactly "Card Emulation
                // Sequencer", so repeated calls add it once per array.
                if (Arborescence[0] == "Card Emulation Sequencer")
                {
                    Arborescence[0] += " (DCLB)";
                }
                return true;
            }

            var couplerType = coupler as CouplerContactless;
            if (couplerType == null || !couplerType.CardEmulationAvailable)
            {
                return false;
            }
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.Simulator_22) as IContactlessSimulator;

            return (protocol != null && protocol.AvailableCommands != null && protocol.AvailableCommands.Contains(commandType));
        }

        #endregion

        #region Native methods

        protected bool ExecuteNative(ISimulatorAction action, ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            bool passed = true;
            
            // Without an open emulation sequence, the error is recorded in the result and nothing
            // is queued.
            if (CPersistentContext.NativeSimulatorId == null)
            {
                Result.AppendLineError("Card emulation sequence not open");
                passed = false;
            }
            else
            {
                // Hard cast: once a sequence is open, the coupler is expected to expose the
                // contactless simulator interface.
                var cardEmul = (IContactlessSimulator)coupler.GetProtocolInterface(EProtocolInterface.Simulator_22);
                cardEmul.AddToSimulator((int)(CPersistentContext.NativeSimulatorId), action);
            }
            return passed;
        }

        protected string NAME_TAB = "        ";

        #endregion
    }
}
