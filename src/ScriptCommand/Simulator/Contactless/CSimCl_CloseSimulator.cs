using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Coupler;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    /// <summary>
    /// Script command that ends the emulation sequence opened earlier, identified by the simulator
    /// id stored in the persistent context.
    /// </summary>
    public class CSimCl_CloseSimulator : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        private readonly string[] m_arborescence = { "Card Emulation Sequencer", "Close Card Emulation Sequence" };

        #region Interface implementation IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Close Card Emulation Sequence"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            bool val = Exists(coupler, ESimAction.AddConfigure);
            if (val)
            {
                // Checked after the base Exists call, so that call must itself tolerate a null
                // coupler.
                if (coupler == null) return false;

                // DCLB couplers need only a card-emulation interface. The CardEmulationAvailable
                // check applies only to other contactless couplers.
                if (IsDCLB(coupler))
                {
                    CSC2 dclb = coupler as CSC2;
                    return (dclb != null) && (dclb.GetProtocolInterface(EProtocolInterface.SC_SIMULATOR_PICC) != null);
                }

                CouplerContactless couplerContactless = coupler as CouplerContactless;
                if ((couplerContactless == null) || !couplerContactless.CardEmulationAvailable) return false;

                IContactlessSimulator ecoupler = coupler.GetProtocolInterface(EProtocolInterface.SC_SIMULATOR_PICC) as IContactlessSimulator;
                return (ecoupler != null);
            }

            return false;
        }

        /// <summary>
        /// Return the tool tip text
        /// </summary>
        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "Close simulator"; }
        }

        /// <summary>
        /// Return the description text of the IScriptCommand
        /// </summary>
        [XmlIgnore]
        public override string DescriptionText
        {
            get { return "Close simulator"; }
        }

        /// <summary>
        /// Return the TreeView hierarchy of the IScriptCommand
        /// ex : {"ParentName", "MyName"}
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [XmlIgnore]
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Return the index of the image to use. If -1 no image is displayed into the TreeNode
        /// </summary>
        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 4; }
        }

        /// <summary>
        /// Return a clone of this script command, this clone must have the same parameters
        /// but it must be declared into the Sequencer
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var val = new CSimCl_CloseSimulator();
            return val;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="coupler">The coupler (never null)</param>
        /// <param name="args">The arguments (can be null)</param>
        /// <param name="parent">The script executor</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // With no open sequence id, the command only logs an error. The result is not marked
            // as failed.
            if (CPersistentContext.NativeSimulatorId != null)
            {
                // A direct cast, so a coupler whose simulator interface is not a
                // CContactlessSimulator throws here rather than being skipped.
                var ecoupler = (CContactlessSimulator)coupler.GetProtocolInterface(EProtocolInterface.SC_SIMULATOR_PICC);
                ecoupler.CloseSimulatorAndChannel(CPersistentContext.NativeSimulatorId.Value);
            }
            else
            {
                Result.AppendLine("ERR: Sequence not open");
            }

            // The id is cleared on both paths, so a second close reports "Sequence not open".
            CPersistentContext.NativeSimulatorId = null;
        }

        #endregion
    }
}
