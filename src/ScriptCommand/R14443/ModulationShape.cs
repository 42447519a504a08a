/*
 * Loads a custom modulation waveform, held in a signal-generation Setup, into the coupler's ISO
 * 14443 interface. The setup is edited through a waveform-library view model built in
 * GetProperties, and the view model pushes each newly selected setup back into Setup through its
 * SetupChanged event. At run time the setup's edge lists and their lengths are sent to the
 * coupler. The pause time is converted to an integer and applied as a Type B pause width or an ISO
 * 15693 vicinity pause width, depending on the setup's card type.
 */
using System;
using System.Collections.Generic;
using MPSDK;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.R14443
{
    /// ModulationShape Command
    public class ModulationShape : CAbstractCommand, IScriptCommand
    {
        #region members

        /// <summary>
        /// Holds the view model created by the most recent GetProperties call, which
        /// _vm_SetupChanged reads the selected setup from.
        /// </summary>
        private LanraRa.ViewModels.WaveformLibraryViewModel _vm = null;

        private readonly string[] _arborescence = new[]
                                                     {
                                                         "Contactless Common",                                                         
                                                         "Modulation Shape"
                                                     };

        #endregion
        

        #region Constructors
        /// <summary>
        /// A new command starts with a fresh default Setup, so InParameter and ExecuteNative can
        /// read it without a null check.
        /// </summary>
        public ModulationShape()
        {
            Setup = new MPSDK.SignalGeneration.Setup();
        }
        #endregion

        public override string DefaultName
        {
            get { return ("Contactless Common".Trim()) + ":Modulation Shape"; }
        }

        public override string InParameter
        {
            get
            {
                return "Modulation shape: " + Setup.Name; 
            }
        }

        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ToolTipText
        {
            get
            {
                return "Load the sequence of values that will be applied to the converter in order to create the modulation falling and the rising edges.";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Load the sequence of values that will be applied to the converter in order to create the modulation falling and the rising edges." + @"
The waveform is applied when the command ""Select Modulation Generation"" with Mode = ""Customizable"" is called.
Note: the waveform will be set to default value whenever the command ""Force Card Type"" is called. It is therefore required to perform a call of ""Modulation Shape"" after each ""Force Card Type"" command to generate the custom waveform.
 (NB: a Force Card Type is also called if needed in the first protocol command (e.g. REQA/REQB).)";
            }
        }
         
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public MPSDK.SignalGeneration.Setup Setup { get; set; }

        /// <summary>
        /// The clone gets its own copy of the Setup through ToClone, so editing the clone's
        /// waveform does not change this command.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            ModulationShape opSetPpsNfcB = new ModulationShape()
            {
               Setup = this.Setup.ToClone()
            };

            return opSetPpsNfcB;
        }

        /// <summary>
        /// Returns false for a null coupler or one that is not contactless; otherwise it depends on
        /// the coupler's modulation-shape measurement flag.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            MPSDK.Coupler.CouplerType.CouplerContactless couplerContactless = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            // Protocol handle by the coupler
            if (couplerContactless == null)
                return false;
            return couplerContactless.MeasurementFeatureSupported.ModulationShapeAvalaible;
        }
        

        /// <summary>
        /// Creates a new view model on the current Setup and subscribes to it, so each call to
        /// GetProperties replaces _vm.
        /// </summary>
        private LanraRa.ViewModels.Interfaces.IParameterViewModel BuildInterface()
        {
            this._vm = new LanraRa.ViewModels.WaveformLibraryViewModel(this.Setup);
            this._vm.SetupChanged += new EventHandler(_vm_SetupChanged);

            return this._vm;
        }



        /// <summary>
        /// Copies the view model's selected setup into the command so that InParameter and
        /// ExecuteNative use the user's selection.
        /// </summary>
        private void _vm_SetupChanged(object sender, EventArgs e)
        {
            this.Setup = this._vm.SelectedSetup;
        }

        public override IEnumerable<LanraRa.ScriptCommand.PropertyParameters.PropertyField> GetProperties()
        {
            return new List<LanraRa.ScriptCommand.PropertyParameters.PropertyField>
            {
                    new LanraRa.ScriptCommand.PropertyParameters.CustomPropertyField(this.BuildInterface(), this)
            };
        }


        /// <summary>
        /// Builds a space-separated list in which every value is preceded by a space, so [10, 20]
        /// becomes " 10 20" and an empty list becomes an empty string.
        /// </summary>
        private string ListToString(List<int> points)
        {
            string string_output = string.Empty;
            foreach (int point in points)
            {
                string_output = string_output + " " + point;
            }
            return string_output;
        }


        /// <see cref="CAbstractCommand.ExecuteNative"/>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            if (coupler == null)
                return;
            // The Type A protocol interface is requested but used through the more general IR14443
            // type.
            IR14443 r14443 = coupler.GetProtocolInterface(EProtocolInterface.Iso14443_TypeA) as IR14443;
            if (r14443 == null)
            {
                throw new Exception("This coupler is not able to Selected Modulation Generation");
            }


            // Multiplies the pause time by 10^9 and rounds with Convert.ToInt32. For example, 3e-6
            // gives 3000, and 1e-7 gives 100.
            int pause_time = Convert.ToInt32(this.Setup.WaveshapeReturnConfiguration.PauseTime * 1000000000);
            string STMappingRisingEdge = ListToString(this.Setup.WaveshapeReturnConfiguration.FallingEdge);
            string STMappingFallingEdge = ListToString(this.Setup.WaveshapeReturnConfiguration.RisingEdge);

            // Sends the number of values in each edge list followed by the two space-separated
            // value strings built above.
            r14443.SetModulationShape(this.Setup.WaveshapeReturnConfiguration.FallingEdge.Count, this.Setup.WaveshapeReturnConfiguration.RisingEdge.Count, STMappingRisingEdge, STMappingFallingEdge);


            // The pause width is applied only for Type B setups, and only when the converted value
            // is between 99 and 4500 inclusive; other values leave the coupler's pause width
            // unchanged.
            if ((this.Setup.CardType == MPSDK.MPCom.Enumeration.ContactLess.EClCardType.ClTypeB) &&
                (pause_time >= 99) && 
                (pause_time <= 4500)
                )
            {
                r14443.SetPauseWidth(pause_time);
            }


            // The ISO 15693 interface is requested with a direct cast and used only when the setup
            // targets a vicinity card.
            IR15693 r15693 = (IR15693)coupler.GetProtocolInterface(EProtocolInterface.Iso15693);
            if (this.Setup.CardType == MPSDK.MPCom.Enumeration.ContactLess.EClCardType.ISO15693_VICINITY)
            {
                r15693.SetPauseWidthVicinity(pause_time);
            }
        }
    }
}
