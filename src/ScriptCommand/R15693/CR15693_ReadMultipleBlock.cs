/*
 * Sends an ISO 15693 Read Multiple Block or Extended Read Multiple Block request through the
 * coupler's RF protocol interface, records the response, and checks the returned block data and
 * block security status against hex strings the user enters. The editor fields are built in
 * GetSpecificProperties and kept in fields, so the property setters and OptionFlagChanged can
 * later switch their Enable state. Execute picks the extended request when it is forced or when a
 * number does not fit in a byte. It then joins the data of every returned block, and the status
 * byte of each block that has one, into two strings. If either string differs from its
 * expectation, Execute throws a CMPException with ResponseIsNotConform. The private constructor
 * copies every setting, including the base class flags, for CloneWithSameArgs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPModel.Exceptions;
using MPSDK.SmartCard.P14443_3.TypeVicinity;
using MPSDK.Tools;


namespace LanraRa.ScriptCommand.R15693
{
    /// <summary>
    /// Sends a Read Multiple Block command and checks the data and block security status read
    /// </summary>
    public class CR15693_ReadMultipleBlock : AbstractVicinityCommand
    {
        #region Fields
        /// <summary>
        /// ExpectedBss Property Field
        /// </summary>
        StringTextBoxPropertyField _expectedBssField;
        /// <summary>
        /// ExpectedData property fileld value
        /// </summary>
        string _expectedData;

        /// <summary>
        /// First block to read; values above 255 force the extended request in Execute.
        /// </summary>
        int _blockNumber;

        /// <summary>
        /// ExpectedBss property fileld value
        /// </summary>
        string _expectedBss;

        /// <summary>
        /// ForceExtendedRead Property Field
        /// </summary>
        CheckBoxPropertyField _forceExtendedReadField;
        /// <summary>
        /// Number of blocks read after the first one, so the request covers AdditionalBlocks + 1
        /// blocks; values above 255 also force the extended request.
        /// </summary>
        bool _forceExtendedRead;
        int _additionalBlocks; 

        /// <summary>
        /// Inits the arborescence.
        /// </summary>
        private readonly string[] _arborescence =
            new[] { "ISO15693", "Procotol", "Read Multiple Block" };
        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public CR15693_ReadMultipleBlock()
        {

            // These go through the property setters. _forceExtendedReadField is still null here,
            // so the setters only raise the description event.
            ExpectedData = "";
            ExpectedBss = "";
            BlockNumber = 0;
            ForceExtendedRead = false;
            // The default of 1 makes a fresh command read two blocks, the start block and the one
            // after it.
            AdditionalBlocks = 1; 
            
        }

        /// <summary>
        /// Constructor for A CloneWithSameArgs
        /// </summary>
        /// <param name="toClone">the object to clone</param>
        private CR15693_ReadMultipleBlock(CR15693_ReadMultipleBlock toClone)
            : base(toClone)
        {
            // With a null source, the new command keeps the runtime defaults: null strings and
            // zero numbers, not the values the public constructor assigns.
            if (toClone == null) return;
            // Each assignment goes through its setter, so a value that differs from the default
            // raises OnUserInterfaceDescriptionChanged on the clone.
            ExpectedData = toClone.ExpectedData;
            ExpectedBss = toClone.ExpectedBss;
            BlockNumber = toClone.BlockNumber;
            ForceExtendedRead = toClone.ForceExtendedRead;
            AdditionalBlocks = toClone.AdditionalBlocks;
            // The VICC error code and the three flags are assigned again after base(toClone), so
            // the clone carries the source's values for them.
            ExpectedViccErrorCode = toClone.ExpectedViccErrorCode;
            SelectFlag = toClone.SelectFlag;
            AddressFlag = toClone.AddressFlag;
            OptionFlag = toClone.OptionFlag;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The expected data within the response
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public string ExpectedData
        {
            get
            {
                return _expectedData;
            }
            set
            {
                // The inequality check stops a write of the same value from raising the
                // description event.
                if (_expectedData != value)
                {
                    _expectedData = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// The expected block security status within the response
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public string ExpectedBss
        {
            get
            {
                return _expectedBss;
            }
            set
            {
                if (_expectedBss != value)
                {
                    _expectedBss = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The Block number to be read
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
                    // The check box only exists after GetSpecificProperties has run. It is enabled
                    // only below block 256, because a higher block number selects the extended
                    // request anyway.
                    if (_forceExtendedReadField != null)
                    {
                        _forceExtendedReadField.Enable = _blockNumber < 256;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Indicates that the extended read command shall be used even if the block number is lower than 256.
        /// Useful to check that the tag correctly processes these two commands.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public bool ForceExtendedRead
        {
            get
            {
                return _forceExtendedRead;
            }
            set
            {
                if (_forceExtendedRead != value)
                {
                    _forceExtendedRead = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Number of additional blocks to be read. 
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int AdditionalBlocks
        {
            get
            {
                return _additionalBlocks;
            }
            set
            {
                if (_additionalBlocks != value)
                {
                    _additionalBlocks = value;
                    if (_forceExtendedReadField != null)
                    {
                        // This re-evaluates Enable from the additional-block count alone.
                        // Whichever of BlockNumber or AdditionalBlocks changed last decides the
                        // check box state.
                        _forceExtendedReadField.Enable = _additionalBlocks < 256;
                    }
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
            get { return "The Option Flag in the Read commands is used to get the Block Security Status of the specified block. When using Read Multiple, commands, the Block Security Status of every block shall be sent by the VICC."; }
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
                return "ISO15693" + ":" + "Read Multiple Block";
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
                // For example, BlockNumber 10 and AdditionalBlocks 3 give "Read Block Number = 10
                // to Block Number = 13 (4 blocks)".
                string str = "Read Block Number = " + BlockNumber + " to Block Number = " + (BlockNumber + AdditionalBlocks) + " (" + (1 + AdditionalBlocks) + " blocks)";
                // This is the same test Execute uses to choose the extended request, so the
                // displayed text matches what is sent.
                if (ForceExtendedRead || BlockNumber > 255 || AdditionalBlocks > 255)
                {
                    str += " using Extended Read Multiple Block";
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

                if (!string.IsNullOrEmpty(_expectedData))
                {
                    str += "Expected Data = " + _expectedData;
                }

                // The expected security status is listed only while OptionFlag is set, matching
                // Execute, which ignores ExpectedBss otherwise.
                if (OptionFlag && !string.IsNullOrEmpty(_expectedBss))
                {
                    str += "\r\nExpected Block Security Status = " + _expectedBss;
                } 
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
                return "Send a Read Multiple Block command or Extended Read Multiple Block command (T5T: (EXTENDED_)READ_MULTIPLE_BLOCK_REQ)";
            }
        }

        /// <summary>
        /// The description text of the command
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Send the Read Multiple Block or Extended Read Single Multiple command to read from 1 to 65536 blocks starting from block 0 to block 65535.\r\n"
                    + "The VICC shall answer with the correct number of data blocks.\r\n" +
                    "Command name NFC Forum Type 5 Tag specification: READ_MULTIPLE_BLOCK_REQ or EXTENDED_READ_MULTIPLE_BLOCK_REQ.";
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
        /// The overrided property changed handler
        /// </summary>
        protected override void OptionFlagChanged()
        {
            // Null until GetSpecificProperties builds the field. The expected security status can
            // only be edited while the Option Flag asks the VICC to return the statuses.
            if (_expectedBssField != null)
            {
                _expectedBssField.Enable = OptionFlag;
            }
        }

        /// <summary>
        /// Return the specific properties of the command
        /// </summary>
        /// <returns>List of property field contained all specific properties</returns>
        protected override IEnumerable<PropertyField> GetSpecificProperties()
        {
            List<PropertyField> toReturn = new List<PropertyField>();

           
            // The 0 to 65535 range keeps BlockNumber within the ushort cast used by the extended
            // request.
            NumericUpDownField numericUpDownBlockNumber = new NumericUpDownField("Block number", "Set the block number to a value between 0 and 65535.\r\n", PropertyHelper<CR15693_ReadMultipleBlock>.GetProperty(t => t.BlockNumber), FieldType.NumericUpDown, 0, 65535, this);
            toReturn.Add(numericUpDownBlockNumber);
            // The same 0 to 65535 bound keeps AdditionalBlocks within the ushort cast in Execute.
            NumericUpDownField numericUpDownAdditionalBlocks = new NumericUpDownField("Number of additional blocks", "Set the number of additional blocks to a value between 0 and 65535.\r\n", PropertyHelper<CR15693_ReadMultipleBlock>.GetProperty(t => t.AdditionalBlocks), FieldType.NumericUpDown, 0, 65535, this);
            toReturn.Add(numericUpDownAdditionalBlocks);

            // The initial Enable state depends only on BlockNumber; later changes come from the
            // two setters.
            _forceExtendedReadField = new CheckBoxPropertyField("Force Extended Read", "If checked, an Extended Read Single Command will be sent, even if the block number is lower than 256.\r\n", PropertyHelper<CR15693_ReadMultipleBlock>.GetProperty(t => t.ForceExtendedRead), this, this) { Enable = BlockNumber < 256 };
            toReturn.Add(_forceExtendedReadField);

            var stringTextBoxExpectedDFData = new StringTextBoxPropertyField("Expected Blocks Data", "Define the Data Blocks expected in the response to the Read command (concatenation of the data of all blocks)", PropertyHelper<CR15693_ReadMultipleBlock>.GetProperty(t => t.ExpectedData), FieldType.HexaStringTextBox, 128, 0, this);
            toReturn.Add(stringTextBoxExpectedDFData);

            // The field starts disabled when OptionFlag is off, and OptionFlagChanged keeps it in
            // step afterwards.
            _expectedBssField = new StringTextBoxPropertyField("Expected Block Security Status", "Define the Blocks Security Status expected in the response to the Read command (concatenation of the block security status of all blocks)", PropertyHelper<CR15693_ReadMultipleBlock>.GetProperty(t => t.ExpectedBss), FieldType.HexaStringTextBox, 16, 0, this) { Enable = OptionFlag };
            toReturn.Add(_expectedBssField);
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
            var cmd = new CR15693_ReadMultipleBlock(this);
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
            ReadMultipleBlockResponse resp;
            // The byte form is used only when both numbers are at most 255, so the byte casts
            // never truncate. For example, BlockNumber 10 with 3 additional blocks sends the plain
            // request, while BlockNumber 300 sends the extended request with 300 as a ushort.
            if (ForceExtendedRead || BlockNumber > 255 || AdditionalBlocks > 255)
            {
                resp = rf.ExtendedReadMultipleBlock((ushort)BlockNumber, (ushort)AdditionalBlocks, SelectFlag, AddressFlag, OptionFlag);
            }
            else
            {
                resp = rf.ReadMultipleBlock((byte)BlockNumber, (byte)AdditionalBlocks, SelectFlag, AddressFlag, OptionFlag);
            }
            // The response is recorded before any comparison, so it appears in the result even
            // when a check below throws.
            AddResultLines(resp);
            // Skips all checks when there is no expected data and the security status either has
            // no expectation or was not requested through OptionFlag.
            if (string.IsNullOrWhiteSpace(_expectedData) && (string.IsNullOrWhiteSpace(ExpectedBss) || !OptionFlag))
                return;

            // compare received data blocks with selected data
            StringBuilder sb = new StringBuilder();
            StringBuilder sbbss = new StringBuilder();
            // The block data strings are joined in the order the response lists them. Security
            // status bytes are appended only for blocks whose status has a value.
            foreach (var block in resp.DataReadBlocks)
            {
                sb.Append(block.DataRead);
                if (block.SecurityStatus.HasValue)
                {
                    // Each status byte becomes two uppercase hex digits, so statuses 1 and 0 give
                    // "0100".
                    sbbss.Append(block.SecurityStatus.Value.ToString("X2"));
                }
            }
            // The data comparison runs whenever ExpectedData is set, whatever the Option Flag. It
            // uses CStringTools.EqualsWithChar with the characters "xX".
            if (!string.IsNullOrWhiteSpace(_expectedData) && !CStringTools.EqualsWithChar(_expectedData, sb.ToString(), "xX", true))
                throw new CMPException(MPModel.Enums.EErrorCode.ResponseIsNotConform, "", "", null);
            // The status comparison needs both a non-blank ExpectedBss and OptionFlag. Without
            // OptionFlag, sbbss would normally hold no statuses to compare.
            if (!string.IsNullOrWhiteSpace(ExpectedBss) && OptionFlag && !CStringTools.EqualsWithChar(ExpectedBss, sbbss.ToString(), "xX", true))
                throw new CMPException(MPModel.Enums.EErrorCode.ResponseIsNotConform, "", "", null);
        }
        #endregion
    }
}
