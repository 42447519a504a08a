using System;
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPSDK.SmartCard.P14443_3.TypeVicinity;


namespace LanraRa.ScriptCommand.R15693
{
    /// <summary>
    /// Sends a Lock Single Block command
    /// </summary>
    public class CR15693_LockSingleBlock : AbstractVicinityCommand
    {
        #region Fields
        string _data;

        int _blockNumber;

        /// <summary>
        /// ForceExtendedLock Property Field
        /// </summary>
        CheckBoxPropertyField _forceExtendedLockField;
        bool _forceExtendedLock;


        /// <summary>
        /// Inits the arborescence.
        /// </summary>
        private readonly string[] _arborescence =
            new[] { "ISO15693", "Procotol", "Lock Single Block" };
        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public CR15693_LockSingleBlock()
        {
            BlockNumber = 0;
            ForceExtendedLock = false;
        }

        /// <summary>
        /// Constructor for A CloneWithSameArgs
        /// </summary>
        /// <param name="toClone">the object to clone</param>
        private CR15693_LockSingleBlock(CR15693_LockSingleBlock toClone)
            : base(toClone)
        {
            // With a null source, only the base state is kept.
            if (toClone == null) return;
            BlockNumber = toClone.BlockNumber;
            ForceExtendedLock = toClone.ForceExtendedLock;
            // The base flags and expected error code are copied so the clone sends an identical
            // request.
            ExpectedViccErrorCode = toClone.ExpectedViccErrorCode;
            SelectFlag = toClone.SelectFlag;
            AddressFlag = toClone.AddressFlag;
            OptionFlag = toClone.OptionFlag;

        }
        #endregion

        #region Public Properties




        /// <summary>
        /// The Block number to be locked. 
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int BlockNumber
        {
            get
            {
                return _blockNumber;
            }
            set
            {
                if (_blockNumber != value)
                {
                    _blockNumber = value;
                    if (_forceExtendedLockField != null)
                    {
                        // The field exists only after GetSpecificProperties has run, so changes
                        // made before that do not touch the UI.
                        _forceExtendedLockField.Enable = _blockNumber < 256;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Indicates that the extended lock command shall be used even if the block number is lower than 256.
        /// Useful to check that the tag correctly processes these two commands.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public bool ForceExtendedLock
        {
            get
            {
                return _forceExtendedLock;
            }
            set
            {
                if (_forceExtendedLock != value)
                {
                    _forceExtendedLock = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Inherited Properties

        /// <summary>
        /// Displayable string for Option Flag property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OptionFlagDescription
        {
            get { return "The Option Flag in the Write and Lock commands is used to send an EOF after at least 10ms and no later than 20ms after transmitting the command. The VICC shall answer only after the EOF."; }
        }

        /// <summary>
        /// The type of the command
        /// </summary>
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        /// <summary>
        /// The default name of the command
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO15693" + ":" + "Lock Single Block";
            }
        }
        /// <summary>
        /// In Paramter as a displyable string
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                string str = "Block Number = " + BlockNumber;
                // This matches the condition in Execute so the displayed description names the
                // command actually sent.
                if (ForceExtendedLock || BlockNumber > 255)
                {
                    str += " using Extended Lock Single Block";
                }
                str += "\r\n" + base.InParameter;
                return str;

            }
        }
        /// <summary>
        /// Out Paramter as a displyable string
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string str = string.Empty;
                return str;
            }
        }


       
        /// <summary>
        /// Check whether ICoupler is able to execute the command or not.
        /// </summary>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            var couplerContactless = coupler as CouplerContactless;
            return couplerContactless != null && couplerContactless.ProtocolVicinityFeatureSupported.HighLevelCommands;
        }

        /// <summary>
        /// The tool tip text of the command
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Send a Lock Single Block command or Extended Lock Single Block command (T5T: (EXTENDED_)LOCK_SINGLE_BLOCK_REQ)";
            }
        }

        /// <summary>
        /// The description text of the command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Send the Lock Single Block or Extended Lock Single Block command to lock a block from block 0 to block 65535.\r\n"
                    + "Warning: The Lock command will set the block in Read Only. No Write command will be possible for the locked blocks.\r\n" +
                    "Command name NFC Forum Type 5 Tag specification: LOCK_SINGLE_BLOCK_REQ or EXTENDED_LOCK_SINGLE_BLOCK_REQ.";
            }
        }

        /// <summary>
        /// Returns the path of the command in the explorer view
        /// </summary>
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }
        #endregion


        #region Property Field handling

        /// <summary>
        /// Return the specific properties of the command
        /// </summary>
        /// <returns>List of property field contained all specific properties</returns>
        protected override IEnumerable<PropertyField> GetSpecificProperties()
        {
            List<PropertyField> toReturn = new List<PropertyField>();

           
            NumericUpDownField numericUpDownBlockNumber = new NumericUpDownField("Block number", "Set the block number to a value between 0 and 65535.\r\n", PropertyHelper<CR15693_LockSingleBlock>.GetProperty(t => t.BlockNumber), FieldType.NumericUpDown, 0, 65535, this);
            toReturn.Add(numericUpDownBlockNumber);

            // The check box is enabled only below block 256, since higher blocks always use the
            // extended lock.
            _forceExtendedLockField = new CheckBoxPropertyField("Force Extended Lock", "If checked, an Extended Lock Single Command will be sent, even if the block number is lower than 256.\r\n", PropertyHelper<CR15693_LockSingleBlock>.GetProperty(t => t.ForceExtendedLock), this, this) { Enable = BlockNumber < 256 };
            toReturn.Add(_forceExtendedLockField);
            return toReturn;
        }
        #endregion

        #region External Methods
        /// <summary>
        /// Clone the command
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var cmd = new CR15693_LockSingleBlock(this);
            return cmd;
        }

        /// <summary>
        /// The main method of the command
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"></param>
        /// <param name="parent"></param>
        protected override void Execute(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            var rf = (IR15693)coupler.GetProtocolInterface(EProtocolInterface.RF_P15693_3);
            LockSingleBlockResponse resp;
            // Block numbers above 255 do not fit the one-byte argument of the plain lock, so they
            // always use the extended lock; the byte cast below therefore never truncates.
            if (ForceExtendedLock || BlockNumber > 255)
            {
                // Block numbers above 65535 would wrap in this cast; the editor field caps the
                // value at 65535.
                resp = rf.ExtendedLockSingleBlock((ushort)BlockNumber, SelectFlag, AddressFlag, OptionFlag);
            }
            else
            {
                resp = rf.LockSingleBlock((byte)BlockNumber, SelectFlag, AddressFlag, OptionFlag);
            }
            // Only the response is logged; no data is compared, so pass or fail depends on the
            // result handling shared with the base command.
            AddResultLines(resp);
        }

        #endregion
    }
}
