using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.R14443
{
    /// <summary>
    /// CID / NAD change command
    /// </summary>
    public class CR14443_ChangeCidNad : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// The first entry keeps its trailing spaces, so it must match the other ISO14443 commands
        /// exactly to land in the same recorder tab.
        /// </summary>
        private readonly string[] _arborescence = new[] { "ISO14443    ", "CID / NAD" };

        private bool _cid;
        private bool _nad;

        #region Constructor
        /// <summary>
        /// New commands start with both CID and NAD enabled, matching the card-supported default
        /// described in DescriptionText.
        /// </summary>
        public CR14443_ChangeCidNad()
        {
            Cid = true;
            Nad = true;
        }

        /// <summary>
        /// A null source leaves the fields at false, not at the true defaults, because this
        /// constructor does not chain to the parameterless one.
        /// </summary>
        public CR14443_ChangeCidNad(CR14443_ChangeCidNad toClone)
        {
            if (toClone == null) return;
            Cid = toClone.Cid;
            Nad = toClone.Nad;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the name of the command as displayed in command list
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // The tab label is trimmed here, so the displayed name reads "ISO14443:CID / NAD"
                // without the padding used in Arborescence.
                return  "ISO14443    ".Trim() + ":CID / NAD";
            }
        }

        /// <summary>
        /// Returns the input parameters of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                var param = string.Empty;

                // The summary always lists CID before NAD, for example "CID: enable - NAD:
                // disable".
                if (Cid) param += "CID: enable - ";
                else param += "CID: disable - ";
                if (Nad) param += "NAD: enable";
                else  param += "NAD: disable";
                return param;
            }
        }

        /// <summary>
        /// Returns the output parameters of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get 
            {
                var param = string.Empty;
                return param;
            }
        }
        /// <summary>
        /// Type of the Command : Smart Card or Contactless, ...
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;

            }
        }

        [XmlElement]
        public bool Cid
        {
            get { return _cid; }
            set
            {
                // The change event is raised only on a real change, so assigning the same value
                // during cloning or deserialization does not refresh the UI.
                if (_cid != value)
                {
                    _cid = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);

                }
            }
        }
        [XmlElement]
        public bool Nad
        {
            get { return _nad; }
            set
            {
                if (_nad != value)
                {
                    _nad = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);

                }
            }
        }

        /// <summary>
        /// Get the command tooltiptext
        /// </summary>
        public override string ToolTipText {
            get { return "CID / NAD "; }
            }
        /// <summary>
        /// Gets the description of this command.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return
                    "By default, if the card supports CID or NAD , I-Block will be transmitted with CID or NAD. Must be called after a call to MPC_SendRATS, MPC_SendRATSFree or MPC_RequestB.";
            }
        }

        /// <summary>
        /// Specifies to which tab this command should be added to during recording.
        /// </summary>
        /// <returns>Array of tab names where items should be added to</returns>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Displays the current property of this command.
        /// </summary>
        /// <returns>List of properties</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var properties = new List<PropertyField>
            {
                new CheckBoxPropertyField("enable/disable transmission CID", "Enable or disable  transmission CID.", PropertyHelper<CR14443_ChangeCidNad>.GetProperty(t => t.Cid),
                                          this, this),
                new CheckBoxPropertyField("enable/disable transmission NAD", "Enable or disable  transmission NAD.", PropertyHelper<CR14443_ChangeCidNad>.GetProperty(t => t.Nad),
                                          this, this)
                
            }; 

            return properties;
        }

        /// <summary>
        /// Exists or not this command for the current coupler
        /// </summary>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler hides the command instead of throwing.
            if (coupler == null) return false;
            // Availability is decided by Type A support, which execution uses.
            IR14443_TypeA radioA = coupler.GetProtocolInterface(EProtocolInterface.RF_14443_A) as IR14443_TypeA;
            return !(radioA == null);
        }

        /// <summary>
        /// This subclass need to define this method in a particular way
        /// 1.Don't forget to make a deepclone!
        /// 2.Don't forget to call the constructor with a clone !
        /// 
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CR14443_ChangeCidNad(this);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // The reader interface takes integer flags, so true maps to 1 and false maps to 0.
            int cid = Cid ? 1 : 0;
            int nad = Nad ? 1 : 0;
            // A direct cast: Exists offers the command only with the RF_14443_A interface.
            IR14443_TypeA radio = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.RF_14443_A);
            radio.CidSupport = cid;
            radio.NadSupport = nad;
           
        }


        #endregion
    }
}
