namespace LanraRa.ScriptCommand.R14443
{
    using System;
    using System.Xml.Serialization;
    using LanraRa.BusinessObjects;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using MPSDK;
    using MPSDK.Protocol;
    
    /// <summary>
    /// Class to deselect after sucessfully completing the EMV transaction.
    /// </summary>
    [Serializable]
    public class CR14443_Deselect : CAbstractCommand,IScriptCommand
    {
        /// <summary>
        /// The trailing spaces stay in the tree path; DefaultName trims them so the display name is
        /// "ISO14443:Deselect".
        /// </summary>
        private readonly string[] _arborescence = {"ISO14443    ", "Deselect"};
        #region Properties
        /// <summary>
        /// Returns a value indicating the script command type, wich is one of the values defined in the enumerartion
        /// </summary>
        /// <seealso cref="EScriptCommandType">Enumerator of script command type</seealso>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        /// <summary>
        /// Name for each Button
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO14443    ".Trim() + ":Deselect";
            }
        }

        /// <summary>
        /// Returns the IN parameter of the script command
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the OUT parameter of the script command
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the visibility value of the script command
        /// </summary>
        [XmlIgnore]
        public override bool Visible
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region IScriptCommand Members

        /// <summary>
        /// Check whether protocol exists for selection.
        /// </summary>
        /// <param name="coupler">Reference,especially to link to MP500 </param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RF_TYPE_A) as IR14443_TypeA;

            if (protocol == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Return the ToolTipText of this command
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Deselect";
            }
        }

        /// <summary>
        /// Return the text description of this command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "A card in ACTIVE state will enter the HALT state if it receives DESELECT sequence.";
            }
        }

        /// <summary>
        /// Return the arborescence of this command
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// Clone this instance exactly the same
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Deselect has no settings of its own, so a clone needs only the name and the expected
            // return code.
            var cloneCommand = new CR14443_Deselect
                                {
                                    Name = Name,
                                    ExpectedReturnCode = ExpectedReturnCode
                                };

            return cloneCommand;
        }

        /// <summary>
        /// Execute the native function.
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"></param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base ExecuteNative runs first, and only after it does the call reach the
            // coupler.
            base.ExecuteNative(coupler, args, parent);

            // A direct cast is used here, so a coupler with no type A interface fails here; Exists
            // is the check that returns false for it.
            var iRf = (IR14443_TypeA) coupler.GetProtocolInterface(EProtocolInterface.RF_TYPE_A);
            
            // This sends the deselect sequence on the type A interface.
            iRf.DeselectSequence();
        }
        #endregion
    }
}
