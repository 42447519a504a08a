namespace LanraRa.Resources {
    internal static partial class ScriptStringResources {
        public const string ScriptFileMpManager2 = "MPM2 script file";

        public const string ScriptFileMpManager3 = "MPM3 script file";

        public const string ScriptFileMpManager = "MPManager script file";

        public const string ScriptFileExtensionMpm3 = "lanrara";

        public const string ScriptFileExtensionMpm2 = "MPScr";

        public const string ScriptDefaultFileName = "Script";

        public const string HcpLibrary = "HCP library file";

        public const string HcpLibraryExtension = "Hcp";

        public const string HcpFileFilter = "HCP library file (*.Hcp)|*.Hcp";

        public const string ApduLibrary = "APDU library file";

        public const string ApduLibraryExtension = "apdu";

        public const string ApduFileFilter = "APDU library file (*.apdu)|*.apdu";

        public const string ToolTipWwt = "Set Work Waiting Time";

        public const string DescriptionLlcEc = "Endpoint Capabilities.";

        public const string DescriptionNfcSlp = "A target in SELECTED state will enter the sleep state if its receives the SLP_REQ";

        public const string DescriptionUsbLlSendPacket = "Send a USB packet over a specific endpoint.";

        public const string NodeTiming = "Protocol Timings";

        public const string NodeSequencerClFrameDelayTime = "Frame Delay Time";

        public const string DescriptionUsbOpen = "Open the USB communication interface. Select the option enable IC USB to use the IC USB interface.";

        public const string NodeAction = "Add (Action)";

        public const string ToolTipCardDetect = "Get the status of the card.";

        public const string DescriptionIso7816ProtocolTimeout = "If disable, the device will ignore protocol timeouts and won\'t raise any errors in such case. Default : Enabled.";

        public const string SuggestionCaption = "Error resolution suggestion";

        public const string ToolTipIso14443AWakeUp = "Wake Up";

        public const string DescriptionIso14443ARequest = "The Type A Request command (REQA) is sent by the lower tester to probe the field for PICCs of Type A.";

        public const string ToolTipIso7816SimAtr = "Sim ATR";

        public const string ToolTip14443ExchangeCommand = "Exchange Command";

        public const string NodeIso7816Rgt = "RGT";

        public const string NodeVolVoh = "Vol Voh";

        public const string NodePowerOn = "Power On";

        public const string NodeSendSrej = "Send Selective Reject Frame";

        public const string DescriptionGlitchClockStopState = "defines if the glitch applies when the clock is high  or when the clock is low ";

        public const string NodeVicinityConfigure = "Configure";

        public const string NodeRr = "RR";

        public const string NodeMiscellaneous = "Miscellaneous";

        public const string NodeDescriptionActivationColdAdditionnal = "defines a number of additional clock cycles after reset is high. The next action will be performed when this period is elapsed.";

        public const string NodeSwpS2BitDuration = "S2 bit duration";

        public const string NodeAttrib = "Attrib";

        public const string NodeSequencerClPerturbation = "Parity Error";

        public const string ToolTipSwpReceiveRej = "Wait for a Reject frame";

        public const string ToolTipGlitchClock = "Provokes a glitch on the clock ";

        public const string NodeReceiveReset = "Receive Reset Frame";

        public const string TooltipSwpTreshold = "SWP threshold";

        public const string ToolTipIso7816PowerOffOnAtrError = "Power Off on ATR Error";

        public const string NodeWrite = "Write";

        public const string DescriptionTh = "I/O exchange can continue after at least th clock resume";

        public const string ToolTipIfsd = "Change the Information Field Size for the interface Device. ";

        public const string ToolTipSetParityOut = "Set parity out";

        public const string ToolTipLlcSendFrame = "Send a LLC frame.";

        public const string ToolTipComment = "Add a Comment";

        public const string DescriptionComment = "A comment is a text used to give additional information about the script itself.\r\nThe command is not interpreted by the script engine.\r\n";

        public const string TooltipStartSpy = "Start the spy";

        public const string TooltipStopSpy = "Stop the spy";

        public const string LpduFrame = "LPDU Frame";

        public const string Description14443FelicaPollingCommandData = "ASCII hex string representing the data that will take part in the calculation.";

        public const string LanraRaBtn = "Script";

        public const string DescriptionSwpSendFrameCrc = "Write data to the SWP channel with a specific CRC. If there is no free SWP Tx buffer, data will be stored and sent as soon as a buffer is available. Only one frame can be sent using this function.";

        public const string ToolTipWaitEvent = "Wait event";

        public const string DescriptionBlockingModeTimeout = "The command will return on the completion of the sequence or when the specified timeout will be elapsed.";

        public const string InvalidReset = "Invalid reset frame";

        public const string LpduClt = "CLT Frame";

        public const string ToolTipSwpReceiveSrej = "Wait for a SREJ frame";

        public const string DescriptionSetActivationWarm = "Defines the Activation sequence (Warm reset)";

        public const string ToolTipSetExchgDataSend = "Send ISO data";

        public const string ToolTipSetExchgI2CDataSend = "Send I²C data";

        public const string ToolTipSetExchgSwpDataSend = "Send SWP data";

        public const string DescriptionIso7816PowerOffOnAtrError = "If enabled, deactivates the card when an error is detected in the ATR.";

        public const string DescriptionIso7816PowerOffOnAtrErrorPowerState = "If value passed is OFF, voltages on all pin remain applied after Activation sequence, even if the function return an error (time out, invalid ATR…).\r\nIf value passed is ON, the deactivation sequence is called if the Activation command returns an error.";

        public const string NodeVicinityExchangeCmd = "Exchange Command";

        public const string ToolTipSwpReceiveRr = "Wait for a Receive Ready frame";

        public const string ToolTipGlitchVcc = "Change the value of Vcc for a defined period of time.";

        public const string DescriptionIso14443BSlotMarker = "This command can be called after a request B to detect a response in one of the N.";

        public const string NodeIso7816Rgt1 = "RGT 1";

        public const string DescriptionSwpSendActFrame = "Send an ACT frame. An ACT frame is the type of frame that are exchanged during SWP interface ACTivation. This activation procedure takes place prior to any other SWP exchange.";

        public const string DescriptionStartVoltageMeasure = "Initialise the system in order to measure the voltage periodically after the detection of an event on the IO line and after a predefined time. This permits to get several measurements at given times. The\nmeasurements are downloaded using GetVoltageMeasure command.";

        public const string DescriptionClockStop = "Accordingly to ISO7816-3, §6.3.4, the clock applied to the smart card may be stopped at high\nor low level. tg : I/O must remains at state Z for at least D1 clock cycles before clock stop – th : I/O\nexchange can continue after at least tg clock cycles after clock resume.";

        public const string DescriptionActivationSwpDeactivate = "Force the SWP signal to low state.";

        public const string DescriptionActivationI2CDeactivate = "Force the I²C signals to low state.";

        public const string ToolTipSetGuardTime = "Set GuardTime";

        public const string NodeBgt = "Block Guard Time";

        public const string ToolTipIsoDeactivate = "Switch off the power as well as all signals applied to the card.";

        public const string TooltipSwpSendFrame = "Send a SWP frame";

        public const string ToolTipAtrLength = "Number of characters in ATR";

        public const string Description14443FieldResetValue = "Defines the duration of the RF reset expressed in μs.";

        public const string DescriptionClockOff2IoL = "Defines the time between clock off and IO Low";

        public const string NodeRnr = "RNR";

        public const string NodeNfcSel = "Select Request (SEL_REQ)";

        public const string ToolTipSwpActivate = "Activate SWP interface";

        public const string NodeNfcInitiatorPassif212424 = "Passive Initiator 212/424kbits/s";

        public const string NodeNfcExchangeData = "Exchange Data";

        public const string ToolTip14443SelectFieldStrengthValue = "Field Strength Percentage";

        public const string ToolTipLlcReceiveHcp = "Wait for a HCI frame.";

        public const string NodePiccResponseTime = "Picc Response Time";

        public const string DescriptionSetDutyCycle = "Duty cycle of the clock signal and can take any value between 30% and 70%.";

        public const string DescriptionParityInDelay = "Defines the delay between the repetition of the character";

        public const string ToolTipSetSignalTtl1 = "TTL1 signal";

        public const string ToolTipSequencerClTriggerOut = "Trigger Out";

        public const string NodeActivationSwpDeactivate = "SWP IO Deactivate";

        public const string DescriptionMeasureTrigger = "Trigger condition. The measure will start when the trigger condition will be reached.";

        public const string NodeGuardTime = "Guard Time";

        public const string DescriptionIso14443BHaltIdentifier = "4 bytes identifier is the value of the PUPI sent by the PICC in the ATQB.";

        public const string NodeSwpExchgSend = "Send SWP data";

        public const string NodeI2CExchgSend = "Send I²C data";

        public const string DescriptionSequencerClFrameWaitingTime = "Defines the time during which the card must answer after receiving a command.";

        public const string NodeMeasurement = "Measurement";

        public const string NodePps = "PPS request";

        public const string Description14443ASendPpsDsi = "DSI parameter : 0 ,1 ,2 or 3";

        public const string DescriptionParity = "Parity mode. Mark and Space parity are only available when transmitting.";

        public const string NodeCheckAtr = "Check ATR";

        public const string ToolTipIso14443AAnticollision = "Anticollision";

        public const string DescriptionIso7816InitialEtu = "Used to force the initial etu when getting ATR.";

        public const string NotScriptFile = "The Xml document is not a script file.";

        public const string DescriptionSwpSendUa = "Send an Unnumered Acknowledgment frame. a UA frame is used to acknowledge the receipt and acceptance of a RSET command.";

        public const string DescriptionSwpReceiveRnr = "Receive a Receive Not Ready frame. A RNR frame is used to indicate that an endpoint is not ready to receive any information frames or acknowledgments.";

        public const string DescriptionNfcConfigure = "Send a command that will configure the tool in a specific NFC Mode";

        public const string DescriptionNfcConfigureMode = "Configure the simulator in Passive or Active mode.";

        public const string DescriptionNfcConfigureType = "Configure the simulator as NFC Initiator or Target.";

        public const string DescriptionNfcConfigureDataRate = "Configure the simulator to the correct data rate (NFC-A at 106 kbit/s, NFC-F at 212 and 424 kbit/s).";

        public const string DescriptionNr = "Number of the information frame.";

        public const string NodeVilVih = "Vil Vih";

        public const string NodeCwt = "Character Waiting Time";

        public const string NodeStandardUsed = "Standard Used";

        public const string DescriptionSetFreq = "The value defined for the frequency is applied. If C3 is already switched on, the clock will take this new value.";

        public const string DescriptionSignalTtl1 = "Forces the auxiliary output to state low or high.";

        public const string DescriptionSetVolVoh = "Set the value of the output low votage and the value of the output high voltage.";

        public const string DescriptionSetVol = "Set the value of the output low votage in mV.";

        public const string DescriptionSetVoh = "Set the value of the output high voltage in mV.";

        public const string NodeNfcDepReq = "Data Exchange Protocol (DEP_REQ)";

        public const string NodeExchangeCommand = "Exchange Command";

        public const string NodeExchangeIFrame = "Exchange Information Frame";

        public const string ToolTip14443FelicaPollingCommand = "Felica Polling Command";

        public const string NodeMeasureBurst = "Burst";

        public const string ToolTipIso14443SelectType = "Select card type";

        public const string NodeLlc = "LLC";

        public const string NodeParityOut = "Parity Out";

        public const string DescriptionNfcRsl = "Used to release a target";

        public const string ToolTipSetSignalTtl2 = "TTL2 signal";

        public const string ToolTipSendIfs = "Send an IFS request";

        public const string ToolTipCurrentMeasure = "Current Measure (to use after a Start Current Measure)";

        public const string ToolTipVoltageMeasure = "Voltage Measure (average measure, to use after a Start Voltage Measure)";

        public const string DescriptionGlitchClockTime = "Define the start of the glitch in ns.";

        public const string DescriptionActivationSwpResetDuration = "Defines the reset duration";

        public const string Description14443SendApdu = "This function allows exchanging APDU according to the half-duplex block transmission protocol.\r\nThe APDU can be saved in libraries in order to be reused.";

        public const string DescriptionIso7816MaxClkAtr = "Defines the maximum number of clock cycles after the rising edge of reset before the card is seen as mute.";

        public const string DescriptionSetVilVih = "If C7 is below Vil, it will be seen as a low level, if above Vih, it will be seen as at high level. When between Vil and Vih, no state change will occur.";

        public const string DescriptionParityInIteration = "Defines the number of repetition of the character";

        public const string DescriptionEtuWidthAll = "Defines bit width for all bits";

        public const string DescriptionSwpReceiveSrej = "Wait for a Selective REJect frame. A SREJ frame is used used by an endpoint to request retransmission of specific frames. An SREJ shall be transmitted for each erroneous frame; each frame is treated as a separate error. Only one SREJ shall remain outstanding on the link at any one time.";

        public const string AttribTr1Description = "Minimum TR1 indicates to the PICC the minimum delay between subcarrier modulation start and beginning of data transmission.\nTR1_0\nTR1 = 80/fs for PCD to PICC bit rate of fc/128, fc/64, fc/32 and fc/16\n        \nTR1_1\nTR1 = 64/fs for PCD to PICC bit rate of fc/128 \nTR1 = 32/fs for PCD to PICC bit rate of fc/64, fc/32 and fc/16\n        \nTR1_2\nTR1 = 16/fs for PCD to PICC bit rate of fc/128\nTR1 = 8/fs for PCD to PICC bit rate of fc/64, fc/32 and fc/16";

        public const string ToolTipSetClockStop = "Set Clock stop";

        public const string NodeIframe = "IFrame";

        public const string NodeActFrame = "Act";

        public const string NodeParameter = "Add (Parameter)";

        public const string DescriptionIsotg = "When I/O has remained at state H for at least tg clock cycles, then the interface device may stop the clock.";

        public const string ToolTipSetBitSampling = "Bit sampling (on pin C7)";

        public const string DescriptionCurrentMeasure = "Measures the current at the contact (in nA).";

        public const string DescriptionUsbIndex = "Previous peripheral handler index, or 0 if not addressed.";

        public const string DescriptionPerturbationSwpRawFrameFrame = "Defines the frame to send";

        public const string ToolTip14443FrameWaitingTimeValue = "FWT in ETU.";

        public const string DescriptionSwpThresholdLevel = "Defines the value of SWPtreshold ";

        public const string DescriptionSequencerClPauseA = "Use this command to modify the pause duration (type A) .";

        public const string Description14443PowerOffOnAtrErrorValue = "If value passed is OFF (0), voltages on all pin remain applied after activation sequence (MPS_OnCmm), even if the function return an error (time out, invalid ATR,…). If value passed is ON (1), the activation sequence is called if MPS_OnCmm returns an error.";

        public const string DescriptionSequencerClFrameDelayTimeValue = "The frame delay time is ns: min = 0ns and max = 1 000 000 000ns.";

        public const string DescriptionSequencerClDelayDuration = "Duration of the delay expressed in µs";

        public const string ToolTipIso7816ProtocolTimeout = "Protocol Timeout";

        public const string DescriptionSequencerClSelectCardType = "This API automatically set card parameters with their default values.";

        public const string DescriptionActExtendedCapability = "Value of the expected Extended Capability byte returned by the UICC during the LLC ACTivation process.";

        public const string DescriptionSignalTtl2 = "Forces the auxiliary output to state low or high.";

        public const string DescriptionParityInStart = "Define the sampling moment. The sampling will occur at 10.5 Etu + \"Start of error signal\" parameter";

        public const string DescriptionSequencerClExchange = "Exchange with the Picc";

        public const string LibUnsaved = "The APDU library has unsaved changes.\n    \nWould you like to save it ?";

        public const string NodeSequencerClFieldReset = "RF Field Reset (deprecated)";

        public const string DescriptionIsoSetConvention = "Set the convention. When inverse convention is set, the conveyed byte is equal to \'3F\'. When direct convention is set, the conveyed byte is equal to \'3B\'.";

        public const string ToolTipSwpSendReset = "Send a RSET frame";

        public const string ToolTipIsoActivate = "Activate ISO7816-3 interface and get ATR";

        public const string NodeNfcSdd = "Single Device Detection (SDD_REQ)";

        public const string ToolTip14443FelicaPollingCommandCrcType = "Type A, Type B, Type FELICA";

        public const string DescriptionNfcAll = "a card in sleep state will enter the resolution state if it receives ALL_REQ command";

        public const string NodeSequencerClDelay = "Delay";

        public const string ToolTipIso14443BWakeUpSlotNumber = "1, 2, 4, 8 or 16";

        public const string DescriptionIsoIwt = "The Initial Waiting Time is the delay between the leading edges of two consecutive characters transmitted by the card during the answer to reset.";

        public const string NodeVoltageMeasure = "Stop Dynamic Voltage Measure";

        public const string ToolTipSwpSendUa = "Send a UA frame";

        public const string DescriptionParityOutIteration = "Specifie the number of successive repetition of the signal in case of multiple parity errors";

        public const string ToolTipResetLow = "Reset low time (Warm ATR)";

        public const string ToolTipIso14443BHalt = "Halt";

        public const string DescriptionIso14443SelectTypeCardType = "Defines the type of the card.";

        public const string DescriptionTimeout = "Timeout in etu";

        public const string DescriptionIsoActivate = "Activate ISO7816-3 and get Answer To Reset. In order to initiate an interaction with a mechanically connected card, the interface device shall activate the electrical circuits according to a class of operating conditions (A, B or C) in the following order: RST shall be put to state L, VCC shall be powered, I/O in the interface device shall be put in reception mode, the interface device shall ignore the state on I/O while RST is at state L, CLK shall be provided with a clock signal.";

        public const string DescriptionIsoActivateExpectedATR = "Expected ATR.";

        public const string NodeSendApdu = "Send APDU";

        public const string Description14443SelectFieldStrength = "This API allows modifying the field strength generated by the antenna.";

        public const string ToolTipSetSignalTrigout = "Trigout signal";

        public const string ToolTipIfsc = "Change Information Field Size for the card.";

        public const string DescriptionActSyncId = "Value of the expected Sync Id returned by the UICC during the LLC ACTivation process.";

        public const string ToolTipUserEvent = "User Event";

        public const string ToolTipSwpModulation = "Change SWP modulations";

        public const string NoSuggestion = "No suggestion for this error";

        public const string DescriptionSwpModulationDuration0 = "Defines the duration of a \'logic 0\'.";

        public const string DescriptionLlcuFrameType = "Select the Unnumbered Frame to send.";

        public const string ScriptSuccess = "Script succeeded ({0})";

        public const string DescriptionSwpReceiveUa = "Wait for an Unnumered Acknowledgment frame. a UA frame is used to acknowledge the receipt and acceptance of a RSET command.";

        public const string DescriptionSwpStartCurrentMeasure = "Initialize the system in order to measure the current on the SWP S2 line. Current is sampled\nat each logic ‘1’ bit sent by the card.";

        public const string NodeSignalTtl1 = "TTL1";

        public const string DescriptionSwpSendLpdu = "Send a Link Protocol Data Unit frame. LPDU frames are managed by the Logical Link Control Layer which is responsible for the error-free exchange of data between nodes.";

        public const string DescriptionSendRemoteCommand = "Send a remote command";

        public const string DescriptionExternalCall = "Call an external DLL";

        public const string ToolTipSwpSendUFrame = "Send a Unnumbered frame";

        public const string NodeSelectType = "Select Card Type";

        public const string DescriptionIsoWwt = "The Work Waiting Time is the delay between the leading edge of any character transmitted by the card and the leading edge of the previous character, transmitted either by the card or by the interface device.\r\nMaximum value allowed is 134217728 etu";

        public const string DescriptionIsoWwtInfiniteValue = "If checked, the timeout will be infinite.";

        public const string DescriptionIsoIfsd = "The IFSD is the maximum size of information field of blocks that can be received by the interface device.";

        public const string DescriptionIsoFsd = "The FSD (frame size for proximity coupling device) is the maximum size of information field of blocks that can be received by the interface device.";

        public const string ToolTipActivationSwpReset = "Reset";

        public const string DescriptionIsoDeactivate = "Deactivate ISO7816-3. Power-off the card.";

        public const string Description14443FelicaPollingCommandCrcType = "CRCType (01 for Type A, 02 for Type B, 05 for FeliCa)";

        public const string ToolTipNfcAll = "All";

        public const string ToolTipLlcSendHcp = "Send a HCI frame.";

        public const string DescriptionActivationSwpReset = "Reset SWP";

        public const string ToolTipSetActivationCold = "Cold ISO Activation";

        public const string NodeReceiveIFrame = "Receive Information Frame";

        public const string DescriptionIsoT1SetIfsc = "The IFSC is the maximum size of information field of blocks that can be received by the card.";

        public const string NodeSignalMdr = "MDR";

        public const string DescriptionLlcActInfo = "Act info field contains extended capability indication such as Swp bit durations. ";

        public const string DescriptionPerturbationSwpRawFrame = "This perturbation forces the transmission of a bits buffer frame over the SWP protocol without\nany modification : no SOF, CRC, neither EOF will be added, no stuff bit will be computed.";

        public const string ToolTipRemoteCommand = "Send a remote command";

        public const string ToolTipExternalCall = "Call an external DLL";

        public const string NodeSequencerClPauseA = "Pause Type A";

        public const string NodeSendFreeRats = "Send Free RATS";

        public const string NodeIso15693 = "ISO15693";

        public const string DescriptionSwpThreshold = "Defines SWPthreshold";

        public const string TooltipLlcReceiveFrame = "Wait for a LLC frame.";

        public const string TooltipSwpSendLpdu = "Send a LPDU frame";

        public const string NodeUserEvent = "User Event";

        public const string DescriptionIso14443PiccResponseTimeParam = "GET: get the duration of the last command sent to the card. \nGET TR1: get the duration of TR1 (Type B); \nENABLE: activate the measurement for the next commands.\nDISABLE: stop the measurement";

        public const string InvalidHcp = "The HCI frame is not valid";

        public const string ToolTipSwpS2Delay = "Set S2 delay";

        public const string NodeMifareClassic = "Classic";

        public const string ScriptFailed = "Script failed ({0})";

        public const string DescriptionSignalMdr = "Forces the auxiliary output to state low or high.";

        public const string ToolTipLlcDeactivate = "Deactivate LLC communication protocol.";

        public const string DescriptionLlcSendFrame = "Send a raw frame using LLC protocol layer. Write a SHDLC frame into the transmission buffer. The SHDLC driver is in charge of the data flow control\nmanagement. The SWP driver is in charge of the data integrity.";

        public const string DescriptionLlcExpectedFrame = "Optional. Expected received data";

        public const string NodeBasicCommand = "Basic Commands";

        public const string ToolTipActivationSwpDeactivate = "SWP Deactivate";

        public const string ToolTipActivationI2CDeactivate = "I²C Deactivate";

        public const string DescriptionMeasureBurst = "Launches a current burst measurement";

        public const string ToolTip14443FrameWaitingTime = "Frame Waiting Time";

        public const string ToolTipSequencerClFrameWaitingTime = "Frame Waiting Time";

        public const string ToolTipSwpReceiveActFrame = "Wait for an ACT frame";

        public const string DescriptionIso14443SelectDataRate = "This command allows to change the value of the data rate.";

        public const string DescriptionMeasurePeriod = "Defines the time between two measurements.";

        public const string ToolTipLlcActivate = "Activate LLC communication protocol.";

        public const string DescriptionLlcActData = "Data field of the ACT payload. This field is used to encode the power mode (for Act power mode frame) or SyncId (for SyncId frame).";

        public const string DescriptionNfcSel = "Use the SEL_REQ Command to select the NFC Forum Device in Listen (Target) Mode by means of its NFCID1. \nIf the single device detection command has been sent previously with success, do not call the API SEL_REQ";

        public const string ToolTipIso14443Deselect = "Deselect";

        public const string DescriptionSwpSendFrameType = "Select the Supervisory Frame to send.";

        public const string DescriptionSwpSendSFrame = "Send a Supervisory Frame.\r\nSupervisory commands and responses are used to perform numbered supervisory functions such as acknowledgment, temporary suspension of information transfer, or error recovery. Frames with the S format control field do not contain an information field.\r\nThis command bypasses the LLC layer, and may lead to communication errors with\r\n        the card.";

        public const string DescriptionBitSamplingBitByBit = "Defines the ten bits sampling position";

        public const string NodeIfsc = "IFSC";

        public const string NodeDutyCycle = "Duty cycle";

        public const string NodeInitialEtu = "Initial etu";

        public const string DescriptionSequencerClPerturbation = "Defines the number of the byte to corrupt in the next frame that will be sent. Only one byte of the frame can be assigned.";

        public const string HcpAlreadyExist = "The HCI frame has already been defined.";

        public const string NodeReceiveUa = "Receive Unnumbered Frame";

        public const string NodeSendRats = "Send RATS";

        public const string NodeUFrame = "UFrame";

        public const string ToolTipSwpReceiveIFrame = "Wait for an Information frame";

        public const string ToolTipSequencerClFrameDelayTimeValue = "Time expressed in ns";

        public const string NodeReceiveRr = "Receive Receive Ready Frame";

        public const string InvalidLpdu = "LPDU is not valid";

        public const string ToolTipWaitTime = "Wait Time";

        public const string NodeReceiveRej = "Receive Reject Frame";

        public const string DescriptionSetParity = "Set the Iso character parity and enable/disable parity error detection.";

        public const string LpduShdlc = "SHDLC Frame";

        public const string ToolTip14443ASendPps = "Send PPS";

        public const string ToolTipSwpS2BitDuration = "Set S2 bit duration";

        public const string ToolTipIso14443BHaltIdentifier = "ASCII-hex string representing the identifier";

        public const string ToolTipSwpSendRr = "Send a Receive Ready frame";

        public const string ToolTipSequencerClFramingTypeB = "Framing Type B";

        public const string DescriptionCurrentMeasureRange = "Current range to be used.";

        public const string NodeSendReset = "Send Reset Frame";

        public const string NodeEnumerate = "Enumerate";

        public const string DescriptionSwpExchgSend = "Send SWP data";

        public const string DescriptionI2CExchgSend = "Send I²C data";

        public const string ToolTipSetPerturbationSwpRawFrame = "SWP Raw Frame";

        public const string ToolTipLlcReset = "Reset LLC communication protocol.";

        public const string DescriptionUsbEnableIc = "Enable IC USB interface";

        public const string NodeExchangeSFrame = "Exchange Supervisory Frame";

        public const string ToolTipNfSense = "Send a SENS_REQ";

        public const string DescriptionSetRgt1 = "Interval between the stop bit of the last character sent by the card and the leading edge of the first character sent by the terminal";

        public const string NodeIoActivate = "IO Activate";

        public const string NodeTimeoutNullByte = "Timeout Null Byte";

        public const string ToolTip14443ASendPpsDsi = "DSI (Divisor Send Integer: PICC to PCD) parameter : 0, 1, 2 or 3";

        public const string DescriptionIso14443Deselect = "A card in ACTIVE state will enter the HALT state if it receives DESELECT sequence.";

        public const string ToolTipNfcRslReq = "Send a RSL_REQ";

        public const string DescriptionSwpReceiveReset = "Wait for a Reset frame. A RSET frame is used to reset the sequence number variables in both endpoints.";

        public const string DescriptionPin = "Available contact pins.";

        public const string ToolTipIso14443AHalt = "Halt";

        public const string NodeMeasure = "Add (Measure)";

        public const string NodeSendRnr = "Send Receive Not Ready Frame";

        public const string ToolTipSwpReceiveSFrame = "Wait for a Supervisory frame";

        public const string Description14443ExchangeCommand = "This API is a low level one. It can be useful if you want to manage your own frame and develop, for example, specific protocols or commands.";

        public const string SameApdu = "An APDU with the same name already exists.\n    \nYou should try another name.";

        public const string DescriptionSwpReceiveSFrame = "Receive a Supervisory frame. A S frame carry control information. S-frame functions include requesting and suspending transmissions, reporting on status, and acknowledging the receipt of I-frames. S-frames carry only receive sequence numbers.";

        public const string ToolTipVicinityConfigure = "Configure vicinity communication";

        public const string DescriptionVoltageMeasure = "Measures the voltage on the contact : return the average value of all the measurements (in mV).";

        public const string NodeGlitchClock = "Glitch on the clock";

        public const string ToolTipSetActivationWarm = "Warm ISO Activation";

        public const string ToolTipNfcConfigure = "Send a command that will configure the tool in a specific NFC Mode";

        public const string DescriptionSetVcc = "The value defined for VCC is applied. If C1 is already switched on, the new value is applied to the chip.";

        public const string DescriptionName = "Name of the command displayed in the script.";

        public const string NodePullUp = "Pull-Up";

        public const string NodeClose = "Close";

        public const string DescriptionIso7816Rgt = "Select a new value for the Return Guard Time, expressed in clock cycles. See User Manual for a definition of the RGT.";

        public const string NodeMaxClkAtr = "Max Clock ATR";

        public const string DescriptionIoDeactivate = "Put the SWIO line into Deactivated state. Let other pins in their previous state.";

        public const string NodeContactLessCommon = "Contactless Common";

        public const string ToolTipSetParityIn = "Set parity in";

        public const string ToolTipCloseSequence = "Close a sequence.";

        public const string NodeSwpBaudrate = "Baudrate";

        public const string ToolTipSendSFrame = "Send a Supervisory frame.";

        public const string DescriptionSetGuardTime = "Specify the value of the guard time in etu, and an additional value express in clock cycles";

        public const string DescriptionExpRetCode = "Expected return code. Default is 0 (no error). See the device manual to obtain error codes.";

        public const string NodeSendLpdu = "Send LPDU Frame";

        public const string DescriptionSwpReceiveActFrame = "Receive an ACT frame. ACT frames are exchanged during SWP interface ACTivation. This activation procedure takes place prior to any other SWP exchange.";

        public const string NodeRgt1 = "Return GuardTime";

        public const string DescriptionRgt1Additional = "Specifies the additional value express in clock  cycle";

        public const string DescriptionSequencerClFrameDelayTime = "Program the frame delay time of the simulator.For type A card: Delay value represents the time between the last modulation of the previous answer coming from the card and the first pause transmitted by the reader (it is the frame delay time PICC to PCD according to ISO/IEC 14443-3).\nFor type B card: Delay value represents the time between the start of the EOF (falling edge) of the previous answer coming from the card and the start of the SOF (falling edge) transmitted by the reader (it is the timing before the PCD SOF according to ISO/IEC 14443-3).";

        public const string NodeDescriptionActivationWarmAdditional = "defines a number of additional clock cycles after reset is high. The next action will be performed when this perios is elapsed.";

        public const string DescriptionIso7816SimAtr = "Used to force any parameters that can be defined with an ATR.";

        public const string Description14443FrameWaitingTime = "The Frame Waiting Time (FWT) defines the time within a contactless card must start its response frame after it received a command from the PCD.";

        public const string NodeCompleteAnticollision = "Complete anticollision sequence";

        public const string NodeAnticollision = "Anticollision";

        public const string NodeAnticollisionCl2 = "Anticollision Cascade level 2";

        public const string NodeAnticollisionCl3 = "Anticollision Cascade level 3";

        public const string NodePerturbation = "Add (Perturbation)";

        public const string DescriptionSwpExchgReceive = "Receive SWP data";

        public const string DescriptionI2CExchgReceive = "Receive I²C data";

        public const string NodeSwpSendReceive = "Send Receive";

        public const string DescriptionNfcPollReq = "Used by the initiator to detect targets in passive communication mode at 212 or 424 kbits/s";

        public const string NodeNfcDslReq = "Deselect Request (DSL_REQ)";

        public const string ToolTipNfcExchangeData = "Exchange Data";

        public const string NodeFelicaPollingCommand = "FeliCa Polling Command";

        public const string DescriptionIsoIfsc = "The IFSC is the maximum size of information field of blocks that can be received by the card.";

        public const string DescriptionSwps2Delay = "Set S2 delay : Time between the rising edge of S1 and the\nrising edge of S2.";

        public const string NodeOpen = "Open";

        public const string NodePowerOffOnAtrError = "Power Off on ATR Error";

        public const string ToolTipSwpSendActFrame = "Send an ACT frame";

        public const string DescriptionSwpSendSrej = "Send a Selective REJect frame. A SREJ frame is used used by an endpoint to request retransmission of specific frames. An SREJ shall be transmitted for each erroneous frame; each frame is treated as a separate error. Only one SREJ shall remain outstanding on the link at any one time.";

        public const string DescriptionPerturbationSwpRawFrameNbBit = "Defines the number of byte to send";

        public const string ToolTipEgt = "Set the Extra Guard Time in etu";

        public const string ToolTipUsbLlReset = "Reset USB bus";

        public const string DescriptionIso14443BWakeUp = "The Type B Wake Up command (WUPB) is used to wake up a PICC which is in the HALT State. PICCs in IDLE state or READY state or HALT state shall process this command. This command is identical to the command RequestB but the bit b4 of the byte PARAM included in the command is set to 1. The PICC enters in READY DECLARED state after it received a valid WUPB command and transmitted its\nATQB.";

        public const string DescriptionIsoth = "The interface device restarts the clock and the information exchange on I/O may continue after at least th clock cycles.";

        public const string ToolTipIso7816ErrorSignal = "Signal Error";

        public const string NodeIfs = "IFS request";

        public const string ToolTip14443ASendPpsCid = "CID Value";

        public const string NodeSwpS2ResumeTime = "S2 resume time";

        public const string DescriptionIsoSendApdu = "Send an Application Protocol Data Unit command and wait for the response of the card. This command can manage T=0 and T=1 protocol.";

        public const string NodeNfcInitiatorPassif106 = "Passive Initiator 106kbits/s";

        public const string NodeCurrentFd = "Current F/D";

        public const string ToolTipAtrReq = "Send an ATR_REQ.";

        public const string ToolTipSwpSendRej = "Send a Reject frame";

        public const string ToolTipSequencerClDelay = "Delay";

        public const string NodeIso7816Parity = "Parity";

        public const string NodeParametersSwpBaudRate = "SWP Baud Rate";

        public const string DescriptionIsoT1Bwt = "BWT is the maximum delay between the leading edge of the last character of the block received by the card and the leading edge of the first character of the next block transmitted by the card.";

        public const string DescriptionIso14443PiccResponseTime = "This function is used to get the time between the end of last frame sent by the PCD and the beginning of the PICC response.";

        public const string PiccResponseTimeUnitDescription = "Indicates the unit of the result.\r\nThe availables units depend on the coupler connected";

        public const string PiccResponseTimeActionDescription = "Action to perform.";

        public const string PiccResponseTimeActionGet = "Get the duration of the last command sent to the card.";

        public const string PiccResponseTimeActionEnable = "Activate the measurement for the next commands.";

        public const string PiccResponseTimeActionDisable = "Stop the measurement.";

        public const string PiccResponseTimeActionGetTr1 = "Get the duration of TR1 (Type B).";

        public const string DescriptionActivationSwpActivate = "Force the SWP signal to high state.";

        public const string DescriptionActivationI2CActivate = "Force the I²C signals to pullup state.";

        public const string DescriptionUsbAddress = "New address for this peripheral. Should be different from 0 (see USB Specification).";

        public const string NodeSignal = "Add (Signal)";

        public const string ToolTipParity = "Set parity and parity error checking";

        public const string NodeCurrentMeasure = "Stop Dynamic Current Measure";

        public const string NodeData = "Data";

        public const string ToolTipSequencerClRfFieldReset = "Program a RF Field Reset during a precise duration.";

        public const string NodeSendPps = "Send PPS";

        public const string NodeWakeUp = "Wake Up";

        public const string NodeExchangeData = "Add (Exchange Data)";

        public const string NodeFrameWaitingTime = "Frame Waiting Time";

        public const string DescriptionMeasureNbSamples = "Defines the number of samples to get.";

        public const string NodeFrame = "Frame";

        public const string DescriptionSwpSendUFrame = "Send a Unnumbered frame. The unnumbered format commands and responses are used to extend the number of data link control functions. This command bypasses the LLC layer, and may lead to communication errors with the card.";

        public const string ToolTipIso14443SelectDataRatePcDtoPicc = "This value can be 106, 212, 424 or 848.";

        public const string ToolTipIso14443SelectDataRatePcDtoPiccFeliCa = "This value can be 212 or 424.";

        public const string LabelPcdToPicc = "PCD to PICC";

        public const string LabelPiccToPcd = "PICC to PCD";

        public const string LabelPcdToPiccFeliCa = "Data Rate";

        public const string LabelPiccToPcdFeliCa = "";

        public const string DescriptionIso7816CurrentFd = "Apply the F and D factor and compute the necessary wait and guard times. Param is a byte, its high order bits represent F, the low order bits D.";

        public const string TooltipSwpExchgSend = "Send SWP frame";

        public const string TooltipI2CExchgSend = "Send I²C frame";

        public const string DescriptionIso14443SelectType = "This command informs the system which type of card it has to control.";

        public const string DescriptionGuardtimeAdditional = "Additional value express in clock cycle (i.e to get guard time of 1.8 Etu - with one Etu = 312 clocks - additional parameter = 1298)";

        public const string ToolTipSequencerClExchange = "Exchange";

        public const string DescriptionMeasureStartingChar = "Character occurrence (from 1 to 512). ";

        public const string NameSwpReceiveReset = "Wait for a Reset frame. A RSET frame reset the data link layer. This reset the sequence number variables in the both endpoints.";

        public const string NodeStartVoltageMeasure = "Start Dynamic Voltage Measure";

        public const string DescriptionGlitchClockDuration = "Duration of the glitch in nanosecond.";

        public const string ToolTip14443PowerOn = "Power On";

        public const string DescriptionIsoSendPps = "Send a Protocol and Parameters Selection request. A PPS request is used to  change the transmission protocol and the baudrate after any Answer To Reset indicating negotiable mode.";

        public const string Description14443ProtocolTimeoutValue = "This parameter is used to enable (ON) or disable (OFF) the transmission of R(NAK) block in case of detection of an error in a received block during the management of the half duplex 14443-4 protocol.";

        public const string NodeWaitEvent = "Event";

        public const string NodeSimAtr = "Sim ATR";

        public const string NodeScriptMacro = "Execute script";

        public const string ToolTipMeasureBurst = "Measure burst";

        public const string NodeComment = "Comment";

        public const string DescriptionIso14443SelectDataRatePicctoPcd = "Represents the value of the data rate to use from PICC to PCD (kbits/s).";

        public const string ToolTipSwpReceiveUFrame = "Wait for a Unnumbered frame";

        public const string NodeIfsd = "IFSD";

        public const string ToolTipSwpWaitEvent = "Wait for an event";

        public const string NodeDataCrc = "Data with wrong CRC";

        public const string DescriptionIso14443BAttribNbBytes = "Number of bytes of the ATTRIB command (CRC not included).";

        public const string ToolTipExecuteSequence = "Execute the last opened sequence";

        public const string DescriptionIso7816TimeoutNullByte = "In T=0 (respectively in T=1), a card may send a NULL byte (0x60) (respectively a S(WTX) block) without limit, then hanging the terminal. This value is used to set a time out, expressed in ms, while waiting the card response.";

        public const string DescriptionLlcSendHcp = "Send a Host Controller Packet using LLC protocol layer. Write a SHDLC frame into the transmission buffer. The SHDLC driver is in charge of the data flow control\nmanagement. The SWP driver is in charge of the data integrity.";

        public const string ToolTipIsoSendApdu = "Send an C-APDU and receive a R-APDU.";

        public const string DescriptionSwpBaudrate = "Select Swp baudrate in bits per second.";

        public const string Description14443MaxClockAtr = "The default value is 40 000. The maximum value is equal to 229 clock cycles (about 53 s with a clock running at 10 MHz). If Param is set to -1, the timeout will be infinite (value 0xFFFFFFFF).";

        public const string NodeActivationWarm = "ISO7816 Warm Activation";

        public const string NodeConcurrentIo = "Concurrent I/O";

        public const string DescriptionIso14443AHalt = "A card in ACTIVE state will enter the HALT state if it receives HALT command.";

        public const string NodeDeselect = "Deselect";

        public const string ToolTipAbort = "Abort the pending command";

        public const string ToolTipIsoClockStop = "Stop or resume the clock";

        public const string ReceiveFrame = "Receive Frame";

        public const string NodeClockStop = "Clock stop";

        public const string ToolTipIso14443SelectTypeCardType = "Type A, Type B, MIFARE, FeliCa";

        public const string NodeGlitchVcc = "Glitch on Vcc";

        public const string NodeSendUa = "Send UA Frame";

        public const string DescriptionSignalTtl3 = "Forces the auxiliary output to state low or high.";

        public const string DescriptionAnswerRemoteCommand = "Response string to the remote command. Contains the command and at least the returned error code.";

        public const string ToolTipNfcDepReq = "Send a DEP_REQ";

        public const string NodeSlotMarker = "Slot Marker";

        public const string NodeActivationSwpReset = "SWP IO Reset";

        public const string DescriptionLLCSFrameType = "Select the Supervisory frame:\nRR:is used by an endpoint to indicate that it is ready to receive an information frame\nRNR:Is used to indicate that an endpoint is not ready to receive any information frames\nREJ:Is used to request the retransmission of frames.\nSREJ:Is used by an endpoint to request retransmission of specific frames";

        public const string NodeSelectDataRate = "Select Data Rate";

        public const string ToolTipNfcSdd = "Single Device Detection";

        public const string NodeNfcSens = "Sense Request (SENS_REQ)";

        public const string ToolTipIoDeactivate = "SWP IO Deactivate";

        public const string DescriptionLLCCtrlField = "Control Field Byte. The Control field byte identify the frame type and contains a bit field coding frames information.";

        public const string DescriptionLLCPayload = "The payload contains the data bytes to be sent in the LPDU.";

        public const string ToolTipStartCurrentMeasure = "Start current measure";

        public const string DescriptionLLCWsi = "Window Size.";

        public const string DescriptionNfcAtrReq = "ATR_REQ is used by the initiator to activate a target. The command field must only include the bytes DIDi BSi BRi PPi and optionally the general bytes.\r\nNote: NFC Configure shall have been called before.";

        public const string DescriptionIso7816CheckAtr = "Allow to perform ATR analysis.";

        public const string ToolTipSWPSendSREJ = "Send a SREJ frame";

        public const string DescriptionIoActivate = "Put the SWIO line into Suspend state. Let other pins in their previous state.";

        public const string ToolTipSwpCurrentMeasure = "SWP get current measure";

        public const string DescriptionIso14443AAnticollision = "The aim of this function is to select one card between several ones.\r\nPerform the complete anticollision sequence and get the final SAK byte.";

        public const string ToolTipIso14443BSlotMarker = "Slot Marker";

        public const string FileUnsaved = "The active file is unsaved.\nDo you want to save it ?";

        public const string DescriptionExpCardStatus = "Expected card status.";

        public const string ToolTipSWPSendIFrame = "Send an Information frame";

        public const string DescriptionNfcDslReq = "Used by the initiator to deselect a target";

        public const string DescriptionSWPSendReset = "Send a Reset frame. A RSET frame is used to reset the sequence number variables in both endpoints.";

        public const string NodeATRLength = "ATR length";

        public const string NodeSignalTTL2 = "TTL2";

        public const string DescriptionIsoSendReceive = "This function may be used to implement proprietary protocols. A data buffer is transmitted to the card, then the\nreader waits for data coming from the card until all the desired data is received or the timeout expires\nIf the expected number of bytes is 0, the function returns when all characters are sent.\nThere is no protocol support.\nWhen characters are transmitted, the character guard-time used is the EGT.\nBetween the leading edge of the start bit of the last character sent by the MP300 and the start bit of the first\ncharacter sent by the card, BWT is used as time-out.\nAt least, the time-out between two consecutive characters sent by the card is CWT.\nIf BWT or CWT is set to 0, it is forced to 1 etu.";

        public const string DescriptionSWPSendREJ = "Send a Reject frame. A REJ frame is used to request the retransmission of frames";

        public const string DescriptionWaitEvent = "Wait event";

        public const string ToolTipUsbLlEnumerate = "Enumerate USB device";

        public const string NodeNfcSlp = "Sleep Request (SLP_REQ)";

        public const string DescriptionLLCReceiveFrame = "Wait for a frame received using LLC protocol layer. Read a SHDLC frame from the reception buffer. The SHDLC driver is in charge of the data flow control\nmanagement. If no frame is available, th function will return a timeout error. The timeout value is defined by the\nLLC_CP_SHDLC_RX_TIMEOUT parameter.The SWP driver is in charge of the data integrity.";

        public const string TooltipAdd = "Add two numbers";

        public const string DescriptionSWPDeactivate = "Deactivate the SWP interface and power off the card.";

        public const string NodeActivationSwpActivate = "SWP IO Activate";

        public const string NodeActivationI2cActivate = "I²C Activate";

        public const string NodeActivationI2cDeactivate = "I²C Deactivate";

        public const string Description14443_ASendPps = "This API allows to send the PPS command. It must be called after reception of the ATS obtained with API\nMPC_SendRATS or MPC_SendRATSFree.";

        public const string DescriptionMifareClassicCollisionNbBits = "Defines the number of used bits of the serial number for the pre-selection of the cards. It is normally set to 0 that means that no bit of the serial number are known.";

        public const string DescriptionIsoClockStop = "Stop or resume the clock, set tg and th";

        public const string DescriptionIsoClockStopTg = "Number of clock cycles while the clock must be kept running after the I/O line remains at Z state before stopping the clock (default is 1,860). Maximum value is 65,535 clock cycles.";

        public const string DescriptionIsoClockStopTh = "Number of clock cycles before the exchange on the I/O line after a clock resume.";

        public const string DescriptionIsoClockStopClockState = "Set the desired state of the clock : CLOCK_STOP_HIGH (12),CLOCK_STOP_LOW (13),CLOCK_RESUME (14)";

        public const string DescriptionIsoClockStopAfterEach = "If CLOCK_STOP_HIGH or CLOCK_CTOP_LOW is ored with CLOCK_AUTO_OFF (0x80000000), the clock will be automatically switched off after each APDU";

        public const string DefaultDirectory = "Script";

        public const string NodeIso14443_A = "Type A";

        public const string DescriptionIsoETUWidth = "Elementary Time Unit width in clock cycles. The value must be between 1 and 2047 clock count.";

        public const string ToolTip14443SendApdu = "Send APDU";

        public const string NodeExchangeUFrame = "Exchange Unnumbered Frame";

        public const string ToolTipConvention = "Set convention";

        public const string NodeReceive = "Receive";

        public const string DescriptionClockSource = "Select the internal or external clock";

        public const string ToolTipIso14443SelectDataRate = "Select Data Rate";

        public const string NodePacket = "Packet";

        public const string ToolTipSetDutyCycle = "Set Duty cycle (on pin C3)";

        public const string NodeSequencerClFramingTypeB = "Framing Type B";

        public const string DescriptionSWPReceiveREJ = "Receive a Reject frame. A REJ frame is used to request the retransmission of frames";

        public const string ToolTipSWPReceiveUA = "Wait for an UA frame";

        public const string ToolTipDescriptionPerturbationSwpRawFrame = "Raw Frame";

        public const string ToolTipBWT = "Set the Block Waiting Time in clock cycles";

        public const string ToolTipIso7816InitialEtu = "Initial etu";

        public const string DescriptionATRLength = "Specify the number of characters for the ATR (for out-of standard smart cards)";

        public const string DescriptionIsoConventionByte = "Convention to code data bytes in all subsequent characters.\n- LHHL LLL LLH sets up the inverse convention: state L encodes value 1 and moment 2 conveys the most significant bit (msb first). When decoded by inverse convention, the conveyed byte is equal to \'3F\'.\n- LHHL HHH LLH sets up the direct convention: state H encodes value 1 and moment 2 conveys the least significant bit (lsb first). When decoded by direct convention, the conveyed byte is equal to \'3B\'.";

        public const string NodeEGT = "EGT";

        public const string DescriptionSequencerClDelay = "Perform a time delay";

        public const string NodeTriggerOut = "Trigger Out";

        public const string ToolTipSequencerClFrameWaitingTimeValue = "Defines the time during which the card must answer after receiving a command. This timeout\nis expressed in μs.";

        public const string ToolTipIsoSendPps = "Send a PPS (Protocol and Parameters Selection) request";

        public const string DescriptionActivationSwpResetUnit = "Defines the unit for SWP reset in second, millisecond, microsecond or nanosecond";

        public const string DescriptionIsoT1SendIfs = "Send an Information Field Size  request. An IFS request is used to indicate the new maximum IFS value.";

        public const string DefaultScriptFilename = "Script1.lanrara";

        public const string ScriptError = "Script error";

        public const string ToolTipPinWrite = "Set ON or OFF a state on a pin.";

        public const string DescriptionSetExchgDataReceive = "Defines the number of characters to be received from the smart card";

        public const string ToolTipIso7816Rgt = "RGT";

        public const string DescriptionSWPSendFrame = "Send a SWP frame.";

        public const string TooltipSWPReceiveLPDU = "Wait for a LPDU frame";

        public const string ToolTip14443_ASendRATS = "Send Request Answer To Select command";

        public const string DescriptionSWPReceiveIFrame = "Receive an Information frame. A I frame carry upper-layer information and some control information. I-frame functions include sequencing, flow control, and error detection and recovery. I-frames carry send and receive sequence numbers.";

        public const string DescriptionSetParityOut = "In case of parity error while receiving character, the MP300 may activate the error signal.";

        public const string DescriptionSignalTrigout = "Provokes a low-high-low pulse on the trigout output. The signal will remain on the high state during 100ns, except if \"Duration\" parameter, expressed in ns, is provided";

        public const string NodeDeactivation = "Deactivation";

        public const string ToolTipIso7816StandardUsed = "Standard Used";

        public const string NodeSendFrameProtocol = "Send Frame Protocol";

        public const string NodeSendFrame = "Send Frame";

        public const string NodeSParameters = "S(Parameters)";

        public const string I2CNodeSendFrame = "Send";

        public const string NodeActivationCold = "ISO7816 Cold Activation";

        public const string DescriptionIsoATRLength = "If ATR is not ISO7816-3 compliant, specify the number of characters to be waited for.";

        public const string NodePinControl = "Pin Control";

        public const string DescriptionSequencerClRfFieldReset = "Switch off the RF field during an user defined duration, then switch on the RF field.\r\nNote: this command is deprecated. Prefer use the \"RF Field Reset test\" command to a better accuracy and feature.";

        public const string Description14443SelectFieldStrengthValue = "A value of 100% delivers a strength field approximately equals to 8 A/m at 0 cm (measured with the calibration coil described in ISO/IEC 10373-6) with the antenna PN : 907-2094.";

        public const string DescriptionSequencerClTriggerOut = "This command will set or reset one of the two triggers out. It may be used for triggering an oscilloscope.";

        public const string DescriptionNonBlockingMode = "Non-blocking mode means the command will return without waiting for the completion of the sequence. This feature is extremly powerful because the sequence and the script can be executed in parallel.";

        public const string TooltipSWPSendFrameCRC = "Data with specific CRC";

        public const string DescriptionIoL2VccL = "Defines the time between I/O low and Vcc low";

        public const string DescriptionSetExchgDataSend = "Contained the hexadecimal value of thes characters to be sent to the smart card";

        public const string NodeNfcProtocol = "Protocol";

        public const string NodeDescriptionTe = "defines the time between reset low and reset high (time te in ISO 7816-3, §6.3.3).";

        public const string ToolTipIso7816CurrentFD = "Current F/D";

        public const string DescriptionWaitTimeDelay = "Defines the period of time to wait ( ns or clock cycle according to unit)";

        public const string NodeActivate = "Activate";

        public const string DescriptionSWPWaitEvent = "Wait for a SWP event.";

        public const string DescriptionSequencerClFramingTypeB = "Allows to change each bit duration.";

        public const string LoopExecuted = "Executed loop : {0}/{1}";

        public const string NodeSequencerClFrameWaitingTime = "Frame Waiting Time";

        public const string ToolTipSetSignalMDR = "MDR signal";

        public const string ToolTipSWPReceiveReset = "Wait for a Reset frame";

        public const string ToolTipIso14443PiccResponseTime = "PICC Response Time";

        public const string TooltipSWPReceiveFrame = "Wait for a SWP frame";

        public const string LpduAct = "ACT Frame";

        public const string DescriptionResetLow = "Minimum number of clock cycles while C2 stays at low level";

        public const string ErrorFileCaption = "File error";

        public const string ToolTip14443FieldResetValue = "Defines the duration of the RF reset expressed in μs";

        public const string TooltipSwpBaudrate = "Set SWP baudrate";

        public const string Description14443_ASendFreeRATS = "This command must be send in order to get the Answer To Select of the card.";

        public const string NodeIWT = "Initial Waiting Time";

        public const string NodeWWT = "Work Waiting Time";

        public const string NodeNfcAtrReq = "Attribute Request (ATR_REQ)";

        public const string NodeIso7816 = "ISO7816";

        public const string NodeT1 = "Protocol T=1";

        public const string ToolTipSequencerClFrameDelayTime = "Frame Delay Time";

        public const string InvalidApdu = "The APDU parameters are invalid";

        public const string NodeResetLow = "Reset low time (Warm ATR)";

        public const string NodeProtocolTimeout = "Protocol Timeout";

        public const string ToolTip14443_ASendFreeRATS = "Send Free RATS";

        public const string DescriptionNfcSdd = "The aim of this function is to select one card between several ones.\r\nPerform the complete anticollision sequence and get the final SAK byte.";

        public const string DescriptionContactState = "Defines the desired state";

        public const string DescriptionContactMode = "Defines the execution mode.\r\nIf non-blocking mode is selected, the sequencer will process the next action immediately.\r\nIf blocking mode is selected (or omitted), the sequencer will wait for the selected contact to reach the desired level before processing the next action.";

        public const string DescriptionVicinityConfigure = "Configure the vicinity communication parameters for vicinity cards";

        public const string DescriptionVicinityConfigureCodingMode = "Defines the data coding mode from the simulator to the card.\r\nONE_OUTOF_4 selects the data coding mode 1 out of 4 (default value).\r\nONE_OUTOF_256 selects the data coding mode 1 out of 256.";

        public const string DescriptionVicinityConfigureDataRate = "Selects the high data rate or the low data rate from the card to the simulator.\r\nHIGH_DATA_RATE selects the high data rate (default value).\r\nDATA_RATE selects the low data rate.";

        public const string DescriptionVicinityConfigureSubCarrier = "Defines the number of subcarriers within the card response. It must be set to ONE_SUBCARRIER or TWO_SUBCARRIER. (FSK modulation).";

        public const string NodeTypeABCommon = "Type A/B Common";

        public const string GenericFrame = "Generic Frame";

        public const string DescriptionLlcReceiveHcp = "Wait for Host Controller Packet received using LLC protocol layer. Read a SHDLC frame from the reception buffer. The SHDLC driver is in charge of the data flow control\nmanagement. If no frame is available, the function will return a timeout error. The timeout value is defined by the\nLLC_CP_SHDLC_RX_TIMEOUT parameter.The SWP driver is in charge of the data integrity.";

        public const string NodeConvention = "Convention";

        public const string NodeIso14443Common = "Common commands";

        public const string ToolTipScriptMacro = "Execute a script file";

        public const string Description14443FelicaPollingCommand = "Sending the polling command to FeliCa card";

        public const string NodeNfcRslReq = "Release Request (RSL_REQ)";

        public const string NodeSequencerCl = "Reader Sequencer";

        public const string DescriptionSwpModulation = "SWP modulation";

        public const string DescriptionUsbPID = "USB Specification Standard Definition: PID_SETUP (0x2D), PID_IN (0x69), PID_OUT (0xE1)";

        public const string NodeActivation = "Add (Activation)";

        public const string ToolTipMifareClassicCollisionNbBits = "MIFARE Classic serial number bits number";

        public const string ToolTipSetClockSource = "Clock source";

        public const string ToolTipSequencerClDataRate = "Select Data Rate";

        public const string ToolTipSetFreq = "Set frequency (on pin C3)";

        public const string DescriptionSWPSendRNR = "Send a Receive Not Ready frame. A RNR frame is used to indicate that an endpoint is not ready to receive any information frames or acknowledgments";

        public const string DescriptionSetBitSampling = "For the incoming character, the sampling of each bit can be defined with a precision of one clock cycle. ";

        public const string ToolTipSwpS2ResumeTime = "Set S2 resume time";

        public const string NodeCloseSequence = "Close sequence";

        public const string NodeDeactivate = "Deactivate";

        public const string DescriptionIso14443AWakeUp = "A card in HALT state will enter the READY state if it receives WAKE UP command.";

        public const string DescriptionIso14443BSlotMarkerSlotNumber = "Slot number : 2 to N (N is the number of slots coded in the command REQB)";

        public const string NodeRequest = "Request";

        public const string NodeSwpThreshold = "SWP Threshold";

        public const string NodeRemoteCommand = "Remote command";

        public const string NodeExternalCall = "External Call";

        public const string NodeExchangeFrame = "Exchange Frame";

        public const string DescriptionLlcEnableAct = "Enable or disable the management the ACTivation processus by the LLC driver.";

        public const string DescriptionSWPSendRR = "Send a Receive Ready frame. A RR frame is used by an endpoint to indicate that it is ready to receive an information frame and/or aknowledge previously received frames.";

        public const string ToolTipOpenSequence = "Open a sequence. Mandatory before adding sequence action.";

        public const string ToolTipNfcSel = "Send a SEL_REQ";

        public const string DescriptionNfcid1NfcSel = "Defines the NFCID1 sent by the device in SDD_RES response.";

        public const string InvalidSFrame = "SFrame is invalid";

        public const string ToolTipIso14443BSlotMarkerSlotNumber = "2 to N (N is the number of slots coded in the command REQB)";

        public const string DescriptionSetActivationCold = "Defines the Activation sequence (Cold reset)";

        public const string NodeWaitTime = "Time";

        public const string DescriptionRemoteCommand = "Elementary command made of 4 characters. This low level command may affect MPManager stability.\r\nSee the User Manual of your device for a list of available commands.";

        public const string NodeFreq = "Frequency";

        public const string DescriptionIso14443BRequestSlotNumber = "Defines the number of slots (1, 2 , 4, 8 or 16).\nIf the number is equal to one, all the cards in the field must response. Else SlotMarker may be used to detect the response in one of the other slots.";

        public const string NodeBitSampling = "Bit sampling";

        public const string DescriptionSetParityIn = "Detect the error signal emitted by the smart card";

        public const string NodeSignalTrigout = "Trigout";

        public const string DescriptionNfcSense = "Used to probe the field for target in passive mode at 106Kbits/s.\nTarget in SENSE state shall process this command";

        public const string NodeExecuteSequence = "Execute sequence";

        public const string NodeSequencer = "Sequencer";

        public const string DescriptionSwpCurrentMeasure = "SWP get current measure";

        public const string NodeSequencerClExchange = "Exchange";

        public const string DescriptionSwpModulationDuration1 = "Defines the duration of a 'logic 1'.";

        public const string NodeBWT = "Block Waiting Time";

        public const string DescriptionSetPullUp = "Value of the pull-up resistor applied to contact C7(I/O)";

        public const string ToolTipSwpExchgReceive = "Receive SWP frame";

        public const string ToolTipI2cExchgReceive = "Receive I²C frame";

        public const string ToolTipCWT = "Set the Character Waiting Time in clock cycles";

        public const string ToolTip14443FelicaPollingCommandData = "ASCII hex string";

        public const string DescriptionSWPReceiveRR = "Wait for a Receive Ready frame. A RR frame is used by an endpoint to indicate that it is ready to receive an information frame and/or aknowledge previously received frames.";

        public const string DescriptionIso7816StandardUsed = "The allowed parameters are:\n-STD_ISO_7816 (0): The timing are computed from\nISO7816 standard.\n-STD_EMV_2000 (1): The timing are computed from\nEMV 2000 specification.\n-STD_3GPP (2):The timings are computed from 3GPP\nspecification.";

        public const string NodeIso7816Rgt2 = "RGT 2";

        public const string DescriptionStartCurrentMeasure = "Initialise the system in order to measure the current periodically after the detection of an event on the IO line and after a predefined time. This permits to get several measurements at given times. The\nmeasurements are downloaded using GetCurrentMeasure command.";

        public const string DescriptionIsoT1BGT = "BGT is the minimum delay between the leading edges of two consecutive characters transmitted in opposite directions.";

        public const string NodeExchangeLpdu = "Exchange LPDU";

        public const string DescriptionHexData = "Hexadecimal data.";

        public const string DescriptionGlitchVccValue = "New temporary Vcc value in mV.";

        public const string ToolTipIso7816MaxClkAtr = "Max Clock ATR";

        public const string ToolTipSequencerClPauseA = "Pause Type A";

        public const string ToolTipIso14443ARequest = "Request";

        public const string DescriptionIso14443SelectDataRatePCDtoPICC = "Represents the value of the data rate to use from PCD to PICC (kbits/s).\r\nNote :\r\nIf the embedded license is available, higher data rate for transmission are available : 1695, 3390 or 6780 kbits/s. These data rates require a higher bandwidth, therefore an antenna with a very low quality factor.";

        public const string DescriptionIso14443SelectDataRateFeliCa = "Represents the value of the data rate.";

        public const string ToolTipSequencerClSelectCardType = "Select card type";

        public const string NodeToolTipNfcAtrReq = "ATR_REQ is used by the initiator to activate a target.";

        public const string DescriptionSWPSendIFrame = "Send an Information frame.\r\nThe functions of the information command and response is to transfer sequentially numbered frames, each containing an information field, which might be empty, across the data link.\r\nThis command bypasses the LLC layer, and may lead to communication errors with the card.";

        public const string TooltipSWPDeactivate = "Deactivate SWP interface";

        public const string ToolTipSetSignalTTL3 = "TTL3 signal";

        public const string NodeSwpS2Delay = "S2 delay";

        public const string NodeReceiveRnr = "Receive Ready Not Ready Frame";

        public const string ToolTipIso14443BAttribCommand = "ASCII-hex string";

        public const string FileUnsavedCaption = "Unsaved changes";

        public const string NodeNfcAll = "Wake up All Request (ALL_REQ)";

        public const string ToolTipLoadConfig = "Load a configuration file";

        public const string NodeSwpStartCurrentMeasure = "SWP start current measure";

        public const string NodeIso14443 = "ISO14443    ";

        public const string ToolTipIso7816CheckAtr = "Check ATR";

        public const string NodeReset = "Reset";

        public const string ToolTipSequencerClFramingTypeBType = "Framing Type B";

        public const string NodeFelica = "FeliCa";

        public const string Description14443_FrameWaitingTimeValue = "Number of etu for the FWT";

        public const string ToolTipSequencerClPerturbation = "Perturbation";

        public const string NodeSREJ = "SREJ";

        public const string ToolTipIso14443BWakeUp = "Wake Up";

        public const string NodeStartCurrentMeasure = "Start Dynamic Current Measure";

        public const string UnexpectedSW = "Unexpected format for Status Word (SW)";

        public const string DescriptionIsoT1CWT = "CWT is the maximum delay between the leading edges of two consecutive characters in the block";

        public const string NodeRSET = "RSET";

        public const string NodeClockSource = "Clock source";

        public const string NodeUA = "UA";

        public const string NodeApdu = "APDU";

        public const string DescriptionGlitchVccDuration = "Duration of the glitch in ns.";

        public const string ApduAlreadyExist = "An APDU with the same name already exists. Please choose another name.";

        public const string DescriptionWaitTime = "Wait time";

        public const string NodeSwp = "SWP";

        public const string NodeSend = "Send";

        public const string DescriptionLlcActFrameType = "Select the ACT frame type.";

        public const string ToolTipUsbLlSendPacket = "Send a packet";

        public const string NodeSignalTTL3 = "TTL3";

        public const string Node781612 = "ISO7816-12";

        public const string NodeLpdu = "LPDU";

        public const string NodeStartSpy = "Start Spy";

        public const string NodeStopSpy = "Stop Spy";

        public const string DescriptionIsoEGT = "The Extra Guard Time indicates that, before being ready to receive the next character, the card requires the following delay from the leading edge of the previous character transmitted either by the card or by the interface device.";

        public const string NodeEtuWidth = "Etu Width";

        public const string NodeLoadConfigCommand = "Load config";

        public const string NodeNfc = "NFC";

        public const string DescriptionIso14443BRequest = "The Type B Request command (REQB) sent by the lower tester is used to probe the field for PICCs of type B.";

        public const string DescriptionNS = "Number of next information frame to receive.";

        public const string DescriptionSequencerClFramingTypeBType = "Framing Type B";

        public const string DescriptionEtuWidthBitByBit = "Defines bit witdth for the ten bits";

        public const string DescriptionLLCReset = "Reset the LLC protocol layer. The reset of the data link layer is used to reset the protocol state variable in the\naddressed endpoint.";

        public const string DescriptionIso14443BWakeUpSlotNumber = "Defines the number of slots (1, 2 , 4, 8 or 16).\nIf the number is equals to one, all the cards in the field must respond. Otherwise, the PICC must choose randomly a slot in which it must answer.";

        public const string DescriptionAfi = "AFI (Application Family Identifier) represents the type of application targeted by the PCD and is used to preselect PICCs before the ATQB. Only PICCs with applications of the type indicated by the AFI may answer to a REQB/WUPB command with AFI different to \'00\'. When AFI equals \'00\', all PICCs shall process the REQB/WUPB.";

        public const string DescriptionExtendedAtqbSupported = "If set, the REQB/WUPB will indicate that the extended ATQB is supported.\r\nThe optional Extended ATQB byte (4th byte of protocol info field) allows the PICC to defines the Start-up Frame Guard time Integer (SFGI).";

        public const string Description14443_ASendRATS = "The RATS command may be sent as next command after receiving the SAK and check if an ATS is available (by checking the bit b6 of the SAK). When the card receives the RATS command, it sends its ATS (Answer To Select).\nThe command RATS and the ATS content are described in the 14443-4 standard.";

        public const string NodeCardDetect = "Card Detect";

        public const string NodeReceiveFrame = "Receive frame";

        public const string NodeExchgSend = "Send ISO data";

        public const string NodeHalt = "Halt";

        public const string DescriptionSWPReceiveUFrame = "Receive a Unnumbered frame. A U frame carry control information. U-frame functions include link setup and disconnection, as well as error reporting. U-frames carry no sequence numbers.";

        public const string DescriptionSequencerClDataRate = "Usually the initial data rate is equal to 106 kbits in each direction. It is recommended to start the scenario with a call to this API giving parameter 106 for the PCD and the PICC.";

        public const string DescriptionWaitEventSelected = "Defines the event to wait";

        public const string DescriptionSWPReceiveFrame = "Wait for a SWP frame. ";

        public const string DescriptionUsbLlEnumerate = "Enumerates an activated device. Retrieves the device descriptor, and all the configuration descriptors. It also set the USB address of the device.";

        public const string NodeSendIFrame = "Send IFrame";

        public const string Custom = "Custom";

        public const string ToolTipIso14443BAttrib = "Attrib";

        public const string ToolTipUsbOpen = "Open the USB driver";

        public const string Script = "Script";

        public const string DescriptionWaitEventNbCharacter = "Defines the number of characters";

        public const string DescriptionPinWrite = "This function allows switching on or switching off a state on one contact. ";

        public const string NodeSequencerClDataRate = "Select Data Rate";

        public const string ToolTipSetPullUp = "Set Pull up (on pin C7)";

        public const string CommandUnknown = "The following command is unknown :";

        public const string NodeSwpModulation = "SWP Modulation";

        public const string ToolTipIWT = "Set the Initial Waiting Time";

        public const string NodeSequencerClAutomaticSwtxRequest = "Automatic S(WTX)Request";

        public const string ToolTipSequencerClAutomaticSwtxRequest = "Activate or deactivate the automatic handling of S(WTX) Response";

        public const string DescriptionSequencerClAutomaticSwtxRequest = "Activate or deactivate the automatic handling of S(WTX) Response\r\nUsing this function, the reader sequencer will automatically manage the handling of S(WTX) Request/Response pairs. In this mode, the sequencer generates a correct S(WTX) response according to the S(WTX) Request received.\r\nThis function must be activated using the Start command, and deactivating with the Stop command (e.g. at the end of the script).\r\nNote: The script must not contain S(WTX) Request if this mode is activated.";

        public const string DescriptionSequencerClSwtxResponse = "Select the activation/deactivation mode of the automatic S(WTX) Response management";

        public const string DescriptionSequencerClSwtxStop = "Stop the automatic handling of the S(WTX) Request/Response pairs.";

        public const string DescriptionSequencerClSwtxNoCid = "Start the automatic handling of the S(WTX) Request/Response pairs.\r\nThe CID will not be managed: this mode should be used when no CID is exchanged between the reader and the card.";

        public const string DescriptionSequencerClSwtxCid = "Start the automatic handling of the S(WTX) Request/Response pairs.\r\nThe CID will be automatically managed: this mode should be used when a CID is exchanged between the reader and the card.";

        public const string DescriptionPinState = "The pin can be switched ON or OFF, pulled up to Vcc, set to Vcc or set to a High impedance state.";

        public const string NodeSendRej = "Send Reject Frame";

        public const string DescriptionTipUsbLlReset = "Reset USB bus. The bus reset duration is set to 10 ms.";

        public const string DescriptionSWPS2ResumeTime = "Set the S2 resume time : wake-up bit duration on a SWP Resume.";

        public const string NodeSwpCurrentMeasure = "SWP get current measure";

        public const string NodeSwpExchgReceive = "Receive SWP data";

        public const string NodeI2cExchgReceive = "Receive I²C data";

        public const string ToolTipVicinityExchangeCmd = "Send a command to a vicinity card and get the response";

        public const string ToolTipIso7816TimeoutNullByte = "Timeout Null Byte";

        public const string ToolTipSetExchgDataReceive = "Receive ISO Data";

        public const string ToolTipSetExchgI2cDataReceive = "Receive I²C Data";

        public const string ToolTipSetExchgSwpDataReceive = "Receive SWP Data";

        public const string FramingTypeBCl = "Framing Type B";

        public const string DescriptionSWPActivate = "Power up the card and activate the SWP interface. If VCC was not established, this command will set VCC before activating SWIO line.";

        public const string DescriptionMifareClassicAnticollision = "The aim of this function is to select one card between several one (cascade level 1).";

        public const string DescriptionMifareClassicAnticollisionCl2 = "The aim of this function is to select one card between several one (cascade level 2).";

        public const string DescriptionMifareClassicAnticollisionCl3 = "The aim of this function is to select one card between several one (cascade level 3).";

        public const string NodeExchgSwpSendCrc = "Send SWP CRC";

        public const string ToolTipBGT = "Set Block Guard Time in clock cycles";

        public const string ToolTipNfcSlp = "Send a SLP_REQ";

        public const string NodeVcc = "Vcc";

        public const string NodeSFrame = "SFrame";

        public const string DescriptionIso14443BAttribCommand = "ASCII-hex string representing the ATTRIB command to send.";

        public const string NodeConfig = "Configure";

        public const string DescriptionGuartimeValue = "Specifies the value of the guard time in etu";

        public const string DescriptionUserevent = "A user event may be set at any time. It will be added in the log file and will be visible in the viewer.";

        public const string ToolTip14443SelectFieldStrength = "Select Field Strength";

        public const string Description14443PowerOff = "Set field strength to 0";

        public const string ToolTipSWPSendRNR = "Send a Receive Not Ready frame";

        public const string NodeParityIn = "Parity In";

        public const string DescriptionCardDetect = "Check the status of the card (absent or present)";

        public const string ToolTipSetVcc = "Set Vcc (on pin C1)";

        public const string ToolTip14443PowerOff = "Power Off";

        public const string DescriptionIsoResetLow = "Defines the minimum number of clock cycles during the reset pin is forced low. The default value is 1 488 (4 etu).";

        public const string DescriptionLLCActivate = "Activate the Logical Link Control communication layer. Activate the SWP layer and start the LLC driver.";

        public const string NodeWait = "Add (Wait)";

        public const string ToolTipIsoSendReceive = "Send Receive";

        public const string DescriptionMeasureTriggerDelay = "Waiting time between the condition and the first measurement expressed in μs. It must be a multiple of period value.";

        public const string ToolTipStartVoltageMeasure = "Start voltage measure";

        public const string NodeReceiveLpdu = "Receive LPDU frame";

        public const string NodeExchReceive = "Receive ISO data";

        public const string DescriptionRGT1Value = "Defines specifie the value of the return guard time in etu";

        public const string attribTRODescription = "Minimum TR0 indicates to the PICC the minimum delay before responding after the end of a command sent by a PCD.\nTR0_0          \nTR0 = 64/fs for PCD to PICC bit rate of fc/128, fc/64, fc/32 and fc/16\n        \nTR0_1     \nTR0 = 48/fs for PCD to PICC bit rate of fc/128 ; \nTR0 = 32/fs for PCD to PICC bit rate of fc/64 ; \nTR0 = 16/fs for PCD to PICC bit rate of fc/32 and fc/16 \n        \nTR0_2\nTR0 = 16/fs for PCD to PICC bit rate of fc/128 ;\nTR0 = 8/fs for PCD to PICC bit rate of fc/64 ;\nTR0 = 4/fs for PCD to PICC bit rate of fc/32 and fc/16 ;";

        public const string DescriptionUsbEndpoint = "EndPoint number in the Configuration Descriptor.";

        public const string NodeSelectFieldStrength = "Select Field Strength";

        public const string NodeErrorSignal = "Parity Error Signal";

        public const string ToolTipActivationSwpActivate = "SWP Activate";

        public const string ToolTipActivationI2cActivate = "I²C Activate";

        public const string DescriptionResetL2ClockOff = "Defines the time between reset low and clock off. Physically, the timing specified will be respect, but due to some analog reasons, a latency may be observed in the spy data provided by the MP300";

        public const string NodeSendRR = "Send Receive Ready Frame";

        public const string DescriptionLlcProtocol = "Select the LLC protocol : SHLDC to send/receive IFrame, CLT to send/receive CLT frame, RAW to send/receive RAW SWP frame.";

        public const string ToolTipUsbLlClose = "Close the USB driver";

        public const string DescriptionSetDeactivation = "Deactivation\r\nReset is set to low, clock is set to low, C6 is deactivated, I/O is set to low and VCC is deactivated.";

        public const string DescriptionSWPS2BitDuration = "Set S2 bit duration : duration of a ‘1’ bit on S2.";

        public const string Description14443SendFrame = "This function allows to exchange frame according to the half duplex block transmission protocol.";

        public const string NodePerturbationParity = "Force a parity error";

        public const string DescriptionCheckParity = "If enabled, an error will occur when data is received with parity error.";

        public const string NodeDescriptionTb = "Defines the time between clock activation and reset high (time tb in ISO 7816-3, §6.2.2).";

        public const string DescriptionTg = "I/O must remains at state Z for at least tg clock cycles before clock stop";

        public const string NodeUsb = "USB";

        public const string ToolTipEtuWidth = "Set Etu width in clock cycles";

        public const string NodeREJ = "REJ";

        public const string NodeLowLevel = "Low level";

        public const string ToolTipNfcDslReq = "Send a DSL_REQ";

        public const string ToolTipSetDeactivation = "Deactivation";

        public const string DescriptionIso14443BAttrib = "This API is mandatory before any exchange of APDU because the system must take into account some information containing in the ATTRIB command (FSD, CID etc.)";

        public const string SwpModlationUnit = "Defines the unit of the duration in nanosecond, microsecond and percent";

        public const string Description14443_ASendPpsDri = "DRI parameter : 0 ,1 ,2 or 3";

        public const string NodeSendReceive = "Send Receive";

        public const string DescriptionWaitTimeUnit = "Defines the unit (ns or clock cycle)";

        public const string ToolTipnfcPollReq = "Send a POLL_REQ";

        public const string DescriptionBlockingModeInfTimeout = "An infinite timeout means the command will return only on the completion of the sequence.";

        public const string NodePowerOff = "Power Off";

        public const string NodeHcp = "HCP";

        public const string Description14443PowerOn = "Set the RF field strength to the default value or to a value specified by the user";

        public const string DescriptionIso14443BHalt = "The HLTB Command is used to set a type B card in HALT state and stop responding to a REQB. After answering to this command the PICC shall ignore any commands except the WUPB Command.";

        public const string ToolTipMifareClassicAnticollision = "MIFARE Classic Anticollision Cascade level 1";

        public const string ToolTipMifareClassicAnticollisionCl2 = "MIFARE Classic Anticollision Cascade level 2";

        public const string ToolTipMifareClassicAnticollisionCl3 = "MIFARE Classic Anticollision Cascade level 3";

        public const string DescriptionBitSamplingAll = "Defines bit sampling for all bits";

        public const string ToolTipSetVolVoh = "Set Vol Voh  (on pin C7)";

        public const string ToolTipIoActivate = "SWP IO Activate";

        public const string NodeNfcConfigure = "Configure";

        public const string ToolTipIso14443BRequestSlotNumber = "Number of slots (1, 2 , 4, 8 or 16)";

        public const string NodeOpenSequence = "Open sequence";

        public const string NodePerturbationSwpRawFrame = "SWP Raw Frame";

        public const string NodeReceiveSrej = "Receive Selective Reject Frame";

        public const string DescriptionSequencerClFrameWaitingTimeValue = "Defines the time during which the card must answer after receiving a command. This timeout\nis expressed in μs.";

        public const string NodeIoDeactivate = "IO Deactivate";

        public const string NodeNfcPollReq = "Polling request  (POLL_REQ)";

        public const string DescriptionIso7816ErrorSignal = "Used to disable or enable the error signal handling.";

        public const string ToolTipIso14443BRequest = "Request";

        public const string ToolTipSetRGT1 = "Set RGT1";

        public const string ToolTipSwpStartCurrentMeasure = "SWP start current measure";

        public const string ToolTip14443SendFrame = "Send Frame";

        public const string NodeSendReceiveB = "Send Receive B";

        public const string NodeIso14443_B = "Type B";

        public const string DescriptionNfcExchangeData = "This function allows to send and receive data according to the ISO 18092 frame format.\nThe tool must be configured as an initiator in passive or active mode.\nThe synchro bytes B2, 4D or the start byte F0, the LEN byte as well as the two CRC bytes are added to the data.";

        public const string LpduNone = "Select a lpdu";

        public const string DescriptionVicinityExchangeCmd = "Send a command to a vicinity card and get the response";

        public const string Description14443CheckAtrValue = "If value passed is OFF(0), no ATR analysis is performed and device active parameters will be applied. If value passed is ON (1 - default) the ATR is analysed and subsequent computed timings will be applied.... etc";

        public const string DescriptionParityOutDuration = "Defines the duration of the error signal";

        public const string ToolTipSetVilVih = "Set Vil Vih  (on pin C7)";

        public const string DescriptionParityOutStartError = "Defines the start of the error signal.";

        public const string ToolTipSWPReceiveRNR = "Wait for a Receive Not Ready frame";

        public const string ToolTip14443_ASendPpsDRI = "DRI (Divisor Receive Integer: PCD to PICC) parameter : 0, 1, 2 or 3";

        public const string DescriptionContactPin = "Defines the contact number";

        public const string NodeDoTempo = "Delay";

        public const string ToolTipDoTempo = "Tempo";

        public const string NodeEtuWidthATR = "Etu Width ATR";

        public const string DescriptionIsoETUWidthAtr = "Set the initial etu when getting ATR";

        public const string ToolTipEtuWidthATR = "Set Etu width in clock cycles when getting ATR";

        public const string DescriptionUsbCustomRequest = "Send a request of any type to the peripheral using the control endpoint";

        public const string NodeUsbCustomRequest = "Custom request";

        public const string ToolTipUsbCustomRequest = "Custom request";

        public const string DescriptionUsbBmRequestType = "Request Type";

        public const string DescriptionUsbBRequest = "Request Value";

        public const string DescriptionUsbWIndex = "See USB Specification";

        public const string DescriptionUsbWLength = "See USB Specification";

        public const string DescriptionUsbWValue = "See USB Specification";

        public const string DescriptionUsbpData = "Data of the request";

        public const string DescriptionUsbExpectedData = "Expected response to the request.";

        public const string DescriptionSwpActData = "Data field of the ACT payload. This field is used to encode the power mode (for Act power mode frame) or SyncId (for SyncId frame).";

        public const string DescriptionSwpActFr = "FR = 1 : The UICC shall repeat the last send sent ACT frame.\nFR = 0 : The UICC shall not repeat the last ACT frame. The CLF shall ignore the FR bit.";

        public const string DescriptionSwpActInfo = "ACT info field contains extended capability indication such as SWP bit durations. ";

        public const string DescriptionSwpActType = "Frame type ( given byACT_CTRL)";

        public const string DescriptionIsoDeactivateSignal = "This function switches off all signals applied to the card except Vcc (C1).";

        public const string NodeIsoDeactivateSignal = "IO Deactivate";

        public const string ToolTipIsoDeactivateSignal = "This function switches off all signals applied to the card except Vcc (C1).";

        public const string DescriptionIccMonitorType = "START: Start the measurement.\nREAD: Get the Icc value.\nSTOP: Stop the measurement.";

        public const string DescriptionIccMonitor = "This function will measure continuously ICC in order to get the maximum value.";

        public const string DescriptionUsbSuspend = "Suspend USB bus if state is ON, resume if OFF.";

        public const string DescriptionUsbSuspendState = "State On: Suspend\nState Off: Resume";

        public const string LabelUsbState = "State";

        public const string ToolTipUsbSuspend = "Suspend USB bus if state is ON, resume if OFF.";

        public const string NodeUsbSuspend = "Suspend";

        public const string DescriptionSwpConfBlokingMode = "Control how \"SWP receive\" function  managed its received data.";

        public const string DescriptionSwpConfBlokingModeSateOn = "The function SWP receive will wait for data if the amount requested is not yet present (until the SWP timeout is reached).";

        public const string NodeSwpConfBlokingMode = "Blocking mode";

        public const string ToolTipSwpConfBlokingMode = "Change the blocking mode parameter";

        public const string DescriptionSwpConfBlokingModeSateOff = "The function SWP receive will leave immediately if unsufficient data is present at the time of reading.";

        public const string DescriptionInitialeETUValue = "New value of initial etu.";

        public const string DescriptionIsoMaxClkAtrValue = "Value of the maximum number of clock cycles.\nThe default value is 40000.";

        public const string DescriptionIsoMaxClkAtrInfiniteValue = "If checked, the timeout will be infinite";

        public const string DescriptionIsoPowerOffOnAtrErrorValueOff = "The deactivation sequence is called if the activation sequence returns an error (default).";

        public const string DescriptionIsoPowerOffOnAtrErrorValueOn = "Voltages on all pin remain applied after activation sequence, even if the function returns an error (time out, invalid ATR,…)";

        public const string DescriptionIfsRequestValue = "New maximum IFS value.";

        public const string DescriptionRgtValue = "Interval between the leading edge of the last character sent by the card and the leading edge of the first character sent by the terminal.";

        public const string DescriptionSendReceiveBdata = "Data to send";

        public const string DescriptionSendReceiveBNbByte = "Number of bytes to send";

        public const string DescriptionSendReceiveBNbByteExp = "Number of bytes expected";

        public const string DescriptionSendReceiveBTimeO = "Timeout in etu";

        public const string DescriptionSignalErrorOff = "Error signal handling is disable.";

        public const string DescriptionSignalErrorON = "Error signal handling is enable.";

        public const string DescriptionStandardUsed3GPP = "The timing are computed according to 3GPP specification.";

        public const string DescriptionStandardUsedEMV2000 = "The timing are computed according to EMV2000 specification.";

        public const string DescriptionStandardUsedIso7816 = "The timing are computed according to ISO7816 standard.";

        public const string DescriptionStandardUsedContact = "Defines the standard used to compute the timings";

        public const string DescriptionSwpStartMeasNbSample = "Defines the number of samples to get (1 to 255).";

        public const string DescriptionTimeoutNullByteValue = "Timeout value, expressed in ms";

        public const string DescriptionCurrentMeasureRangeC1 = "Current range to be used. This parameter is only useful for the contact C1 (PIN_VCC).";

        public const string DescriptionSeqSwpIoResetDuration = "Defines the duration during witch SWP signal is set to low state ( from 10 µs up to 4,294,967,295 µs).";

        public const string DescriptionSeqSwpIoResetUnit = "Defines duration unit. ";

        public const string DescriptionSeqMeasBurstCurrPin = "Pin on which the measurement will happen .";

        public const string DescriptionSeqMeasBurstCurrRange = "Defines the range that will be used for the current measure.";

        public const string TitleSeqMeasBurstPeriod = "Period";

        public const string TitleSeqMeasBurstSampleCount = "Sample count";

        public const string DescriptionSeqMeasBurstVoltage = "Defines the pin on which the voltage measure will happen. ";

        public const string DescriptionSeqSwpExchgSendCrcCharacters = "Hexadecimal value of the characters to be sent to the smart card over the SWP protocol. ";

        public const string DescriptionSeqSwpExchgSendCrcCRC = "Defines the CRC to be sent";

        public const string DescriptionSetExchgDataSendSeqSwp = "Send characters to the smart card over the SWP protocol.\nNote that the sequencer cannot send more than 4 SWP frames in the same sequence.";

        public const string DescriptionSeqPinControlPin = "Available pins";

        public const string DescriptionMiscExecuteScriptFilename = "Defines the path of the script file  to execute.";

        public const string DescriptionMiscLoadConfigFileName = "Defines the path of the configuration file to execute.";

        public const string DescriptionMiscExternalCall = "Defines the path of the external library.";

        public const string DescriptionMiscExternalNameSpace = "Defines the namespace of the external library.";

        public const string DescriptionMiscExternalClassName = "Defines the class of the external library to be called.";

        public const string DescriptionMiscExternalCallStep = "Defines the step parameter to be passed to the external library";

        public const string DescriptionMoscTempoParam = "Defines the maximum execution time for the scenario (ms).";

        public const string DescriptionSeqSignalStateHigh = "Signal state is set to high";

        public const string DescriptionSeqSignalStateLow = "Selects the signal state, low or high.";

        public const string DescriptionSeqUserEventEvent = "Defines witch event will be sent.";

        public const string DescriptionSeqNumNbOccurParam = "Defines the number of consecutive parity error on the same repeated character.";

        public const string DescriptionSeqParityInParam = "Forces a parity error in reception for the next character";

        public const string DescriptionSeqParityOutParam = "Forces a parity error in transmission for the next character. ";

        public const string DescriptionSeqRawFrameTrace = "Defines the string containing the hexadecimal value of the characters to be sent.";

        public const string DescriptionSeqSwpRawFrameNumBit = "Defines the number of bits to send.";

        public const string DescriptionNfcCollisionAvoidance = "Perform the RF collision avoidance in order to switch the RF field on in the NFC Initiator Active Mode configuration.";

        public const string NodeNfcCollisionAvoidance = "Collision Avoidance";

        public const string ToolTipNfcCollisionAvoidance = "Perform the RF Collision Avoidance";

        public const string DescriptionNfcSendFrameAsTarget = "Provided that the NFC target Active Mode is selected, this API allows to send a frame to an initiator in active mode.";

        public const string DescriptionWaitAndGetFrameAsTarget = "Provided that the NFC target Active Mode is selected, this API allows to wait and get a frame coming from an initiator in active mode. The frame waiting time is expressed in milliseconds .";

        public const string DescriptionNfcWaitAndSendFrame = "Provided that the NFC target Active Mode is selected, this API allows to wait and get a frame coming from an initiator in active mode and, to send a frame to an initiator in active mode. The frame waiting time is expressed in milliseconds.";

        public const string NodeNfcSendFrameAsTarget = "Send Frame as Target";

        public const string NodeWaitAndGetFrameAsTarget = "Wait Frame from Initiator";

        public const string NodeNfcWaitAndSendFrame = "Wait Frame and Send Frame";

        public const string ToolTipNfcSendFrameAsTarget = "Send Frame as Target";

        public const string ToolTipWaitAndGetFrameAsTarget = "Wait Frame from Initiator";

        public const string ToolTipNfcWaitAndSendFrame = "Wait Frame from Initiator and Send Frame as Target ";

        public const string DescriptionNfcWaitAndGetFrameAsTargetTimeout = "Frame waiting time in milliseconds.";

        public const string NodeTarget = "Active Target";

        public const string ToolTipNfcWaitAndGetFrameAsTargetTimeout = "Waiting time in milliseconds.";

        public const string DescriptionSimulatorClExchange = "Defines an PCD/PICC exchange. The system waits for a frame coming from the PCD and simulates a PICC answer.";

        public const string DescriptionSimulatorClExchangeTypeA106SendBits = "Defines an PCD/PICC exchange with bits control. The system waits for a Type A frame at 106 kbit/s coming from the PCD and simulates a PICC answer with the specified number of bits.\r\nThis can be used to simulate Mifare ACK/NACK responses.";

        public const string NodeSimulatorCl = "Card Emulation Sequencer";

        public const string NodeSimulatorClExchange = "Exchange";

        public const string ToolTipSimulatorClExchange = "Simulator exchange";

        public const string NodeSimulatorClExchangeTypeA106SendBits = "Wait PCD 106 & send bits";

        public const string ToolTipSimulatorClExchangeTypeA106SendBits = "Simulator exchange PCD A 106 and send bits";

        public const string NodeCloseSimulator = "Close";

        public const string NodeExecuteSimulator = "Execute";

        public const string NodeOpenSimulator = "Open";

        public const string ToolTipCloseSimulator = "Close simulator";

        public const string ToolTipExecuteSimulator = "Execute simulator";

        public const string ToolTipOpenSimulator = "Open simulator";

        public const string DescriptionSimulatorClChangeDataRate = "Usually the initial data rate is equal to 106 kbits in each direction. It is recommended to start the scenario with a call to this API giving parameter 106 for the PCD and the PICC. Then if the PCD asks to change the data rate by sending a PPS request command for type A or ATTRIB command for type B, this API must be called with the adequate parameters.\nThis command is not compatible with Vicinity: Use \"Vicinity Data Rate\" instead.";

        public const string NodeSimulatorClChangeDataRate = "Change data rate";

        public const string ToolTipSimulatorClChangeDataRate = "Change Data Rate";

        public const string DescriptionSimulatorClEOFDuration = "Regarding type B, defines the duration of the EOF expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string DescriptionSimulatorClFrameDelayTime = "It is the time between the last rising edge of the modulation coming from the PCD and the first modulation of the simulated frame type A, type FeliCa or type Vicinity.";

        public const string DescriptionSimulatorClFrameDelayTimeValue = "Defines the Frame delay time expressed in periods of the carrier.";

        public const string DescriptionSimulatorClParityError = "Type A only - Defines the number of the byte in which a parity error will be generated in the next frame that will be sent. Only one byte of the frame can be assigned.";

        public const string DescriptionSimulatorClTriggerOut = "This command will set or reset the trigger out state. It may be used for triggering an oscilloscope.";

        public const string NodeSimulatorClEOFDuration = "EOF Duration";

        public const string NodeSimulatorClFrameDelayTime = "Frame Delay Time";

        public const string NodeSimulatorClParityError = "Parity Error";

        public const string NodeSimulatorHcrInit = "Initialize HCR Sequence";

        public const string DescriptionSimulatorHcrInit = "Defines the HCR init message to send to the CLF.";

        public const string ToolTipSimulatorHcrInit = "Initialize HCR Sequence";

        public const string ToolTipSimulatorHcrInitDelay = "Defines the time in clock cycles between the Clock_ON_HCR event and the transmission of the HCR SE message.";

        public const string ToolTipSimulatorHcrInitHcrMessage = "Byte representing the HCR message.";

        public const string NodeSimulatorHcrExchange = "HCR CLF/SE Exchange";

        public const string DescriptionSimulatorHcrExchange = "Defines an HCR CLF/SE exchange. The system waits for a HCR message coming from the CLF and simulates a HCR SE answer.";

        public const string ToolTipSimulatorHcrExchange = "HCR CLF/SE Exchange";

        public const string ToolTipSimulatorHcrExchangeClfMessage = "Expected CLF Frame.";

        public const string ToolTipSimulatorHcrExchangeSeMessage = "SE_ACK Message.";

        public const string ToolTipSimulatorClEOFDuration = "EOF Duration";

        public const string ToolTipSimulatorClFrameDelayTime = "Frame Delay Time";

        public const string ToolTipSimulatorClFrameDelayTimeValue = "Time expressed in clk";

        public const string ToolTipSimulatorClParityError = "Parity Error";

        public const string ToolTipSimulatorClTriggerOut = "Trigger Out";

        public const string DescriptionSimulatorClEOFDurationValue = "Defines the duration of the EOF expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string DescriptionSimulatorClExtraGuardTimeValue = "Defines the duration of the EGT expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string DescriptionSimulatorClSOFHighValue = "Defines the SOF high duration expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string DescriptionSimulatorClSOFLowValue = "Defines the SOF low duration expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string DescriptionSimulatorClTR0Value = "Defines the time TR0 expressed in periods of the carrier.";

        public const string DescriptionSimulatorClTR1Value = "Defines the time TR1 expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string DescriptionSimulatorClTrfValue = "Defines the time fs to fs off expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string DescriptionSimulatorExtraGuardTime = "Type B only - Defines the time between the end of the stop bit of the preceding character and the start bit of the next character.";

        public const string DescriptionSimulatorExtraGuardTimeEof = "Type B only - Defines the time between the end of the stop bit of the last character and the End of Frame.";

        public const string DescriptionSimulatorSOFHigh = "Type B only - Defines the time between the end of the SOF low and the next phase change indicating the first start bit of the frame.";

        public const string DescriptionSimulatorSOFLow = "Type B only - Defines the SOF low duration expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string DescriptionSimulatorTR0 = "Type B only - Defines the time TR0 between the rising edge of the modulation coming from the PCD and the first modulation of the type B PICC answer.";

        public const string DescriptionSimulatorTR1 = "Type B only - Defines the time TR1 during which the simulator will applied the subcarrier (Fs) before the generation of the first phase change.";

        public const string DescriptionSimulatorTrf = "Type B only - Defines the time fs on to fs off expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string NodeSimulatorExtraGuardTime = "Extra Guard Time";

        public const string NodeSimulatorExtraGuardTimeEof = "Extra Guard Time (EOF)";

        public const string NodeSimulatorSOFHigh = "SOF High";

        public const string NodeSimulatorSOFLow = "SOF Low";

        public const string NodeSimulatorTR0 = "TR0";

        public const string NodeSimulatorTR1 = "TR1";

        public const string NodeSimulatorTrf = "TRF";

        public const string ToolTipSimulatorClEOFDurationValue = "Defines the duration of the EOF expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string ToolTipSimulatorClExtraGuardTimeValue = "Defines the duration of the EGT expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string ToolTipSimulatorClSOFHighValue = "Defines the SOF high duration expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string ToolTipSimulatorClSOFLowValue = "Defines the SOF low duration expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string ToolTipSimulatorClTR0Value = "Defines the time TR0 expressed in periods of the carrier.";

        public const string ToolTipSimulatorClTR1Value = "Defines the time TR1 expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string ToolTipSimulatorClTrfValue = "Defines the time fs to fs off expressed in periods of the carrier. It must be a multiple of 16 periods.";

        public const string ToolTipSimulatorExtraGuardTime = "Extra Guard Time";

        public const string ToolTipSimulatorExtraGuardTimeEof = "Extra Guard Time (EOF)";

        public const string ToolTipSimulatorSOFHigh = "SOF High";

        public const string ToolTipSimulatorSOFLow = "SOF Low";

        public const string ToolTipSimulatorTR0 = "TR0";

        public const string ToolTipSimulatorTR1 = "TR1";

        public const string ToolTipSimulatorTrf = "Time fs to fs off";

        public const string DescriptionSimulatorSequenceError = "Each byte of a PICC frame type A 106 kbits comprised 9 sequences D or E (including the parity bit). This API allows to change one of the sequence by another sequence in the next frame that will be sent. This allows to create a parity error as well as a collision. ";

        public const string NodeSimulatorSequenceError = "Sequence Error";

        public const string ToolTipSimulatorSequenceError = "Sequence Error";

        public const string DescriptionSimulatorClSequenceErrorByteNbValue = "Defines the number of the byte in which a sequence will be changed. Only one byte of the frame can be assigned.";

        public const string DescriptionSimulatorClSequenceErrorSequenceErrorValue = "Defines the sequence to program It can take the following values :\n- \'Sequence error C\' that will create a collision\n- \'Sequence error D\' that will generate a sequence D\n- \'Sequence error E\' that will generate a sequence E";

        public const string DescriptionSimulatorClSequenceErrorSequenceNbValue = "Defines the number of the sequence in the byte. This is a number from 1 to 9. 1 indicates the first bit that is sent, 9 indicates the parity bit.";

        public const string ToolTipSimulatorClSequenceErrorByteNbValue = "1 byte in which the sequence will be changed";

        public const string ToolTipSimulatorClSequenceErrorSequenceErrorValue = "The sequence to program";

        public const string ToolTipSimulatorClSequenceErrorSequenceNbValue = "The number of the sequence in the byte";

        public const string DescriptionSimulatorClDataRatePCDValue = "Defines the data rate of the PCD";

        public const string DescriptionSimulatorClDataRatePICCValue = "Defines the data rate of the PICC";

        public const string DescriptionSimulatorClTriggerOutValue = "Define either trigger OUT1 (T1) or trigger OUT2 (T2)";

        public const string DescriptionSimulatorClTriggerStateValue = "Define the state of the signal. Either ON or OFF";

        public const string DescriptionSimulatorClUserEventValue = "One of eight user events available (0 to 7).";

        public const string DescriptionSimulatorClExchangePcdCrcValue = "Check the box in order to add the CRC to the expected frame.";

        public const string DescriptionSimulatorClExchangePcdDataValue = "Expected PCD frame (hex). If this field is left empty, the simulator will send its data without waiting for the PCD.";

        public const string DescriptionSimulatorClExchangePiccCrcValue = "Check the box in order to add the CRC to the transmitted frame.";

        public const string DescriptionSimulatorClExchangePiccDataValue = "PICC frame to send (hex).";

        public const string DescriptionSimulatorClExchangeSynchroValue = "If this box is checked, this will indicate that the system must wait until it receives the exact PCD frame expected. This features is usually used  during the first exchange.\nIf left unchecked and the PCD frame doesn’t match the expected frame, the system will continue to the next exchange without sending the simulated answer.";

        public const string DescriptionSimulatorClExchangeTypeValue = "Indicates the expected type of frame : ISO 14443 Type A or Type B, FeliCa, or ISO 15693 (Vicinity)";

        internal const string NodeSimulatorDoNegativeModulation = "Do Negative Load Modulation";

        internal const string SimulatorDoNegativeModulationTLoadFormat = "Defines the time after the last modulation of the PCD command and before TLoad.\r\nTLoad is defined in EMVCo as the time between the load modulation changed from positive to negative and the first modulation of the PICC response.\r\nMinimum = {0}/fc, Maximum = {1}/fc";

        internal const string SimulatorDoNegativeModulationActivated = "If activated, the load modulation will be switched from positive to negative.\r\nIf deactivated, the load modulation will be switched from negative to positive.";

        internal const string ToolTipSimulatorDoNegativeModulation = "Configure the simulator to generate or deactivate a negative load modulation.";

        internal const string DescriptionSimulatorDoNegativeModulation = "Configure the simulator to generate or deactivate a negative load modulation.\r\nThe load modulation will be changed from positive to negative when a specified time (expressed in periods of carrier) after the PCD command is up.";

        public const string DescriptionIsoAntiTearing = "This function is used to simulate the card tearing by switching all contacts to high impedance state in the middle of the next command. The stopping time is defined in clock cycles from the start bit of the next character sent by the terminal (or RST rising edge).\nThis function must be called before the ISO command to test.";

        public const string DescriptionIsoStopWatch = "This function is used to retrieve the execution time in clock cycles of the last command sent to the card. The execution time is defined as the time between the start bit of the first character sent by the terminal, and the end of the last character sent by the card.";

        public const string NodeAntiTearing = "Anti tearing";

        public const string NodeStopWatch = "Stop watch";

        public const string ToolTipIsoAntiTearing = "Anti tearing";

        public const string ToolTipIsoStopWatch = "Stop watch";

        public const string DescriptionIso7816AntiTearingClockCount = "Clock cycles left from the next command before switching all contacts to high impedance state.";

        public const string DescriptionIso7816AntiTearingNs = "Time left from the next command before switching all contacts to high impedance state (in ns).";

        public const string DescriptionIso7816StopWatchAction = "Action to perform on the counter :\nSW_TIME (0), get the duration of the last command sent to the card\nSW_ENABLE (1), activate the timer for the next commands\nSW_DISABLE (2), stop using the timer";

        public const string DescriptionConcurrentIO = "With this command you can finely tune the synchronization of emitted characters between ISO and SWP channels. This frame will be sent after the transmission of the next SWP frame.";

        public const string DescriptionSwpConcurrentIO = "With this command you can finely tune the synchronization of emitted characters between ISO and SWP channels. This frame will be sent after the transmission of the next ISO frame.";

        public const string DescriptionSequencerClPauseVicinity = "Use this command to modify the pause duration (type vicinity) .";

        public const string NodeSequencerClPauseVicinity = "Pause Type Vicinity";

        public const string ToolTipSequencerClPauseVicinity = "Pause Type Vicinity";

        public const string DescriptionSequencerClPauseAValue = "Pause duration in ns.";

        public const string DescriptionSequencerClPauseVicinityValue = "Pause duration in ns.";

        public const string DescriptionWriteOutPut = "Set the state of any of the auxiliary output.";

        public const string NodeWriteOutPut = "Write Output";

        public const string ToolTipWriteOutPut = "Write Output";

        public const string DescriptionWriteOutputOutPut = "The auxiliary output line to set.";

        public const string DescriptionWriteOutputState = "Desired state of the pin : ON or OFF";

        public const string DescriptionSequencerClChangeVicinityCommunication = "This command selects the communication parameters for vicinity cards.";

        public const string NodeSequencerClChangeVicinityCommunication = "Vicinity Communication Mode";

        public const string ToolTipSequencerClChangeVicinityCommunication = "Changing the Vicinity Communication Mode";

        public const string DescriptionMifareClassicAuthenticationSequence = "Authentication must be performed before any read/write operation with the card. This function starts the authentication sequence. If the selected key (store with Load Key) and the key of the card match, the authentication is effected and the data will be encrypted in the future exchanges.";

        public const string DescriptionMifareClassicLoadKey = "This function loads a key into the RAM of the lower tester. Loading a key is mandatory to perform authentication operation. No communication with the card is done.";

        public const string DescriptionMifareClassicReadBlock = "This function reads one block of 16 bytes from a selected and authenticated card.";

        public const string DescriptionMifareClassicWriteBlock = "This function writes one block of 16 bytes to a selected and authenticated card.";

        public const string DescriptionMifareClassicRequest = "The MIFARE Request command sent by the lower tester is used to probe the field for PICCs of type Mifare.";

        public const string DescriptionMifareClassicSelect = "This function selects the card with the specified serial number. It returns one byte information about the card selected (for more information, see MIFARE documentation) (Cascade level 1).";

        public const string DescriptionMifareClassicSelectCl2 = "This function selects the card with the specified serial number. It returns one byte information about the card selected (for more information, see MIFARE documentation) (Cascade level 2).";

        public const string DescriptionMifareClassicSelectCl3 = "This function selects the card with the specified serial number. It returns one byte information about the card selected (for more information, see MIFARE documentation) (Cascade level 3).";

        public const string NodeAuthenticationSequence = "Authentication";

        public const string NodeLoadKey = "Load Key";

        public const string NodeMifareReadBlock = "Read Block";

        public const string NodeMifareWriteBlock = "Write Block";

        public const string NodeSelect = "Select";

        public const string NodeSelectCl2 = "Select Cascade level 2";

        public const string NodeSelectCl3 = "Select Cascade level 3";

        public const string ToolTipMifareClassicAuthenticationSequence = "MIFARE Classic Authentication Sequence";

        public const string ToolTipMifareClassicLoadKey = "MIFARE Classic Load Key";

        public const string ToolTipMifareClassicReadBlock = "MIFARE Classic Read Block";

        public const string ToolTipMifareClassicWriteBlock = "MIFARE Classic Write Block";

        public const string ToolTipMifareClassicRequest = "MIFARE Classic Request";

        public const string ToolTipMifareClassicSelect = "MIFARE Classic Select Cascade level 1";

        public const string ToolTipMifareClassicSelectCl2 = "MIFARE Classic Select Cascade level 2";

        public const string ToolTipMifareClassicSelectCl3 = "MIFARE Classic Select Cascade level 3";

        public const string DescriptionMifareClassicRequestMode = "IDLE : only the cards in IDLE state must answer.\nALL : the cards in idle or halt state must answer.";

        public const string DescriptionMifareClassicAuthenticationAddress = "Address of the key in the card\'s memory (address of the sector trailer in hexa)";

        public const string DescriptionMifareClassicAuthenticationKey = "Address of the key loaded with the Load Key command (0 to 15).";

        public const string DescriptionMifareClassicAuthenticationMode = "Key of the card.";

        public const string DescriptionMifareClassicLoadKeyKey = "Key to set.";

        public const string DescriptionMifareClassicLoadKeyMode = "ASCII HEX string (12 characters) representing 6 bytes of the key.";

        public const string DescriptionMifareClassicLoadKeySectorNumber = "The sector number (0 to 15) where the key is load.";

        public const string DescriptionMifareClassicReadBlockBlockNumber = "Block number to read (0 to 63).";

        public const string DescriptionMifareClassicSelectSerialNumber = "Serial number of the card to select.";

        public const string DescriptionMifareClassicWriteBlockBlockNumber = "Block number to write (0 to 63).";

        public const string DescriptionMifareClassicWriteBlockData = "ASCII-hex string of 32 characters representing the 16 bytes to write.";

        public const string NodeSetGuardTime = "Set Guard Time";

        public const string DescriptionIsoSetGuardTimeAdditionalTime = "Additional time, in clock cycles.";

        public const string DescriptionIsoSetGuardTimeGuardTime = "Desired guard time, in etu.";

        public const string DescriptionMifareClassicWakeUp = "A card in HALT state will enter the READY state if it receives WAKE UP command.";

        public const string ToolTipMifareClassicWakeUp = "MIFARE Classic Wake Up";

        public const string NodeCloseSequenceCl = "Close Reader Sequence";

        public const string NodeCloseSimulatorCl = "Close Card Emulation Sequence";

        public const string NodeExecuteSequenceCl = "Execute Reader Sequence";

        public const string NodeExecuteSimulatorCl = "Execute Card Emulation Sequence";

        public const string NodeOpenSequenceCl = "Open Reader Sequence";

        public const string NodeOpenSimulatorCl = "Open Card Emulation Sequence";

        public const string NodeSequencerClPowerOff = "Power Off";

        public const string NodeSequencerClPowerOn = "Power On";

        public const string NodeSequencerClSelectType = "Select Card Type";

        public const string NodeSequencerClTriggerOut = "Trigger Out";

        public const string NodeSequencerClUserEvent = "User Event";

        public const string DescriptionLlcExpectedData = "Check this checkbox to define the answer expected.";

        public const string DescriptionLlcHcpChainingBit = "The chaining bit is equal to 1 except when message fragmentation is used. Message fragmentation is used when the size of the message is larger than supported by the underlying data link layer.";

        public const string DescriptionLlcHcpFrame = "Frame to send to the smartcard.";

        public const string DescriptionLlcHcpFrameReceive = "Frame received from the smartcard.";

        public const string DescriptionLlcHcpHcpList = "List of the HCI containing in the current HCI library. See the property Library filename to edit the library or choose another.";

        public const string DescriptionLlcHcpInstruction = "Identify the type of instruction. There are 3 type of instructions : command, events, response or RFU. An event is defined within the scope of the gate that accepts the events. A command is defined within the scope of the gate that accepts the command. A response is defined within the scope of its associated command.";

        public const string DescriptionLlcHcpInstructionIdentifier = "Instruction identifier";

        public const string DescriptionLlcHcpLibraryLocation = "Location of the library.";

        public const string DescriptionLlcHcpMessage = "Message to send to the smartcard. Expressed in hex.";

        public const string DescriptionLlcHcpMessageLength = "Length of the message to send to the smartcard.";

        public const string DescriptionLlcHcpMessageLengthReceive = "Length of the message received from the smartcard.";

        public const string DescriptionLlcHcpMessageReceive = "Message received from the smartcard. Expressed in hex.";

        public const string DescriptionLlcHcpPipeIdentifier = "Pipe identifier. A pipe is a logical communication channel between two gates. There are two types of pipes : static pipes that are always available and dynamic pipe that can be created and deleted.";

        public const string NodeNameSequencerClTriggerOut = "Trigger Out";

        public const string NodeNameSequencerClUserEvent = "User Event";

        public const string NodeNameSimulatorClChangeDataRate = "Change data rate";

        public const string NodeNameSimulatorClEOFDuration = "EOF Duration";

        public const string NodeNameSimulatorClExchange = "Exchange";

        public const string NodeNameSimulatorClFrameDelayTime = "Frame Delay Time";

        public const string NodeNameSimulatorClParityError = "Parity Error";

        public const string NodeNameSimulatorExtraGuardTime = "Extra Guard Time";

        public const string NodeNameSimulatorSequenceError = "Sequence Error";

        public const string NodeNameSimulatorSOFHigh = "SOF High";

        public const string NodeNameSimulatorSOFLow = "SOF Low";

        public const string NodeNameSimulatorTR0 = "TR0";

        public const string NodeNameSimulatorTR1 = "TR1";

        public const string NodeNameSimulatorTrf = "TRF";

        public const string NodeSimulatorClTriggerOut = "Trigger out";

        public const string NodeSimulatorClUserEvent = "User Event";

        public const string NodeNameCloseSequence = "Close Sequence";

        public const string NodeNameExecuteSequence = "Execute Sequence";

        public const string NodeNameOpenSequence = "Open Sequence";

        public const string DescriptionSimulatorClChangeDataRateVicinity = "Changes the data rate and the subcarriers number of the simulated Vicinity answer.\r\nWhen calling this command, the ISO/IEC 15693 t1 time is automatically set to its nominal value 4352/fc (about 321 µs). This t1 time starts from the rising edge of the EOF received from the VCD and ends at the start of the SOF of the simulated answer.";

        public const string NodeNameSimulatorClChangeDataRatevicinity = "Vicinity Data Rate";

        public const string NodeSimulatorClChangeDataRateVicinity = "Vicinity Data Rate";

        public const string ToolTipSimulatorClChangeDataRateVicinity = "Change Vicinity Data Rate";

        public const string DescriptionClTriggerOut = "Used to switch logic signals to a trigger out SMB connector located at the front of the tool.";

        public const string DescriptionClTriggerOutTriggerConfig = "Used to configure the trigger out signal.\nTRIG_FORCE (1) : Used to force either a logic 0 or a logic 1.\nTRIG_TX_ON (2) : The trigger out will be set to a logic 0 during the transmission of a frame to the card.\nTRIG_TX_OUT (3) : The trigger out is the representation of the signal that is used to modulate the carrier during a transmission.\nTRIG_RX_ON (6) : The trigger out will be set to a logic 0 during the reception of a frame coming from the card.\nTRIG_DELAY_AFTER_TX (7) : After the transmission of a frame, the trigger out will be set to a logic 0 then set to a logic 1 after the delay (starting at the last rising edge of the modulation coming from the PCD) you have specified in nanoseconds in the parameter Value.";

        public const string DescriptionClTriggerOutTriggerDelay = "After the transmission of a frame, the trigger out will be set to a logic 0 then set to a logic 1 after this delay value expressed in ns (starting at the last rising edge of the modulation coming from the PCD)";

        public const string DescriptionClTriggerOutTriggerForce = "Used to force either a logic 0 or a logic 1.";

        public const string DescriptionClTriggerOutTriggerId = "Select which SMB connector your want to use for triggering out";

        public const string NodeClTriggerOut = "Trigger Out";

        public const string ToolTipClTriggerOut = "Launch a Trigger Out";

        public const string NodePinControlAdd = "Add (Pin Control)";

        public const string NodeUserEventAdd = "Add (User Event)";

        public const string DescriptionSimulatorClCompleteAnticollisionTypeA = "Proceed the full bitwise anticollision  described in the ISO/IEC 10373-6 (Protocol test method for proximity coupling device).";

        public const string DescriptionSimulatorClCompleteAnticollisionTypeACommand9360 = "This option indicates that the PCD sends the ANTICOLLISION command : \'93 60 + UID\u2018 before the Select command \'9370\'.";

        public const string DescriptionSimulatorClCompleteAnticollisionTypeASAK = "Defines the SAK byte that will be sent in response to the Select command.";

        public const string NodeNameSimulatorClCompleteAnticollisionTypeA = "Complete Anticollision Type A";

        public const string NodeSimulatorClCompleteAnticollisionTypeA = "Complete Anticollision Type A";

        public const string ToolTipSimulatorClCompleteAnticollisionTypeA = "Complete Anticollision Type A";

        public const string DescriptionSwpConfResumeP2 = "Set the new value of the P2 resume timing, defined as the bits number of the slave resume sequence.";

        public const string DescriptionSwpConfResumeP2BitsNb = "The new value of the P2 resume timing, defined as the bits number of the slave resume sequence.";

        public const string DescriptionSwpConfResumeP3 = "Set the new value of the P3 resume timing, defined as the master resume time expressed in ns.";

        public const string DescriptionSwpConfResumeP3ResumeTime = "The new value of the P3 resume timing, defined as the master resume time expressed in ns. P3 resolution is 20ns when P3 is less than 82.32µs, else 40.96µs.";

        public const string NodeSwpConfResumeP2 = "Resume P2";

        public const string NodeSwpConfResumeP3 = "Resume P3";

        public const string ToolTipSwpConfResumeP2 = "Resume P2";

        public const string ToolTipSwpConfResumeP3 = "Resume P3";

        public const string DescriptionVoltageMeasureOnePin = "Performs an instant voltage measure on a contact (in mV).";

        public const string DescriptionVoltageMeasureOnePinPin = "Contact to be measured.";

        public const string NodeVoltageMeasureOnePin = "Static Voltage Measure";

        public const string ToolTipVoltageMeasureOnePin = "Voltage Measure (1 Measure)";

        public const string DescriptionRisingFallingEdgeFalling = "Falling edge expressed in ns.";

        public const string DescriptionRisingFallingEdgePin = "Contact";

        public const string DescriptionRisingFallingEdgeRising = "Rising edge expressed in ns.";

        public const string DescriptionSetRisingFallingEdge = "Set the rising and falling edges for a contact.";

        public const string NodeRisingFallingEdge = "Rising/Falling Edge";

        public const string ToolTipSetRisingFallingEdge = "Rising/Falling Edge";

        public const string DescriptionSwpConfActivationTime = "Set the time between the activation of the contact C1 and the activation of the SWIO contact.";

        public const string NodeSwpConfActivationTime = "Activation Time";

        public const string ToolTipSwpConfActivationTime = "Activation Time";

        public const string DescriptionSwpConfActivationTimeTime = "The time between the activation of the contact C1 and the activation of the SWIO contact.";

        public const string DescriptionSwpConfActivationTimeUnit = "The unit chosen for the activation time.";

        public const string DescriptionSwpConfTransferMode = "SWP_CP_TRANSFER_BUFFER indicates SWP data are transferred by buffers, regardless of the number of frames received/to send.\nSWP_CP_TRANSFER_FRAME indicates SWP data are transferred by frames. If this mode is selected, the reception of multiple frames will require multiple calls to SWP Receive.";

        public const string NodeSwpConfTransferMode = "Transfer Mode";

        public const string ToolTipSwpConfTransferMode = "Transfer Mode";

        public const string DescriptionIso14443ARequestExpectedAtqA = "Expected ATQA (optional parameter). An error will be raised if the received ATQA is not identical with the expected ATQA. (Note : you can use the wildcard character X)";

        public const string DescriptionIso14443BAttribExpectedAttrib = "Expected Received Frame (optional parameter). An error will be raised if the received frame is not identical with the expected received frame. (Note : you can use the wildcard character X)";

        public const string DescriptionIso14443BRequestExpectedAtqB = "Expected ATQB (optional parameter). An error will be raised if the received ATQB is not identical with the expected ATQB. (Note : you can use the wildcard character X)";

        public const string NodeDynamicMeasurement = "Dynamic Measurement";

        public const string NodeMonitoring = "Monitoring";

        public const string NodeStaticMeasurement = "Static Measurement";

        public const string DescriptionMmcInit = "This function is used to perform the initialisation sequence of the card as described in the SD 2.0 Specification and put it in the TransferState.\nThe contacts C2, C3, C4, C7 and C8 are automatically set in pullup mode.";

        public const string DescriptionMmcInitFrequency = "The clock frequency DataTransfer Mode (PP) after the identification process.";

        public const string DescriptionMmcOff = "Power off the card.";

        public const string NodeMmcSd = "MMC/SD";

        public const string NodeMmcInit = "Activate";

        public const string NodeMmcOff = "Deactivate";

        public const string ToolTipMmcInit = "Initialize the Card";

        public const string ToolTipMmcOff = "Deactivate the card";

        public const string DescriptionMmcGetRelativeAddress = "Read Relative Card Address. This address is set by default to 1 when initialising MMC cards, but is set by SD cards during the initialisation procedure.";

        public const string DescriptionMmcSelectBusWidth = "This function is used to change the MMC bus width.\nWhen using a MMC card, sends a SWITCH command (CMD6). The SWITCH command status is used to check if a SWITCH_ERROR condition occurred.\nWhen using a SD card, sends a SET_BUS_WIDTH command (ACMD6). A SD_STATUS command (ACMD13) is sent to check if the new bus width is applied.";

        public const string DescriptionMmcSelectBusWidthValue = "Select MMC bus width.";

        public const string NodeMmcGetRelativeAddress = "Get Relative Address";

        public const string NodeMmcMass = "Mass";

        public const string NodeMmcSelectBusWidth = "Select Bus Width";

        public const string NodeMmcTarget = "Target";

        public const string ToolTipMmcGetRelativeAddress = "Get Relative Address";

        public const string ToolTipMmcSelectBusWidth = "Change the MMC Data Bus Width";

        public const string DescriptionMmcChangeParameters = "This function allows to change some parameters of the MMC management.";

        public const string DescriptionMmcChangeParametersType = "Configure MMC protocol.";

        public const string DescriptionMmcChangeParametersValue = "Parameter value.";

        public const string DescriptionMmcReceiveData = "Send a command on CMD line and data on DATA lines.";

        public const string DescriptionMmcReceiveDataNumberBytesToReceive = "Maximum number of bytes to receive.";

        public const string DescriptionMmcReceiveDataParameter = "Command Argument.";

        public const string DescriptionMmcReceiveDataValue = "Command Index.";

        public const string DescriptionMmcSendCommand = "Send a command on CMD line that requires no data exchange.";

        public const string DescriptionMmcSendCommandParameter = "Command Argument.";

        public const string DescriptionMmcSendCommandValue = "Command Index.";

        public const string DescriptionMmcSendData = "Send a command on CMD line and data on DATA lines.";

        public const string DescriptionMmcSendDataDataToSend = "Data to send.";

        public const string DescriptionMmcSendDataNbBytesToSend = "Number of bytes to send.";

        public const string DescriptionMmcSendDataParameter = "Command Argument.";

        public const string DescriptionMmcSendDataValue = "Command Index.";

        public const string NodeMmcChangeParameters = "Configure";

        public const string NodeMmcReceiveData = "Read Data";

        public const string NodeMmcSendCommand = "Send Command";

        public const string NodeMmcSendData = "Send Data";

        public const string ToolTipMmcChangeParameters = "Configure MMC protocol";

        public const string ToolTipMmcReceiveData = "Receive data from MMC card";

        public const string ToolTipMmcSendCommand = "Send a ‘no data’ MMC command";

        public const string ToolTipMmcSendData = "Send data to MMC card";

        public const string DescriptionDelay = "Delay in milliseconds";

        public const string DescriptionSimulatorClVicinityWaitEof = "This action waits only the EOF Vicinity coming from the reader and then allows to send the answer.";

        public const string DescriptionSimulatorClVicinityWaitEofPiccCrcValue = "Allows to add or not a CRC.";

        public const string DescriptionSimulatorClVicinityWaitEofPiccDataValue = "An array of bytes containing the VICC frame.";

        public const string LabelDelay = "Delay";

        public const string NodeNameSimulatorClVicinityWaitEof = "Vicinity Wait EOF";

        public const string NodeSimulatorClVicinityWaitEof = "Vicinity Wait EOF";

        public const string ToolTipSimulatorClVicinityWaitEof = "Vicinity Wait EOF";

        public const string NodeSendFrames = "Send Several Frames";

        public const string DescriptionLLCSendFrames = "Send several LLC frames with minimal timing between each of them.The SHDLC driver is in charge of the data flow control management. The SWP driver is in charge of the data integrity.";

        public const string ToolTipLLCSendFrames = "Send several LLC frames.";

        public const string NodeActivationIso = "ISO7816 IO Activation";

        public const string ToolTipSetActivationIso = "ISO IO Activation";

        public const string DescriptionSetActivationIso = "Defines the Activation sequence without tampering with Vcc";

        public const string DescriptionSWPSendBits = "Send a SWP frame bit by bit.";

        public const string NodeBits = "Raw frame";

        public const string NodeSendBits = "Send bits";

        public const string TooltipSWPSendBits = "Send a SWP frame bit by bit";

        public const string ErrorBitNumber = "Frame inconsistent with bits number";

        public const string NodeUsbCardDetect = "USB Card Detect";

        public const string DescriptionSwpConfTimeout = "Set the new value of the SWP communication timeout.";

        public const string NodeSwpConfTimeout = "Communication Timeout";

        public const string ToolTipSwpConfTimeout = "SWP Communication Timeout";

        public const string DescriptionSwpConfTimeoutUnit = "The unit chosen for the communication timeout.";

        public const string DescriptionLlcActPowerMode = "Defines the ACT_POWER_MODE frame data field.\r\nIf set to Full power mode, ACT_DATA will be set to \'01\'.\r\nIf set to Low power mode, ACT_DATA will be set to \'00\'.";

        public const string DescriptionLlcActRetry = "Number of LLC activation procedure retry.";

        public const string DescriptionLlcActS2FrpTimeout = "Maximum time between last CLT ACT_POWER_MODE frame (or wakeup sequence) and UICC response frame.";

        public const string DescriptionLlcActS2FrpUnit = "The unit chosen for the S2_ACT_FRP timeout.";

        public const string DescriptionLlcActS2ResTimeout = "Maximum time between S1 activation and UICC first ACT_SYNC frame.";

        public const string DescriptionLlcActS2ResUnit = "The unit chosen for the S2_ACT_RES timeout.";

        public const string DescriptionLlcResetAct = "Performs a reset sequence over the ACT layer: SYNC/POWER_MODE/READY frames are exchanged.";

        public const string DescriptionLlcResetClt = "Performs a reset sequence over the CLT layer: Rx/Tx CLT buffers are cleared.";

        public const string DescriptionLlcResetEC = "EndpointCapabilities field value.";

        public const string DescriptionLlcResetNoWsi = "No WindowSize field sent in the RSET frame.";

        public const string DescriptionLlcResetRaw = "Performs a reset sequence over the SWP layer: the SWP interface is deactivated during the Activation Time defined in SWP parameters.";

        public const string DescriptionLlcResetRetry = "Number of SHDLC reset procedure retry.";

        public const string DescriptionLlcResetShdlc = "Performs a reset sequence over the SHDLC layer: RSET/UA frames are exchanged.";

        public const string DescriptionLlcResetTimeout = "Timeout of the UICC response to the RSET frame.";

        public const string DescriptionLlcResetTimeoutUnit = "The unit chosen for the SHDLC reset timeout.";

        public const string DescriptionLlcResetWsi = "WindowSize field value.";

        public const string DescriptionLlcShdlcAckTime = "Set the Acknowledge Time (T1), defined as the time within an I-frame will be acknowledged.";

        public const string NodeLlcShdlcAckTime = "Ack Time";

        public const string NodeShdlcConfig = "SHDLC Configure";

        public const string ToolTipLlcShdlcAckTime = "Ack Time";

        public const string DescriptionLlcShdlcTxRetry = "Number of I-frames transmission retry.";

        public const string DescriptionLlcShdlcTxTimeout = "Set the Guarding/Transmit Timeout (T2), defined as the acknowledge timeout for transmitted I-frames.";

        public const string NodeLlcShdlcTxRetry = "Tx Retry";

        public const string NodeLlcShdlcTxTimeout = "Tx Timeout";

        public const string ToolTipLlcShdlcTxRetry = "I-frames Tx Retry";

        public const string ToolTipLlcShdlcTxTimeout = "I-frames Tx Timeout";

        public const string DescriptionUsbMaxRetry = "Set the maximum retry number of USB packets";

        public const string DescriptionUsbTimeout = "Set the maximum duration for NACK packets reception.";

        public const string NodeUsbMaxRetry = "Retry Number";

        public const string NodeUsbTimeout = "Timeout";

        public const string ToolTipUsbMaxRetry = "USB Retry Number";

        public const string ToolTipUsbTimeout = "USB Timeout";

        public const string DescriptionUsbAltInterface = "Selectt the USB Alt Interface to be activated during device enumeration";

        public const string DescriptionUsbConfig = "Select the USB Configuration to be activated during device enumeration";

        public const string DescriptionUsbInterface = "Select the USB Interface to be activated during device enumeration";

        public const string Node781612Config = "Configure";

        public const string NodeUsbAltInterface = "Alt Interface";

        public const string NodeUsbConfig = "Configuration";

        public const string NodeUsbInterface = "Interface";

        public const string ToolTipUsbAltInterface = "USB Alt Interface";

        public const string ToolTipUsbConfig = "USB Configuration";

        public const string ToolTipUsbInterface = "USB Interface";

        public const string DescriptionMmcExpectedCID = "Expected Card IDentification register";

        public const string DescriptionMmcExpectedCSD = "Expected Card-Specific Data register";

        public const string DescriptionMmcExpectedOCR = "Expected Operation Conditions Register";

        public const string DescriptionMmcExpectedRCA = "Expected Relative Card Address";

        public const string NodeMmc = "MMC";

        public const string NodeSd = "SD";

        public const string DescriptionMmcExpectedCmdAnswer = "Expected command answer (32 bits or 128 bits for R2 response type).";

        public const string DescriptionMmcExpectedStatus = "Expected Card Status in response to the write command.";

        public const string DescriptionMmcDataToReceive = "Expected data to be read.";

        public const string DescriptionDoTempo = "Set a waiting delay in ms";

        public const string DeleteFileUnsaved = "The active file is unsaved.\nDo you want to close it anyway?";

        public const string DescriptionUsbHzOnActivation = "If set to ON, all other contacts will be set to High Impedance each time a card activation is performed.\nIf set to OFF, these contacts remain unchanged.";

        public const string NodeUsbHzOnActivation = "Contacts deactivation";

        public const string ToolTipUsbHzOnActivation = "Defines the behavior all all contacts (except C4 &amp; C8) when a card activation.";

        public const string DescriptionCurrentMeasureOnePin = "Performs an instant current measure on a contact (in nA).";

        public const string NodeCurrentMeasureOnePin = "Static Current Measure";

        public const string ToolTipCurrentMeasureOnePin = "Current Measure (1 Measure)";

        public const string DescriptionMeasureNbSamplesOnePin = "Number of samples used to compute the current average";

        public const string NodeMifare = "MIFARE";

        public const string NodeMifareUltralight = "Ultralight";

        public const string NodeMifareUltralightC = "Ultralight C";

        public const string NodeMifareWritePage = "Write Page";

        public const string DescriptionMifareUltralightCReadPage = "This function reads one page of 4 bytes to an authenticated Ultralight C card.";

        public const string DescriptionMifareUltralightCWritePage = "This function writes one page of 4 bytes to an authenticated Ultralight C card.";

        public const string DescriptionMifareUltralightReadPage = "This function reads one page of 4 bytes from an Ultralight card.";

        public const string DescriptionMifareUltralightWritePage = "This function writes one page of 4 bytes to an Ultralight card.";

        public const string ToolTipMifareUltralightCReadPage = "MIFARE Ultralight C Read Page";

        public const string ToolTipMifareUltralightCWritePage = "MIFARE Ultralight C Write Page";

        public const string ToolTipMifareUltralightReadPage = "MIFARE Ultralight Read Page";

        public const string ToolTipMifareUltralightWritePage = "MIFARE Ultralight Write Page";

        public const string DescriptionMifareUltralightReadPagePageNumber = "Page number where to read (0 to 43).";

        public const string DescriptionMifareUltralightWritePageData = "ASCII-hex string of 8 characters representing the 4 bytes to write.";

        public const string DescriptionMifareUltralightWritePagePageNumber = "Page number where to write (4 to 47).";

        public const string NodeMifareReadPage = "Read Page";

        public const string DescriptionMifareUltralightCWriteKey1 = "8 bytes long new key 1";

        public const string DescriptionMifareUltralightCWriteKey2 = "8 bytes long new key 2";

        public const string DescriptionMifareUltralightCWriteKeys = "Write new keys into an authenticated MIFARE Ultralight C card.";

        public const string NodeWriteKey = "Write Keys";

        public const string ToolTipMifareUltralightCWriteKeys = "MIFARE Ultralight C Write Keys";

        public const string DescriptionMifareUltralightCAuthenticateKey1 = "Key 1";

        public const string DescriptionMifareUltralightCAuthenticateKey2 = "Key 2";

        public const string DescriptionMifareUltralightCAuthenticationSequence = "Authentication must be performed before any read/write operation with the card. This function starts the authentication sequence. If the selected key and the key of the card match, the authentication is effected and the data will be encrypted in the future exchanges.";

        public const string ToolTipMifareUltralightCAuthenticationSequence = "MIFARE Ultralight C Authentication";

        public const string EasyMode = "Easy Mode";

        public const string InviteIronPython = "Please type your IronPython code here...";

        public const string NodeCustom = "Custom commands";

        public const string NodeCustomAdd = "Create a new custom command...";

        public const string ToolTipMifareCompleteAnticollision = "MIFARE Complete anticollision sequence";

        public const string ToolTipMifareULAnticollision = "MIFARE Ultralight Anticollision";

        public const string ToolTipMifareULCAnticollision = "MIFARE Ultralight C Anticollision";

        public const string ToolTipMifareULCRequest = "MIFARE Ultralight C Request";

        public const string ToolTipMifareULRequest = "MIFARE Ultralight Request";

        public const string NodeIso14443Configure = "Configure";

        public const string NodeNfcTag1 = "NFC Tag Type 1";

        public const string DescriptionNfcTagT1Request = "The NFC Tag Type 1 Request command sent by the lower tester is used to probe the field for NFC tags.";

        public const string DescriptionIso14443ResetParameters = "Force parameters according to specified card type.";

        public const string NodeResetParameters = "Force Card Type";

        public const string ToolTipIso14443ResetParameters = "Force Card Type";

        public const string DescriptionIso14443ProtocolErrorsManagement = "Manages protocols errors.";

        public const string NodeProtocolErrorsManagement = "Protocol Errors Management";

        public const string ToolTipIso14443ProtocolErrorsManagement = "Protocol Errors Management";

        public const string NodeSwpLowlevel = "SWP (low level)";

        public const string Description14443_AParityError = "Generates a parity error on the specified transmitted byte.";

        public const string NodeParityError = "Parity Error";

        public const string ToolTip14443_AParityError = "Parity Error Generation";

        public const string DescriptionIso14443AParityError = "Index of the next transmitted byte to be disrupted.";

        public const string DescriptionNfcDelayRfOff = "Defined the time between the End of Transmission and the RFfield off.\nApplicable only to Active mode.";

        public const string NodeNfcDelayRfOff = "Delay RF Off";

        public const string ToolTipNfcDelayRfOff = "Delay befor RF field switched off";

        public const string DescriptionIso14443AntiTearing = "This function is used to simulate the card tearing by switching the RF field Off at a programmable time. \r\nThe time is defined in periods of the carrier starting at the next first modulation of the lower tester (beginning of the next PCD command).\r\nThe user is warned when the RF switch off occurs by checking the error code 240 when using the commands concerning the communication (REQ, APDU...).\r\nWhen this error code occurs, a new call to the AntiTearing command is mandatory in order to release the anti-tearing function. It is also recommmended to switch off the RF field.";

        public const string DescriptionIso14443AntiTearingClockCount = "Clock cycles left from the next command before switching off the RF field.";

        public const string DescriptionStartLoadModulationAmplitude = "Start the Load Modulation Amplitude monitoring.";

        public const string DescriptionStopLoadModulationAmplitude = "Stop and get Load Modulation Amplitude measure result";

        public const string NodeIccMonitor = "Icc Monitor";

        public const string NodeLoadModulationAmplitude = "Load Modulation Amplitude";

        public const string NodeStartLoadModulationAmplitude = "Start LMA Measure";

        public const string NodeStopLoadModulationAmplitude = "Get LMA Measure";

        public const string ToolTipStartLoadModulationAmplitude = "Start Load Modulation Amplitude measure";

        public const string ToolTipStopLoadModulationAmplitude = "Get Load Modulation Amplitude measure result";

        public const string Description14443_CommonCommand = "This command will use the card type of the previous executed command.";

        public const string DescriptionUsbActivationDelay = "Select the time between the USB bus reset and the beginning of the USB communication with the device.";

        public const string NodeUsbActivationDelay = "Activation Delay";

        public const string ToolTipUsbActivationDelay = "Select the delay before enumeration";

        public const string DescriptionNfcPslReq = "PSL_REQ is used to change the data rate and frame size lenght.\nThe Initiator may switch parameters for the subsequent transport protocol using the Parameter Selection Request (PSL_REQ) command.\nThe data rate is not automatically changed, use Select Data Rate command";

        public const string NodeNfcPslReq = "Parameter Selection Request (PSL_REQ)";

        public const string ToolTipPslReq = "The Initiator may switch parameters for the subsequent transport protocol using the Parameter Selection Request (PSL_REQ) command.";

        public const string ToolTipNfcPslReqBRS = "The selected bit rates for Initiator and Target device.";

        public const string ToolTipNfcPslReqFSL = "The FSL byte defines the maximum value for the Frame Length.";

        public const string ToolTipNfcPslReqDRI = "Bit duration of Target to Initiator.\r\nIf DRI = 0, the bit duration is 9.44 µs (bit rate = fc/128).\r\nIf DRI = 1, the bit duration is 4.72 µs (bit rate = fc/64).\r\nIf DRI = 2, the bit duration is 2.36 µs (bit rate = fc/32).\r\nOther values are RFU.";

        public const string ToolTipNfcPslReqDSI = "Bit duration of Initiator to Target.\r\nIf DRI = 0, the bit duration is 9.44 µs (bit rate = fc/128).\r\nIf DRI = 1, the bit duration is 4.72 µs (bit rate = fc/64).\r\nIf DRI = 2, the bit duration is 2.36 µs (bit rate = fc/32).\r\nOther values are RFU.";

        public const string ToolTipNfcPslReqbitvide = "Bits RFU.";

        public const string ToolTipNfcPslReqsize = "The maximum value for the frame length.";

        public const string ToolTipNfcSDR = "The selected data rates for Initiator and Target device.";

        public const string DescriptionNfcWakeUpReq = "Used by the initiator in active communication mode to reactivate a target";

        public const string NodeNfcWakeUpReq = "WakeUp Request (WUP_REQ)";

        public const string ToolTipnfcWakeUpReq = "Send a WUP_REQ";

        public const string DescriptionSimulatorClExchangePiccWaitTrigger = "Check the box in order to wait for a rising edge on Trigger IN signal before sending the PICC frame.";

        public const string NodeSpi = "SPI";

        public const string ToolTipSpiActivate = "Activate SPI interface";

        public const string DescriptionSpiActivate = "Initialize SPI communication";

        public const string ToolTipSpiDeactivate = "Deactivate SPI interface";

        public const string DescriptionSpiDeactivate = "Close SPI communication";

        public const string TooltipSpiReceiveFrame = "Receive SPI frame";

        public const string DescriptionSpiReceiveframe = "receive a SPI frame";

        public const string TooltipSpiSendFrame = "Send SPI frame";

        public const string DescriptionSpiSendframe = "Send a SPI frame";

        public const string DescriptionSpiSendReceiveframe = "Send and immediately receive an SPI frame";

        public const string TooltipSpiSendReceiveFrame = "Send and receive SPI frame";

        public const string ToolTipSpiChangeParameters = "Configure SPI channel";

        public const string DescriptionSpiChangeParameters = "This function allows to change some parameters of the SPI management.";

        public const string DescriptionI2cActivate = "Set SDA and SCL to pullup state.";

        public const string NodeI2c = "I²C";

        public const string ToolTipI2cActivate = "Activate I²C interface";

        public const string DescriptionI2cDeactivate = "Deactivate I²C communication.";

        public const string TooltipI2cDeactivate = "Deactivate I²C interface";

        public const string DescriptionI2cReceiveframe = "receive an I²C frame";

        public const string DescriptionI2cSendframe = "Send an I²C frame";

        public const string TooltipI2cReceiveFrame = "Receive I²C frame";

        public const string TooltipI2cSendFrame = "Send I²C frame";

        public const string DescriptionI2cChangeParameters = "This function allows to change some parameters of the I²C management.";

        public const string NodeChangeParameters = "Configure";

        public const string ToolTipI2cChangeParameters = "Configure I²C channel";

        public const string DescriptionI2cChangeParametersValue = "Parameter value.";

        public const string DescriptionI2CAddress = "I²C Slave Address";

        public const string NodeSendReceiveFrame = "Send and Receive";

        public const string DescriptionI2cSendReceiveframe = "Send and immediately receive an I²C frame";

        public const string TooltipI2cSendReceiveFrame = "Send and receive I²C frame";

        public const string DescriptionSwpAntiTearing = "This function is used to simulate the card tearing by switching all contacts to high impedance state in the middle of the next command. The stopping time is defined in ns from the end of the SOF sent by the terminal.\nThis function must be called before the SWP command to test.";

        public const string DescriptionSwpStopWatch = "This function is used to retrieve the execution time in ns of the last command sent to the card. The execution time is defined as the time between the end of the SOF sent by the terminal, and the end of EOF sent by the card.";

        public const string DescriptionSwpAntiTearingClockCount = "Time left in ns from the next command before switching all contacts to high impedance state. Maximum value is 0x03FF FFFF ns.";

        public const string DescriptionPerturbationParity = "In: Force a parity error in reception for the next character.\r\nOut: Force a parity error in transmission for the next character.";

        public const string DescriptionNfcDepReq = "ASCII-hex string representing the data to be sent. Must not include the CMD0 and CMD1 bytes (D4-05) nor the CRC.";

        public const string Description14443_ASendPpsCID = "";

        public const string DescriptionFeliCaTimeSlot = "Maximum number of the Time Slot used to avoid Card Collision.";

        public const string DescriptionFeliCaSystemCode = "System Code.";

        public const string DescriptionConfigureCardEmulationDataRateCless = "Select the data rate the lower tester will listen in card emulation.\r\nIf 106 is selected, all data rates will be listened.\r\nIf 212 is selected, only data rate 212 kbit/s will be listened.\r\nIf 424 is selected, only data rate 424 kbit/s will be listened.";

        public const string TitleNFCDelayRFOff = "RF Off Delay";

        public const string TitleSwpConfigureActivationTime = "Activation Time";

        public const string TitleSwpConfigureBlockingModeState = "State";

        public const string TitleSwpConfigureCommunicationTimeout = "Communication Timeout";

        public const string TitleSwpConfigureResumeP2 = "Slave Resume Time";

        public const string TitleSwpConfigureResumeP3 = "Master Resume Time";

        public const string TitleCurrentMesureStartSamples = "Samples Number";

        public const string DescriptionSwpCurrenMeasureStartSamples = "Samples Number";

        public const string TitleSwpSendReceiveFrame = "Frame : ";

        public const string DescriptionSWPSendReceiveFrame = "Hexadecimal data to be sent";

        public const string TitleSwpSendReceiveDelay = "Delay";

        public const string DescriptionsSwpSendReceiveDelay = "Delay between the next C7 transition and the transmission of the data contains in the IO buffer.";

        public const string DescriptionSwpSendReceiveTimeUnit = "The unit chosen for the Delay time.";

        public const string TitleLLCNS = "N(S)";

        public const string TitleLLCNR = "N(R)";

        public const string TitleLLCPayload = "Payload:";

        public const string TitleLLCFrameType = "Type";

        public const string TitleSwpReceiveUFrameWSI = "Enable WSI :";

        public const string TitleSwpReceiveUFrameEC = "Enable EC :";

        public const string TitleSwpReceiveUFrameEcValue = "Ec Value";

        public const string TitleSwpReceiveActFrameFR = "FR";

        public const string TitleSwpReceiveActFrameACTData = "ACT_DATA";

        public const string TitleSwpReceiveActFrameACTInfo = "ACT_INFO";

        public const string TitleLPDUControlFieldByte = "Control Field Byte";

        public const string DescriptionLPDUControlFieldByte = "";

        public const string Title15693Frame = "Frame : ";

        public const string Title15693ExpectedData = "Expected Data : ";

        public const string Description15693ExpectedData = "Optional. Expected response data. Expressed in hex.";

        public const string TitleAddCRCBButton = "Add CRC B";

        public const string TitleRemoveCRCBButton = "Remove CRC B";

        public const string TitleISO7816BGT = "Block Guard Time : ";

        public const string TitleISO7816BWT = "Block Waiting Time : ";

        public const string TitleISO7816CWT = "Character Waiting Time : ";

        public const string TitleISO781T1Ifsc = "IFSC : ";

        public const string TitleISO781T1Ifsd = "IFSD : ";

        public const string TitleISO781T1Ifs = "IFS : ";

        public const string TitleISO781L1ATRLength = "ATR Length : ";

        public const string TitleISO7816L1Convention = "Convention : ";

        public const string TitleISO7816L1EGT = "Extra Guard Time : ";

        public const string TitleISO7816L1etuWidth = "Etu Width";

        public const string TitleISO7816L1etuWidthATR = "Initial Etu Width ";

        public const string TitleISO7816L1IWT = "Initial Waiting Time";

        public const string TitleISO7816L1WWT = "Work Waiting Time";

        public const string TitleIso7816LlParityMode = "Parity Mode ";

        public const string TitleIso7816LlParityChecking = "Parity Checking ";

        public const string Title7816LlResetLow = "Reset Low Duration";

        public const string Title7816LlGuardTime = "Guard Time";

        public const string Title7816LlAdditionalTime = "Additional Time";

        public const string Title7816SendReceiveDataSend = "Data to Send";

        public const string Title7816ExpectedBytesNumber = "Expected Bytes Number";

        public const string Title7816SendRecieveTimeout = "Timeout";

        public const string NodeQi = "Qi";

        public const string NodeQiMobileDevice = "Power Receiver Emulation";

        public const string NodeQiBaseStation = "Power Transmitter Emulation";

        public const string NodeQiConfiguration = "Initial Configuration";

        public const string NodeQiParameters = "Initial Parameters";

        public const string NodeQiDynParameters = "Dynamic Parameters";

        public const string NodeQiIdentification = "Identification Packet";

        public const string NodeQiWpid = "Wireless Power ID Packet";

        public const string NodeQiTxIdentification = "Tx Identification Packet";

        public const string NodeQiTxConfigurationPck = "Tx Capability Packet";

        public const string NodeQiConfigurationPck = "Configuration Packet";

        public const string NodeQiSkipPowerTransfer = "Skip Power Transfer Phase";

        public const string NodeQiEndPower = "End Power Transfer Packet";

        public const string NodeQiStopCondition = "Stop Charging Conditions";

        public const string NodeQiNegotiation = "Negotiation Phase";

        public const string NodeQiTiming = "Timings";

        public const string NodeQiAddPacket = "Additional Packet";

        public const string NodeQiCustomType1Reply = "Custom Type 1 Reply";

        public const string ToolTipQiCustomType1Reply = "Replace a Type 1 reply with a custom value";

        public const string NodeQiCustomType2Reply = "Custom Type 2 Nego Reply";

        public const string ToolTipQiCustomType2Reply = "Replace a Type 2 reply with a custom value";

        public const string NodeQiScenarioPing = "Ping Scenario";

        public const string NodeQiScenarioIdent = "Ident. & Config. Scenario";

        public const string NodeQiScenarioNego = "Negotiation Scenario";

        public const string NodeQiScenarioPower = "Power Transfer Scenario";

        public const string NodeQiRegulationPt = "Regulation point";

        public const string NodeQiQFactor = "Q Factor";

        public const string ToolTipQiQFactor = "Perform a Q Factor measurement";

        public const string DescriptionQiQFactor = "Perform a Q Factor measurement";

        public const string NodeQiQReport = "Reference Q Factor";

        public const string NodeQiQReportOffset = "Reference Q Factor Offset";

        public const string NodeQiFskSensitivity = "FSK Sensitivity";

        public const string NodeQiThreshold = "Field Threshold";

        public const string NodeQiCurrentThreshold = "Detection Threshold";

        public const string NodeQiPreambleBits = "Preamble Size";

        public const string NodeQiRpOffset = "Received Power Offset";

        public const string NodeQiCtrlErrorCorrection = "Control Error Correction";

        public const string NodeQiMediumPower = "Power Profile";

        public const string NodeQiFodExtension = "FOD Extension";

        public const string NodeQiReceivedPowerDelta = "Max Received Power Delta";

        public const string ToolTipQiRegulationPt = "Set the TPR regulation point";

        public const string ToolTipQiQReport = "Set the Reference Q Factor";

        public const string ToolTipQiQReportOffset = "Add an offset to the current Reference Q Factor";

        public const string ToolTipQiThreshold = "Field detection threshold";

        public const string ToolTipQiPreambleBits = "Select the Preamble size";

        public const string ToolTipQiRpOffset = "Received Power offset";

        public const string ToolTipQiConfiguration = "Set the Configuration packet fields";

        public const string ToolTipQiCapability = "Set the Capability packet fields";

        public const string ToolTipQiSkipPowerTransfer = "Power Transfer phase duration";

        public const string ToolTipQiEndPower = "Send End Power Packet during Power Transfer Phase";

        public const string ToolTipQiStopCondition = "Set Stop charging conditions";

        public const string ToolTipQiNegotiation = "Set the Negotiation phase parameters";

        public const string ToolTipQiTimings = "Select protocol timings";

        public const string ToolTipQiAddPacket = "Insert an additional packet into specified phase";

        public const string ToolTipQiIdentification = "Set the Identification packet fields";

        public const string ToolTipQiWpid = "Set the Wireless Power ID packet";

        public const string ToolTipQiTxIdentification = "Set the Transmitter Identification packet fields";

        public const string ToolTipQiIdentConfigPhase = "Set the Identification and Configuration phases characteristics";

        public const string ToolTipQiScenarioPing = "Set Power Charging scenario during Ping Phase";

        public const string ToolTipQiScenarioIdent = "Set Power Charging scenario during Identifiation & Configuration Phases";

        public const string ToolTipQiScenarioNego = "Set Power Charging scenario during Negotiation Phase";

        public const string ToolTipQiTxScenarioNego = "Set allowances during Negotiation Phase";

        public const string ToolTipQiScenarioPower = "Set Power Charging scenario during Power Charging Phase";

        public const string ToolTipQiReceivedPowerDelta = "Power Received monitoring";

        public const string DescriptionQiReceivedPowerDelta = "Received Power monitoring characteristics";

        public const string DescriptionQiVrTarget = "Configure the PRX to reach the selected Vr voltage";

        public const string DescriptionQiIrTarget = "Configure the PRX to reach the selected Ir current by adjusting its Connected Load.\nApply to Extended Power Profile only.";

        public const string DescriptionQiQReport = "Set the Reference Q Factor value to be reported in FOD Status packets";

        public const string DescriptionQiQReportOffset = "Set the offset to be added to the Reference Q Factor in percent. New Reference Q Factor value will be Q + <percent>Q";

        public const string DescriptionQiFskSensitivity = "Configure the FSK sensitivity. A low value will increase sensitivity, while a high value will increase jitter immunity";

        public const string DescriptionQiBeforeStart = ".\nThis command should be called before starting the charging loop";

        public const string DescriptionQiResetByTpt = ".\nChanging the TPT will reset this parameter";

        public const string DescriptionQiThreshold = "Select the field detection threshold on secondary Vcoil (usually set to Vr/4)";

        public const string DescriptionQiPreambleBits = "Select the Qi Preamble bits number";

        public const string DescriptionQiRpOffset = "Select an offset which be applied to the Received Power packets before sending them to the PTX";

        public const string DescriptionQiCtrlErrorMul = "Select a value which will be multiplied to Control Error Packet value";

        public const string DescriptionQiCtrlErrorOffset = "Select a value which will be added to Control Error Packet value";

        public const string DescriptionQiMediumPower = "Select the Power Profile";

        public const string DescriptionQiManufacturer = "Select the Manufacturer Code to be sent in Identification packet";

        public const string DescriptionQiBasicIdentifier = "Basic Device Identifier to be sent in Identification packet";

        public const string DescriptionQiExtendedIdentifier = "Extended Device Identifier to be sent during Identification phase";

        public const string DescriptionQiExtendedIdentifierEnable = "Enables or disables the transmission of the Extended Identification packet.";

        public const string DescriptionQiVersionMajor = "Major version number to be sent in Identification packet";

        public const string DescriptionQiVersionMinor = "Minor version number to be sent in Identification packet";

        public const string NodeQiTPR = "TPR";

        public const string NodeQiTPT = "TPT";

        public const string NodeQiModulator = "Modulator";

        public const string NodeQiResonator = "Resonator";

        public const string DescriptionQiModulator = "Modulator circuit";

        public const string DescriptionQiResonator = "Resonator circuit";

        public const string ToolTipQiTPR = "Select the TPR";

        public const string ToolTipQiTPT = "Select the TPT";

        public const string DescriptionQiTPR = "Select the TPR antenna, and reset all parameters";

        public const string DescriptionQiTPT = "Select the TPT antenna.\nResets input voltage, duty cycle, frequency, transmitted power offset, major and minor versions, medium power mode.";

        public const string NodeQiTP = "Test Point";

        public const string ToolTipQiTP = "Select the Test Point";

        public const string DescriptionQiTP = "Select the Test Point to be redirected to the output";

        public const string NodeQiLoad = "Load";

        public const string NodeQiCurrentGen = "Current Generator";

        public const string NodeQiCustomTpr = "Custom TPR";

        public const string ToolTipQiLoad = "Select the load";

        public const string ToolTipQiCurrentGen = "Select the current generator value";

        public const string ToolTipQiCutomizeTpr = "Customize a TPR";

        public const string DescriptionQiLoad = "Select the load value";

        public const string DescriptionQiCurrentGen = "Select the current generator value to be applied on the load";

        public const string ToolTipQiCtrlErrorCorrection = "Change Control Error Packet value";

        public const string ToolTipQiMediumPower = "Power Profile";

        public const string NodeQiPpr = "Measure Ppr";

        public const string ToolTipQiPpr = "Perform a received power measurement";

        public const string DescriptionQiPpr = "Perform an immediate received power measurement";

        public const string NodeQiPpt = "Measure Ppt";

        public const string ToolTipQiPpt = "Perform a transmitted power measurement";

        public const string DescriptionQiPpt = "Perform an immediate transmitted power measurement";

        public const string NodeQiOperatingPoint = "Operating Point";

        public const string ToolTipQiOperatingPoint = "Get the operating point";

        public const string DescriptionQiOperatingPoint = "Get the immediate transmitter operating point";

        public const string NodeQiVr = "Measure Vr";

        public const string ToolTipQiVr = "Perform a Vr voltage measurement";

        public const string DescriptionQiVr = "Perform a Vr voltage measurement";

        public const string ToolTipQiIr = "Perform an Ir current measurement";

        public const string DescriptionQiIr = "Perform an Ir current measurement";

        public const string NodeQiIr = "Measure Ir";

        public const string NodeStart = "Start";

        public const string NodeStop = "Stop";

        public const string ToolTipQiStart = "Start Qi communication";

        public const string DescriptionQiBaseStationStart = "Start Qi Power Transmitter emulation charging loop";

        public const string DescriptionQiMobileDeviceStart = "Start Qi Power Receiver emulation charging loop";

        public const string ToolTipQiStop = "Stop Qi emulation";

        public const string DescriptionQiBaseStationStop = "Stop Qi Power Transmitter emulation";

        public const string DescriptionQiMobileDeviceStop = "Stop Qi Power Receiver emulation";

        public const string TitleResetL2ClockOff = "RST Low to CLK Off";

        public const string TitleIoL2VccL = "I/O Low to Vcc Low";

        public const string TitleClockOff2IoL = "CLK Off to I/O Low";

        public const string TitleGlitchClockTime = "Glitch Start";

        public const string TitleGlitchClockDuration = "Glitch Duration";

        public const string TitleGlitchClockStopState = "Clock State";

        public const string TitleGlitchVccValue = "Glitch Value";

        public const string TitleGlitchVccDuration = "Glitch Duration";

        public const string TitleSeqFreq = "Frequency";

        public const string TitleDutyCycle = "Duty Cycle";

        public const string TitleGuardTime = "Guard Time";

        public const string TitleAdditionalTime = "Additional Time";

        public const string TitleParityInStart = "Error Signal Sampling";

        public const string TitleParityInDelay = "Delay of Character Repetition";

        public const string TitleParityInIteration = "Repetition Number";

        public const string TitleParityOutStart = "Error Signal Start";

        public const string TitleParityOutDuration = "Error Signal Duration";

        public const string TitleParityOutIteration = "Repetition Number";

        public const string TitlePerturbationParity = "Parity Direction";

        public const string TitleSeqNumNbOccurParam = "Number of Consecutive Errors";

        public const string EnumParityIn = "In (from ICC to IFD)";

        public const string EnumParityOut = "Out (from IFD to ICC)";

        public const string TitleSeqSignalStateLow = "State";

        public const string TitleClockSource = "Source";

        public const string TitleCSeqVcc = "Vcc";

        public const string TitleCSeqVol = "Vol";

        public const string TitleCSeqVoh = "Voh";

        public const string TitleCSeqVil = "Vil";

        public const string TitleCSeqVih = "Vih";

        public const string TitleWaitTimeUnit = "Unit";

        public const string TitleWaitTimeDelay = "Wait";

        public const string TitleI2CAddress = "Address";

        public const string TitleI2CCharacters = "Byte Number";

        public const string TitleSeqUserEventEvent = "User Event";

        public const string TitleWaitEvent = "Event";

        public const string TitleWaitEventNbCharacter = "Number Of Characters";

        public const string TitleCSeqPullUp = "Pull Up";

        public const string TitleSeqSwpExchgSendCrcCharacters = "Frame";

        public const string TitleSeqSwpExchgSendCrcCrc = "CRC";

        public const string TitleRisingFallingEdgeRising = "Rising Edge";

        public const string TitleRisingFallingEdgeFalling = "Falling Edge";

        public const string TitleRisingFallingEdgePin = "Pin";

        public const string TitleSwpModlationUnit = "Unit";

        public const string TitleSwpModulationDuration0 = "Duration of \'L\' State";

        public const string TitleSwpModulationDuration1 = "Duration of \'H\' State";

        public const string TitleCSeqMeasureBurstCurrentPin = "Current Measure Pin";

        public const string TitleSeqMeasBurstCurrRange = "Range";

        public const string TitleSeqMeasBurstVoltage = "Voltage Measure Pin";

        public const string LabelUsbAddress = "New Address";

        public const string LabelUsbIndex = "Index";

        public const string LabelUsbTimeout = "Timeout";

        public const string LabelUsbEndPoint = "EndPoint";

        public const string LabelUsbPacket = "Packet";

        public const string LabelUsbeExpectedPacket = "Expected Packet";

        public const string LabelUsbPid = "PID";

        public const string LabelUsbCardDetectExpectedstatus = "Expected Status";

        public const string LabelUsbBmRequestType = "bmRequestType";

        public const string LabelUsbBRequest = "bmRequest";

        public const string LabelUsbWValue = "wValue";

        public const string LabelUsbWLength = "wLength";

        public const string LabelUsbWIndex = "wIndex";

        public const string LabelUsbCmExpectedData = "Expected Data";

        public const string LabelUsbActivationDelay = "Activation Delay";

        public const string LabelUsbAltInterface = "Alt Interface Number";

        public const string LabelDescriptionUsbConfig = "Configuration Number ";

        public const string LabelUsbInterface = "Interface Number";

        public const string LabelUsbHzOnActivation = "Contact Automatic Deactivation";

        public const string DescriptionUsbActivate = "Expected ATR. An error will be raised if the received ATR is not identical with expected ATR. You can use the wizard to build ATR.";

        public const string LabelUsbActivate = "Expected ATR";

        public const string LabelUsbMaxRetry = "Retry Number";

        public const string LabelWriteOutputOutPut = "Auxiliary Output";

        public const string LabelWriteOutputPinState = "Pin State";

        public const string LabelClTriggerOutTriggerId = "Trigger Out ID";

        public const string LabelClTriggerOutTriggerConfig = "Configuration";

        public const string LabelClTriggerOutTriggerForce = "Logic Signal";

        public const string LabelClTriggerOutTriggerDelay = "Delay After Tx";

        public const string LabelCRPinWritePin = "Pin";

        public const string LabelCRPinWritePinState = "Pin State";

        public const string LabelLlcProtocol = "Protocol";

        public const string LabelLlcFrame1 = "Frame 1";

        public const string LabelLlcFrame2 = "Frame 2";

        public const string LabelLlcFrame3 = "Frame 3";

        public const string LabelLlcFrame4 = "Frame 4";

        public const string LabelLlcFrame5 = "Frame 5";

        public const string LabelLlcFrame6 = "Frame 6";

        public const string LabelLlcFrame7 = "Frame 7";

        public const string LabelLlcFrame8 = "Frame 8";

        public const string LabelLlcFrame9 = "Frame 9";

        public const string LabelLlcFrame10 = "Frame 10";

        public const string LabelLlcSendFrame = "Data To Send";

        public const string LabelLlcDelay = "Delay";

        public const string LabelLlcAckTime = "Acknowledge Time";

        public const string LabelLlcTxTimeout = "Tx Timeout";

        public const string LabelLlcTxRetry = "Tx Retry";

        public const string LabelLlcExpectedFrame = "Expected Frame";

        public const string CRSwpSendBitsBitsNumberDescription = "Number of bits of the frame that will be sent (starting from the MSB).";

        public const string CRSwpSendBitsBitsFrameDescription = "Frame to send. SOF, EOF and stuff bits will NOT be added.";

        public const string DescriptionPayload = "Information field.";

        public const string DescriptionNFCFrameWaitingTimeValue = "Number of ms for the FWT";

        public const string DescriptionIso7816Rgt1 = "RGT1 is defined as the interval between the leading edge of the procedure byte sent by the card and the leading edge of the first data byte sent by the terminal.";

        public const string DescriptionIso7816Rgt2 = "RGT2 is defined as the interval between the leading edge of the last status byte sent by the card and the leading edge of the first byte of the next command sent by the terminal.";

        public const string DescriptionIso14443BTR0 = "Regarding type B, the time TR0 is the time between the rising edge of the modulation coming from the PCD and the first modulation of the type B PICC answer.\r\nThis parameter indicates to the PICC the minimum delay before responding after the end of a command sent by the simulator.";

        public const string DescriptionIso14443BTR1 = "Regarding type B, the time TR1 is the time between the start of the subcarrier modulation and the beginning of data transmission (first phase change).\r\nThis parameter indicates to the PICC the minimum delay between subcarrier modulation start and beginning of data transmission.";

        public const string DescriptionIso14443MAxFramesize = "Indicates the Maximum frame size the simulator is able to receive.";

        public const string DescriptionIso14443SOF = "Indicates if the simulator allows the suppression of the PICC Start of Frame. The suppression of SOF is optional for the PICC";

        public const string DescriptionIso14443EOF = "Indicates if the simulator allows the suppression of the PICC End of Frame. The suppression of EOF is optional for the PICC";

        public const string DescriptionIso14443HigherLevelInf = "The Higher layer INF field may include any data. The PICC need not process this data";

        public const string DescriptionCSeqClExchangeWaitRx = "Wait Rx indicates that the sequenceur will wait the answer of the card with a timeout equal to FWT. No Wait Rx indicates that the picc must not answer during a time given by the parameter NoAnswerDelay.";

        public const string DescriptionCSeqClExchangeWaitRxDelay = "The card should not answer during this delay.";

        public const string DescriptionCSeqClExchangeBitsNumber = "Program the number of bits of the frame which will be sent.";

        public const string DescriptionCSeqClExchangeFrame = "Program the frame (hexa string format) which will be sent.";

        public const string DescriptionCSeqClExchangeCRCTypeA = "CRC type A.";

        public const string DescriptionCSeqClExchangeCRCTypeB = "CRC type B.";

        public const string DescriptionCSeqClExchangeCRCTypeFelica = "CRC type FeliCa.";

        public const string DescriptionNfcAtrReqCommand = "The ATR_REQ must not include the CMD0 and CMD1 bytes (D4-00) nor the CRC";

        public const string ToolTipClConfigureEmulation = "Configure the simulator in Card emulation (Target emulation)";

        public const string DescriptionClConfigureEmulation = "Configure the simulator in Card emulation (Target emulation)";

        public const string DescriptionCSimClExchangeCardType = "Indicates the expected type of frame: ISO 14443 Type A or Type B, FeliCa (NFC-F), ISO 15693 (Vicinity) or NFC Forum Tag Type 1.";

        public const string ToolTip14443SParameters = "After the activation sequence, send a S(PARAMETERS) Blocks and receive the S(PARAMETERS) Blocks answer from the PICC as described in the ISO/IEC 14443-4 standard.\r\nS(PARAMETERS) commands are used to select additional parameters such as very high data rates (fc/8 up to 2fc).";

        public const string DescriptionFrame14443SParameters = "Frame to send";

        public const string DescriptionBitRateActivation14443SParameters = "The PCD send an S(PARAMETERS) block to activate selected communication parameters. Tag \"A3\".";

        public const string DescriptionBitRateRequest14443SParameters = "the PCD shall send an S(PARAMETERS) block to request parameters. Tag \"A1\".";

        public const string DescriptionBitRatePcd14443SParameters = "Selected bit rate from PCD to PICC. Tag \"83\".";

        public const string DescriptionBitRatePicc14443SParameters = "Selected bit rate from PICC to PCD. Tag \"84\".";

        public const string DescriptionFrameOptionB114443SParameters = "Start bit and stop bit suppression from PICC to PCD.Tag \"85\".";

        public const string DescriptionFrameNoOption14443SParameters = "No framing option sent.";

        public const string DescriptionFrameOptionB214443SParameters = "SOF and EOF suppression from PICC to PCD. Tag \"85\".";

        public const string DescriptionOutFrame14443SParameters = "Expected received frame";

        public const string DescriptionCSsimClExchangeExpectedData = "Expected PCD frame (hex string format). If this field is left empty, the simulator will send its data without waiting for the PCD.";

        public const string DescriptionCSsimClExchangePcdCrc = "If checked, the simulator will add itself the CRC to the frame. If not, the CRC is expected in the frame.";

        public const string DescriptionCSsimClExchangeSynchroPcd = "If checked, the simulator will wait unti it received the exact PCD frame expected. This features is usually used during the first exchange to synchronyze the PCD and the simulator.";

        public const string DescriptionCSsimClExchangeDataSent = "The frame that will be sent by the simulator (hex string format).";

        public const string DescriptionCSsimClExchangeCrc = "CRC of the frame which will be added by the simulator.";

        public const string DescriptionCSsimClExchangeWaitTrigIn = "If checked, the simulator will wait for a rising edge on Trigger IN signal before sending the PICC frame.";

        public const string DescriptionCSsimClExchangeNbBits = "Defines the number of bits of the response which will be sent.";

        public const string DescriptionClessTearingDelay = "Clock count left from the next command before switching the RF field off. Maximum value is 0x3FF FFFF clock cycles";

        public const string DescriptionUserEvent = "One of eight user events available (0 to 7).";

        public const string DescriptionClessSequencerDelayUnit = "Unit of the delay to apply";

        public const string DescriptionClessSequencerDelay = "Add a waiting time delay.";

        public const string DescriptionClessSequencerDelayUnitFwt = "Unit of the FWT to apply";

        public const string DescriptionClessSequencerDelayFwt = "Defines the time during which the card must answer after receiving a command.";

        public const string DescriptionFramingTypeBBit = "The bit whose duration will be changed.";

        public const string DescriptionFramingTypeBDuration = "Duration of the bit in clock cycles.";

        public const string DescriptionClessSequencerTrigOut = "Gives the trigger out number: Trigger out 1, Trigger out 2 or Trigger out 3.";

        public const string LabelContactSeqExecutionMode = "Execution Mode";

        public const string DescriptionContactSeqExecutionMode = "Non-blocking mode means that the command will return without waiting for the completion of the sequence. Therefore, the sequence and the script can be executed in parallel.\r\nExecuting the sequence with an infinite timeout means that the command will return only on the completion of the sequence.\r\nThe command will return on the completion of the sequence or when the specified timeout will be elapsed.";

        public const string DescriptionContactSeqExecutionTimeout = "A timeout expressed in second.";

        public const string ToolTipQiOpen = "Open Qi interface";

        public const string DescriptionQiOpen = "Open Qi interface";

        public const string ToolTipQiClose = "Close Qi interface";

        public const string DescriptionQiClose = "Close Qi interface";

        public const string NodePerturbationI2CNack = "NACK transmission";

        public const string ToolTipI2CNack = "Send an I²C NACK condition";

        public const string DescriptionContactTearingDelayClk = "Clock count left from the next command before shutting Vcc down. Maximum value is 0x1000 0000 clock cycles.";

        public const string DescriptionContactTearingDelayNs = "Time (in ns) left from the next command before shutting Vcc down. Maximum value is 0xEFFFFFFF nanoseconds.";

        public const string DescriptionI2cAntiTearing = "This function is used to simulate the card tearing by switching all contacts to high impedance state in the middle of the next command. The stopping time is defined in clock cycles or ns from the start condition of the next frame sent by the terminal.\nThis function must be called before the I²C command to test.";

        public const string NodeIccResponseTime = "Icc Response Time";

        public const string ToolTipIso7816IccResponseTime = "ICC Response Time";

        public const string DescriptionIso7816IccResponseTime = "This function is used to get the time between the end of last frame sent by the IFD and the beginning of the\nICC response.";

        public const string TitleSeqMeasBurstEnableAdvanced = "Enable advanced sampling configuration";

        public const string DescriptionSeqMeasBurstEnableAdvanced = "If enabled, hte periuod and the sample count can be specified";

        public const string DescriptionSeqMeasBurstPeriod = "Define the period between two samples";

        public const string DescriptionSeqMeasBurstSampleCount = "Define the amount of measurement that will be done.\r\nPossible values are:\r\n- 512k measurements.Available only for current measurement on PIN_VCC with no voltage measurement selected. Minimum period is 40 ns.\r\n- 256k measurements\r\n- 128k measurements\r\n- 64k measurements\r\n- 32k measurements";

        public const string DescriptionEtuWidthProtocol = "Current protocol (T=0 or T=1)";

        public const string DescriptionSwpCurrentThreshold = "SWP current threshold for the S2 line in nA.";

        public const string Description7816ExpectedBytesNumber = "Number of bytes expected in response to the command.";

        public const string NodeGlitchI2C = "Glitch on SCL/SDA";

        public const string ToolTipGlitchI2C = "Provokes a glitch on SDA and/or SCL";

        public const string TitleSeqGlitchI2CScl = "SCL";

        public const string DescriptionSeqGlitchI2CScl = "Provokes a glitch on SCL (Serial Clock Line)";

        public const string TitleSeqGlitchI2CSda = "SDA";

        public const string DescriptionSeqGlitchI2CSda = "Provokes a glitch on SDA (Serial Data Line)";

        public const string TitleSeqGlitchI2CStart = "Glitch Start";

        public const string DescriptionSeqGlitchI2CStart = "Defines the start of the glitch in nanoseconds.";

        public const string TitleSeqGlitchI2CDuration = "Glitch Duration";

        public const string DescriptionSeqGlitchI2CDuration = "Defines the duration of the glitch in nanoseconds.";

        public const string DescriptionSeqGlitchI2CState = "Defines if the glitch applies when the signal is high or when the signal is low.";

        public const string NodeParitySet = "Parity Set";

        public const string TitleParitySet = "Parity";

        public const string DescriptionParitySet = "Select the parity mode";

        public const string ToolTipSetParitySet = "Defines how the parity is applied to the characters";

        public const string DescriptionSetParitySet = "Defines how the parity is applied to the characters";

        public const string NodeRfPerturbation = "RF Perturbations";

        public const string NodeRfAddPerturbation = "Add Perturbation";

        public const string ToolTipAddRfModulationPerturbation = "Add RF modulation disturbance";

        public const string DescriptionAddRfModulationPerturbation = "This perturbation might by used to emulate the presence of an other RFID poller in proximity.\r\nThis intermodulation is defined by it\'s intermodulation index. At 0.0% the perturbation is null, and at 100.0% the perturbation is twice the nominal value.";

        public const string DescriptionAddAmplitudeSlopePerturbation = "Creates a falling or rising slope on the RF field.\r\nThis perturbation might by used to emulate the approach of an external device in the PCD operating volume.";

        public const string ToolTipAddAmplitudeSlopePerturbation = "Add amplitude slope disturbance";

        public const string ToolTipAddGlitchPerturbation = "Add glitch disturbance";

        public const string DescriptionAddGlitchPerturbation = "Creates a glitch on the RF field. This perturbation might by used to emulate the transient perturbation generated in the air-interface produce by transients currents in some electronics devices (emulates switch-mode power supply).\r\nThe glitch is defined by its amplitude and its duration.";

        public const string ToolTipAddSinusoidalRfAdditionPerturbation = "Add sinusoidal RF modulation disturbance";

        public const string DescriptionAddSinusoidalRfAdditionPerturbation = "This perturbation might by used to emulate the presence of parasitic low frequency magnetic field emitter (like line transformer or other electronics devices.)\r\nThe superposition is defined by its amplitude in %. At 0.0% the perturbation is null, and at 100.0% the value is twice the nominal value.";

        public const string ToolTipCancelRfPerturbation = "Cancel RF perturbation";

        public const string DescriptionCancelRfPerturbation = "Cancel the current RF perturbation, if any.";

        public const string NodeRfAmplitudeSlope = "Amplitude Slope";

        public const string NodeRfGlitch = "Glitch";

        public const string NodeRfModulation = "RF Intermodulation";

        public const string NodeRfSinusoidalRfAddition = "RF Superposition";

        public const string NodeRfCancelPerturbation = "Cancel Perturbation";

        public const string RfAddPerturbationDurationLabel = "Duration: ";

        public const string AmplitudeSlopeDurationDescription = "Duration of the rising or falling slope (in ns)";

        public const string RfPerturbationMaintainLevelDescription = "If checked, the level of the carrier amplitude will be maintained after the slope.";

        public const string AmplitudeSlopeAmplitude = "Maximum amplitude of the slope\r\nInitial state * max. amplitude is reached after the programmed duration.\r\nMinimum value = {0} (slope falling to 0% of unmodulated state (H initial))\r\nMaximum value = {1} (slope rising to 200% of unmodulated state (H initial))";

        public const string AmplitudeSlopeLabel = "Max. amplitude";

        public const string GlitchSlopeDurationDescription = "Duration of the glitch (in ns)";

        public const string GlitchSlopeAmplitude = "Amplitude of the perturbation applied on the initial state during the programmed duration.\r\nMinimum value = {0}\r\nMaximum value = {1}";

        public const string GlitchSlopeLabel = "Amplitude";

        public const string RfModulationAmplitude = "Modulation added to the initial signal.\r\nMinimum value = {0} (no modulation added to initial signal)\r\nMaximum value = {1} (modulation added to the signal with a peak at initial value * 2)";

        public const string RfModulationAmplitudeLabel = "Modulation";

        public const string RfModulationFreqDescription = "Frequency of the perturbation modulation.\r\nMinimum value = {0} kHz.\r\nMaximum value = {1} kHz.";

        public const string SinusoidalRfAdditionAmplitude = "Amplitude added to the initial signal.\r\nMinimum value = {0} (no modulation added to initial signal)\r\nMaximum value = {1} (modulation added to the signal with a peak at initial value * 2)";

        public const string SinusoidalRfAdditionAmplitudeLabel = "Amplitude";

        public const string SinusoidalRfAdditionFreqDescription = "Frequency of the perturbation modulation.\r\nMinimum value = {0} kHz.\r\nMaximum value = {1} kHz.";

        public const string RfPerturbationTriggerDescription = "Trigger used to start the perturbation.";

        public const string TrigFieldOnDescription = "The perturbation is started when RF field is switched on.";

        public const string TrigFieldOffDescription = "The perturbation is started when RF field is switched off.";

        public const string TrigTxOnDescription = "The perturbation is started when the lower tester starts to modulate.";

        public const string TrigTxOffDescription = "The perturbation is started when the lower tester stops to modulate.";

        public const string TrigFsDetectOnDescription = "The perturbation is started when the beginning of the response of the device under test is detected.";

        public const string TrigFsDetectOffDescription = "The perturbation is started when the end of the response of the device under test is detected.";

        public const string TrigIn4Description = "The perturbation is started when a signal is received on Trigger 4 (back of the lower tester).";

        public const string TrigForceDescription = "The perturbation is started at the execution of this command.";

        public const string RfPerturbationRepeatDescription = "Number of repetitions of the perturbation.";

        public const string RfPerturbationInfiniteDescription = "If checked, perturbation will be repeated on each trigger condition.";

        public const string RfPertubationTriggerDelay = "Delay applied after the detection of the trigger before starting the perturbation.";

        public const string Tcl3SpyTriggerNodeName = "Start Analog Capture";

        public const string Tcl3SpyTriggerTooltip = "Captures the analog measurement starting on a specified trigger";

        public const string Tcl3SpyTriggerDescription = "Captures the analog measurement starting on a specified trigger";

        public const string BurstFieldOnDescription = "The capture is started when RF field is switched on.";

        public const string BurstFieldOffDescription = "The capture is started when RF field is switched off.";

        public const string BurstTxOnDescription = "The capture is started when the lower tester starts to modulate.";

        public const string BurstTxOffDescription = "The capture is started when the lower tester stops to modulate.";

        public const string BurstFsDetectOnDescription = "The capture is started when the beginning of the response of the device under test is detected.";

        public const string BurstFsDetectOffDescription = "The capture is started when the end of the response of the device under test is detected.";

        public const string BurstIn4Description = "The capture is started when a signal is received on Trigger 4 (back of the lower tester).";

        public const string BurstForceDescription = "The capture is started at the execution of this command.";

        public const string BurstSequenceZ = "The capture is started when a Type A PCD Sequence Z is detected.";

        public const string BurstSofPcdTypeV = "The capture is started when a Type V PCD SoF is detected.";

        public const string BurstSofPcdBCardEmu = "The capture is started when a Type B PCD Start of Frame is detected. This trigger is only availbale in card emulation mode";

        public const string BurstSoSPcdF212CardEmu = "The capture is started when a Type F 212 PCD Start of Sequence is detected (during TR1). This trigger is only availbale in card emulation mode";

        public const string BurstSoSPcdF424CardEmu = "The capture is started when a Type F 424 PCD Start of Sequence is detected (during TR1). This trigger is only availbale in card emulation mode";

        public const string BurstFirstCharPcdFCardEmu = "The capture is started when the first Type F character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";

        public const string BurstFirstCharPcdACardEmu = "The capture is started when the first Type A character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";

        public const string BurstFirstCharPcdBCardEmu = "The capture is started when the first Type B character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";

        public const string BurstTriggerDelay = "Delay applied after the detection of the trigger before starting the measurement.\r\nMinimum = {0}{2} - Maximum = {1}{2}";

        public const string NodeQiOperatingFrequency = "Operating Frequency";

        public const string DescriptionQiOperatingFrequency = "Set signal frequency (may be modified by regulation)";

        public const string NodeQiDutyCycle = "Duty Cycle";

        public const string DescriptionQiDutyCycle = "Select the half bridge and set duty cycle (may be modified by regulation)";

        public const string NodeQiInverterVoltage = "Inverter Input Voltage";

        public const string DescriptionQiInverterVoltage = "Select the inverter input voltage";

        public const string NodeQiPhaseRatio = "Phase Ratio";

        public const string DescriptionQiPhaseRatio = "Select the full bridge and set phase ratio (may be modified by regulation)";

        public const string DescriptionQiTptThreshold = "Select the detection current threshold during an analog ping";

        public const string DescriptionQiTptThresholdValue = "Detection threshold during an analog ping. A value of 0 µA will disable analog pings.\nAnalog pings use the half-bridge with the defulat Operating Frequency and inverter voltage, a 20% duty cycle, and last 1ms.";

        public const string NodeQiFrequencyModTarget = "Modulation Frequency";

        public const string DescriptionQiFrequencyModTarget = "Set modulation frequency target";

        public const string ToolTipQiFrequencyModTarget = "Modulation Frequency Target";

        public const string NodeQiIDemodType = "I Demodulator";

        public const string DescriptionQiIDemodType = "Select current demodulator type on I-Demod output";

        public const string ToolTipQiIDemodType = "Current Demodulator type";

        public const string NodeQiPowerMonitoring = "Power Monitoring";

        public const string DescriptionQiPowerMonitoring = "Power Transmitter power monitoring characteristics";

        public const string NodeQiFod = "Foreign Object Detection";

        public const string NodeQiPid = "PID levels";

        public const string DescriptionQiPid = "Proportional Integral Derivative algorithm levels";

        public const string SelectLoadAntennaNfc = "Select Electromagnetic Load";

        public const string SelectLoadAntennaNfcDescription = "Select the electromagnetic load applied to the antenna connected and driven by the Mimevia product.\r\nPossible load values are:\r\n-Nonlinear load\r\n- 82 Ω\r\n- 330 Ω (default)\r\n- 820 Ω\r\nThe load values available depend on the antenna connected.";

        public const string SelectLoadAntennaNfcTooltip = "Select the electromagnetic load applied to Mimevia NFC Antenna.";

        public const string DescriptionLoadFormat = "Program the load {0}.\r\n{1}";

        public const string SetLmaForCardEmulation = "Set Load Modulation Amplitude";

        public const string SetLmaForCardEmulationDescription = "Select the voltage values for the load modulation amplitude signal base signal.\r\nThis signal is generated on the AUX1 connector, which should be connected to the Reference PICC Antenna (PN 907-2271), the NFC Antenna (PN 907-2489), or the Splitter (PN 907-2471).";

        public const string SetLmaForCardEmulationTooltip = "Select the voltage values for the load modulation amplitude signal base signal.";

        public const string DescriptionLowStateLma = "Voltage (in mV) of the low state modulation signal from -2 V to High.\r\nDefault value is 0 V";

        public const string DescriptionHighStateLma = "Voltage (in mV) of the high state modulation signal from Low to 9 V.\r\nDefault value is 2.5 V";

        public const string NodeCidNad = "CID / NAD";

        public const string ToolTipIso14443CidNad = "CID / NAD ";

        public const string DescriptionIso14443CidNad = "By default, if the card supports CID or NAD , I-Block will be transmitted with CID or NAD. Must be called after a call to MPC_SendRATS, MPC_SendRATSFree or MPC_RequestB.";

        public const string DescriptionIso14443Cid = "Enable or disable  transmission CID.";

        public const string DescriptionIso14443Nad = "Enable or disable  transmission NAD.";

        public const string NodePiccMaxFrameSize = "PICC max frame size";

        public const string ToolTripIso14443Picc = "PICC max frame size";

        public const string DescriptionIso14443Picc = "This parameter allows changing the maximum frame size value of the PICC. The max frame size is given by the PICC in the ATS or ATQB. It is then possible to overwrite this value for test purpose.The call to this API must be done after having receiving an ATQB or ATS.";

        public const string DescriptionIso14443PiccMaxSize = "The maximum frame size value of the PICC.";

        public const string NodeFrameTypeB = "Frame Type B Timing";

        public const string ToolTripIso14443FrameTypeB = "Frame Type B Timing";

        public const string DescriptionIso14443FrameTypeB = "Select duration of each bit in Type B frames.";

        public const string ToolTripIso14443FrameTypeBSOFlow = "SOF low, 0, or 2 ≤ value < 65,536 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBSOFLowEnable = "Enable or disable the SOF low (if disabled, the SOF low will not be generated)";

        public const string ToolTripIso14443FrameTypeBSOFHigh = "SOF high, 0, or 2 ≤ value < 65,536 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBSOFHighEnable = "Enable or disable the SOF high (if disabled, the SOF high will not be generated)";

        public const string ToolTripIso14443FrameTypeBEGT = "EGT, 0, or 2 ≤ value < 65,536 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBEGTEnable = "Enable or disable the EGT (if disabled, no EGT will be generated)";

        public const string ToolTripIso14443FrameTypeBEOF = "EOF high, 0, or 2 ≤ value < 65,536 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBEOFEnable = "Enable or disable the EOF (if disabled, the EOF will not be generated)";

        public const string ToolTripIso14443FrameTypeBStartbit = "Start bit, 0, or 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBBit0 = "Bit 0, 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBBit1 = "Bit 1, 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBBit2 = "Bit 2, 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBBit3 = "Bit 3, 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBBit4 = "Bit 4, 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBBit5 = "Bit 5, 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBBit6 = "Bit 6, 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBBit7 = "Bit 7, 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBStopbit = "Stop bit, 0, or 2 ≤ value < 256 in clock cycles. ";

        public const string ToolTripIso14443FrameTypeBStopbitEnable = "Enable or disable the stop bit (if disabled, the stop bit will not be generated)";

        public const string NodeProtocolStopTimeout = "Protocol Stop Timeout";

        public const string ToolTripIso14443ProtocolStopTimeout = "Protocol Stop Timeout";

        public const string DescriptionIso14443ProtocolStopTimeout = "Select a timeout for S(WTX) exchanges.In the protocol ISO/IEC 14443-4, a card may send S(WTX) blocks without any limit, then can hang the PCD as it will always answer by a S(WTX) response. ";

        public const string NodeATxParity = "Tx Parity";

        public const string ToolTripIso14443ATxParity = "Tx Parity";

        public const string DescriptionIso14443ATxParity = "Enable or disable the parity bit transmission when using the type A 106 kbits/s communication. By default the transmission of the parity bit is enabled. ";

        public const string DescriptionIso14443ATxParityE = "Enable or disable the parity bit.";

        public const string NodeARxParity = "Rx Parity";

        public const string ToolTripIso14443ARxParity = "Rx Parity";

        public const string DescriptionIso14443ARxParity = "Inform the reader that no parity bits will be sent by the PICC when using the type A at 106 kbits/s. By default the reception of the parity bits is enabled.";

        public const string DescriptionIso14443ARxParityE = "Enable or disable the reception of the parity bits.";

        public const string NodeAntiEMD = "Anti EMD";

        public const string ToolTripIso14443AntiEMD = "Anti AMD";

        public const string DescriptionIso14443AntiEMD = "Enable Electro Magnetic Disturbance filters.The EMD emitted by the PICC is a kind of unwanted load modulation caused by the dynamic load change generated by the PICC internal digital circuits switching operation .";

        public const string DescriptionIso14443AntiEMDdetail = "Enable or disable anti EMD.";

        public const string NodeEGTbeforeEOF = "EGT before EOF";

        public const string ToolTripIso14443EGTbeforeEOF = "EGT before EOF";

        public const string DescriptionIso14443EGTbeforeEOF = "Add an Extra Guard Time between the last bytes of a type B frame and the End Of Frame.";

        public const string DescriptionIso14443EGTbeforeEOFdetail = "EGT before EOF from 2 to 65,535 /fc.";

        public const string DescriptionIso14443EGTbeforeEOFEnable = "Enable or disable the EGT before EOF (if disabled, no EGT before EOF will be generated).";

        public const string NodeFrameFelicaOption = "Frame FeliCa option";

        public const string ToolTripFrameFelicaOption = "Frame FeliCa option";

        public const string DescriptionFrameFelicaOption = "Changes the FeliCa frame format.";

        public const string DescriptionFrameFelicaOptionPP = "If checked, the FeliCa preamble will be sent.";

        public const string DescriptionFrameFelicaOptionSYNC = "If checked, the FeliCa SYNC bytes (0xB24D) will be sent.";

        public const string DescriptionFrameFelicaOptionDF = "If checked, the data field will be sent.";

        public const string DescriptionFrameFelicaOptionPD = "Defines the FeliCa preamble duration from 0 to 255 in bit.";

        public const string ValueButtonAddCRCA = "Add CRC A";

        public const string ValueButtonAddCRCB = "Add CRC B";

        public const string ValueButtonADDCRCF = "Add CRC F";

        public const string ValueButtonAddCRCV = "Add CRC V";

        public const string ValueButtonRemoveCRC = "Remove CRC";

        public const string DefaultValueSimAtr = "3B00";

        public const string DefaultValueExchangeCommand = "00";

        public const string DefaultValueStringToCendLlcSendRecevice = "00";

        public const string DescriptionShowSpyInViewer = "Enabled the display in the viewer plugin.";

        public const string NodeAdvancedAnalogMeasurement = "Analog measurement";

        public const string NodeSelectModulationGeneration = "Select Modulation Generation";

        public const string NodeModulationShape = "Modulation Shape";

        public const string AdvancedAnalogMeasurementDescription = "Perform analog measurement on a signal captured by the coupler.\r\nImportant notes:\r\n\t-The device must be calibrated in order to have the analog capture expressed in volt.\r\n\t-The analog capture in volt and the measurements based on this capture use the \'Analog IN\' channel. ";

        public const string AdvancedAnalogMeasurementToolTip = "Perform analog measurement on a signal captured by the coupler.";

        public const string NodeSelectModulationGenerationToolTip = "Select the customizable modulation mode or the classical linear mode.";

        public const string NodeModulationShapeToolTip = "Load the sequence of values that will be applied to the converter in order to create the modulation falling and the rising edges.";

        public const string NodeModulationShapeDescription = "Load the sequence of values that will be applied to the converter in order to create the modulation falling and the rising edges.\r\nThe waveform is applied when the command \"Select Modulation Generation\" with Mode = \"Customizable\" is called.\r\nNote: the waveform will be set to default value whenever the command \"Force Card Type\" is called. It is therefore required to perform a call of \"Modulation Shape\" after each \"Force Card Type\" command to generate the custom waveform.\r\n (NB: a Force Card Type is also called if needed in the first protocol command (e.g. REQA/REQB).)";

        public const string DescriptionShowSignal = "If checked, the signal will be shown in a graph window.";

        public const string DescriptionSaveSignalInFile = "If checked, the signal will be saved at the specified location.";

        public const string DescriptionSaveSignalInFilePath = "Defines the location of the file where the signal captured will be saved.";

        public const string ScriptFileMpat = "MPManager analog trace";

        public const string ScriptFileExtensionMpat = "mpat";

        public const string DescriptionOverwriteFile = "If checked, the file will be overwritten if it already exists. If not checked, a new file suffixed with _1, _2, etc. will be generated instead.";

        public const string ExpectedErrorCodeDescription = "Defines the error code which is expected in return of the command. If no error is expected, this value must be set to 0. See the device API Reference or User Manual for the list of the error codes.";

        public const string CommandTimeoutDescription = "Defines the timeout of the command. If this timeout is reached, the system considers that the communication link between the device and MPManager is lost.";

        public const string ErrorAnalogMeasNotCalibrated = "The internal voltemer must be calibrated in order to perform the advanced analog measurements";

        public const string ErrorInvalidChannel = "External Rx channel is not selected. In the configuration panel, select \'Separated Rx\' before executing this script.";

        public const string NodeSelectVoltRange = "Vertical range";

        public const string SelectVoltRangeToolTip = "Set the vertical range in volt of the analog acquisition";

        public const string VoltRangeDescription = "The vertical range for analog acquisition is set to {0}.";

        public const string SelectVoltRangeDescription = "Select the vertical range of the analog acquisition.\r\nImportant notes:\r\n\t-The device must be calibrated in order to have the analog capture expressed in volt.\r\n\t-The analog capture in volt and the measurements based on this capture use the \'Analog IN\' channel. ";

        private const string AnalogMeasurementImportantNote = "\r\nImportant notes:\r\n\t-The device must be calibrated in order to have the analog capture expressed in volt.\r\n\t-The analog capture in volt and the measurements based on this capture use the \'Analog IN\' channel. ";

        public const string NodeFeliCaBitCoding = "FeliCa Bit Coding";

        public const string DescriptionFeliCaBitCodingParameter = "If checked, the bit coding will be a reverse bit coding.";

        public const string ToolTipFeliCaBitCoding = "Programming the bit coding (reverse or normal) when transmitting FeliCa frame";

        public const string DescriptionFeliCaBitCoding = "Programming the bit coding (reverse or normal) when transmitting FeliCa frame";

        public const string NodeFeliCaDutyCycle = "FeliCa Duty Cycle";

        public const string DescriptionFeliCaDutyCycleFirstPart = "This programs the number of cycles in the first part of the bit (before the logical state changes).";

        public const string DescriptionFeliCaDutyCycleSecondPart = "This programs the number of cycles in the second part of the bit (after the logical state changes).";

        public const string ToolTipFeliCaDutyCycles = "Changes the duty cycle of the transmitted FeliCa frame.";

        public const string DescriptionFeliCaDutyCycles = "Use to change the duty cycle when transmitting FeliCa frame. By default, a bit is coded with a modulation set to a logical state during the first part (32/fc at 212 kbits/s or 16/fc at 424 kbits/s)  and set to another state set during the second part (32/fc or 16/fc).\r\nImportante note: The number of carrier cycles for the first part + the number of carrier cycles for the second part must be equal to 64 (for 212 kbits/s) or 32 (for 424 kbits/s).";

        public const string NodeNfcFBitCoding = "NFC-F Bit Coding";

        public const string ToolTipNfcFBitCoding = "Programming the bit coding (reverse or normal) when transmitting NFC-F frame";

        public const string DescriptionNfcFBitCoding = "Programming the bit coding (reverse or normal) when transmitting NFC-F frame";

        public const string NodeNfcFDutyCycle = "NFC-F Duty Cycle";

        public const string ToolTipNfcFDutyCycles = "Changes the duty cycle of the transmitted NFC-F frame.";

        public const string DescriptionNfcFDutyCycles = "Use to change the duty cycle when transmitting NFC-F frame. By default, a bit is coded with a modulation set to a logical state during the first part (32/fc at 212 kbits/s or 16/fc at 424 kbits/s)  and set to another state set during the second part (32/fc or 16/fc).\r\nImportante note: The number of carrier cycles for the first part + the number of carrier cycles for the second part must be equal to 64 (for 212 kbits/s) or 32 (for 424 kbits/s).";

        public const string DescriptionReaderFeliCaDutyCycles = "Use to change the duty cycle when transmitting FeliCa frame. By default, a bit is coded with a modulation set to a logical state during the first part (32/fc at 212 kbits/s or 16/fc at 424 kbits/s)  and set to another state set during the second part (32/fc or 16/fc).\r\nImportante note: The number of carrier cycles for the first part + the number of carrier cycles for the second part must be equal to 64 (for 212 kbits/s) or 32 (for 424 kbits/s).\r\nWARNING: there is a limitation in the spy when using this feature: the frames sent may not be correctly decoded (the characters may not be displayed correctly)";

        public const string DescriptionSelectModulationGenerate = "Select the customizable modulation mode";

        public const string DescriptionSelectCardTypeAnalogueMeasurement = "Select the card type for this measurement";

        public const string DescriptionSelectDataRateAnalogueMeasurement = "Select the data rate for this measurement";

        public const string GetVdcInDescription = "Perform a voltage measurement on the AUX1 connector. The measured voltage is the maximum voltage measured during the specified duration.This function can be used to measure a chasing device VOV.";

        public const string GetVdcInToolTip = "Perform a voltage measurement on the AUX1 connector.";

        public const string NodeGetVdcIn = "Vdc measurement";

        public const string VdcInMeasurementDurationDescription = "Voltage measurement duration in ms.\r\nMinimum value = 0 ms\r\nMaximum value = 10,000 ms.";

        public const string GetVovDescription = "Perform a voltage measurement with the 9071306 internal voltmeter for a given duration. It returns an average measured value for the period.\r\nThe card emulation mode (or passive target mode) shall be configured before using this command.";

        public const string GetVovToolTip = "Perform a voltage measurement (Vov).";

        public const string NodeGetVov = "Vov measurement";

        public const string VovMeasurementDurationDescription = "Voltage measurement duration in ms.\r\nMinimum value = 0 ms\r\nMaximum value = 10,000 ms.";

        public const string NodeGetPiccDataRate = "PICC Data Rate";

        public const string GetPiccDataRateToolTip = "Measure the PICC data rate for Type A, Type B and Type F.";

        public const string GetPiccDataRateDescription = "Measure the data rate of the last response received from the PICC.The data rate is available for Type A, Type B and Type F (FeliCa) cards.\r\nWarning: If no response is received, the last value measured will be returned. This means that you have to pay attention of the return code of the Exchange command to be sure the measurement returned is the actual value you wanted to capture.";

        public const string DescriptionGetPiccDataRateCardType = "Select the type of the PICC response to capture.\r\nIf Type A is selected, the data rate will be measured on the last Type A PICC response received.\r\nIf Type B is selected, the data rate will be measured on the last Type B PICC response received.\r\nIf FeliCa is selected, the data rate will be measured on the last FeliCa PICC response received.";

        public const string InputImpedanceDescription = "The impedance of the Analog IN connector is set to {0}";

        public const string SelectInputImpedanceToolTip = "Select the impedance of the Analog IN connector.";

        public const string NodeSelectInputImpedance = "Select Analog IN impedance";

        public const string SelectInputImpedanceDescription = "Switch the impedance of the Analog IN connector.\r\nImportant note: switch this value carefully. If communication errors between the MP500 and the device under test happen using the 50 Ω impedance, switch back to 1 MΩ (default value)";

        public const string SelectSeparatedRxDescription = "Analog IN must be selected if you want to get Analog measurements";

        public const string NodeSelectSeparatedRx = "Select Rx Channel";

        public const string SelectSeparatedRxToolTip = "Select Rx Channel .";

        public const string NodeSequencerClEofVicinity = "EOF Vicinity";

        public const string ToolTipSequencerClEofVicinity = "Send an EOF to the Vicinity card.";

        public const string DescriptionSequencerClEofVicinity = "Send an EOF to the Vicinity card (e.g. during anticollision sequence, to switch to the next slot).";

        public const string DescriptionCSeqClPowerOnFromConfig = "If checked, the RF field strength value applied is the default value defined in the Configuration.\r\nIf false, the value must be set by the user.";

        public const string DescriptionCSeqClPowerOnStrength = "Defines the RF field strength value.";

        public const string NodeNoEof = "PICC EOF presence";

        public const string ToolTipIso14443NoEofTooltip = "Indicates if the Picc type B sends or doesn’t send the End Of Frame.";

        public const string DescriptionIso14443NoEof = "Indicates if the Picc type B sends or doesn’t send the End Of Frame.\r\nWhen a PICC type B doesn’t send EOF, it is mandatory to inform the system in order to detect the end of transmission as soon as the subcarrier disappears.";

        public const string DescriptionIso14443EoFSentDetail = "If \"Not present\" is checked, indicates that the PICC does not send End of Frames in its responses.\r\nIf \"Present\" is checked, indicates that the EOF are present.";

        public const string NodeSequencerClAnticollision = "Anticollision & Select";

        public const string DescriptionSeqClAnticolCl1 = "Send the ANTICOLLISION then the SELECT commands for Cascade Level 1";

        public const string DescriptionSeqClAnticolCl2 = "Send the ANTICOLLISION then the SELECT commands for Cascade Level 2";

        public const string DescriptionSeqClAnticolCl3 = "Send the ANTICOLLISION then the SELECT commands for Cascade Level 3";

        public const string ToolTipSequencerClAnticollision = "Send the anticollision command then the SELECT command.";

        public const string DescriptionSequencerClAnticollision = "Send the anticollision command then the SELECT command.\r\nThis commands automatically handles the UID of the card. It can be used with cards using a random UID.";

        public const string NodeSequencerClSelect = "Select";

        public const string DescriptionSeqClSelectCl1 = "Send the SELECT commands for Cascade Level 1";

        public const string DescriptionSeqClSelectCl2 = "Send the SELECT commands for Cascade Level 2";

        public const string DescriptionSeqClSelectCl3 = "Send the SELECT commands for Cascade Level 3";

        public const string ToolTipSequencerClSelect = "Send the SELECT command (Anticollision & Select must have been called before).";

        public const string DescriptionSequencerClSelect = "Send the SELECT command (Anticollision & Select must have been called before).\r\nThis commands automatically handles the UID of the card. It can be used with cards using a random UID.\r\nThe command Anticollision & Select must have been called before to be able to retrieve the UID.\r\nThis command can be used when the selection of the card has already been performed, and the card has been set in HALT state.\r\nIn this case, the card may be activated with a SELECT command sent just after the ATQA is received.";

        public const string NodeSequencerClActivationTypeB = "Activation Type B";

        public const string DescriptionSeqClActivationTypeBPolling = "Set the Type B polling command (REQB / WUPB). The CRC must not be added to the command.";

        public const string DescriptionSeqClActivationTypeBAttrib = "Set the ATTRIB polling command. The PUPI can be set to any value (e.g. 00000000). The CRC must not be added to the command.";

        public const string ToolTipSequencerClActivationTypeB = "Send the REQB/WUPB command then the ATTRIB command.";

        public const string DescriptionSequencerClActivationTypeB = "Send the REQB/WUPB command then the ATTRIB command.\r\nThis commands automatically handles the UID of the card. It can be used with cards using a dynamic PUPI.";

        public const string NodeSequencerClHaltStateTypeB = "HALT state Type B";

        public const string ToolTipSequencerClReqbHltbTypeB = "Send the REQB/WUPB command then the HLTB command.";

        public const string DescriptionSequencerClRebHltbTypeB = "Send the REQB/WUPB command then the HLTB command.\r\nThis commands automatically handles the UID of the card. It can be used with cards using a dynamic PUPI.";

        public const string NodeAddConfigure = "Add (Configure)";

        public const string NodeAddTypeA = "Add Type A";

        public const string NodeAddTypeB = "Add Type B";

        public const string NodeAddTypeVicinity = "Add Type Vicinity";

        public const string NodeAddCommon = "Add Common";

        public const string NodeAddFeliCa = "Add Type FeliCa";

        public const string DescriptionCSeqClRfResetCmdAsk = "Program the RF Field Off depth (like the EMVCo\'s defined Vs,ov Reset). A value of 1000 ‰ means a complete extinction of the RF field power. \r\nThis can be used to verify the RF field off amplitude which generates a reset of the card.";

        public const string DescriptionCSeqClRfResetCmdResetDuration = "Program the duration in µs of the RF reset. The minimum value allowed in ISO 14443 is 5000 µs.";

        public const string DescriptionCSeqClRfResetCmdGuardTime = "Program the delay after the RF field is switched on and before the first command is sent. The minimum value allowed in ISO 14443 is 5000 µs.";

        public const string DescriptionSequencerClRfFieldResetCommand = "Program a RF Field Reset then send a command following a guard time. This command is dedicated to test the behavior of the card with specific reset conditions:\r\n- RF Field Off depth: ASK value of the reset. \r\n- Reset duration: Duration of the reset in µs, with the best accuracy.\r\n- Guard time: Delay after the RF field is switched on and before the first command is sent, with the best accuracy.";

        public const string NodeSequencerClFieldResetCommand = "RF Field Reset test";

        public const string ToolTipSequencerClRfFieldResetCommand = "Generates an accurate RF Field reset.";

        public const string NodePowerLevelIndication = "Power Level Indication";

        public const string ToolTipIso14443PowerLevelIndication = "Enable or disable the management of the Power Level Indication (PLI) given by a PICC";

        public const string DescriptionIso14443PowerLevelIndication = "Enable or disable the management of the Power Level Indication (PLI) given by a PICC according to he following documents:\r\n - ISO/IEC 14443-2:2016/Amd 3:2016\r\n - ISO/IEC 14443-3:2016/Amd 2:2016\r\n - ISO/IEC 14443-4:2016/Amd 3:2016\r\nWhen the management of the PLI is enabled the RF field will be increased or decreased by a percentage of the current field strength given by the parameter Percentage (min 1%, max 40%) when the PICC activates the bits corresponding to the PLI (this bits are located in the ATQA, ATQB, the CID or the WTXM information.\r\nIn order to enable the PLI management, this command must be called after selection of the type of card as the command \"Force Card Type\" always disables the PLI management.";

        public const string DescriptionPliEnabled = "Enable or disable the management of the Power Level Indication.";

        public const string DescriptionPliValue = "Modify the percentage of the RF field strength wich will be increased or decreased when the card activates the PLI.";

        public const string NodeProtocolNBDeselect = "Error recovery: S(DESELECT)";

        public const string ToolTipIso14443ProtocolNbDeselect = "Defines the number of the transmission of S(DESELECT) after having tried the error recovery method defined in the half-duplex 14443-4 protocol";

        public const string DescriptionIso14443ProtocolNbDeselect = "Defines the number of the transmission of S(DESELECT) after having tried the error recovery method defined in the half-duplex 14443-4 protocol (wrong CRC, no PICC answer, frame not compliant with the protocol, etc…).\r\nIf the number of transmission of S(DESELECT) is set to 0, no S(DESELECT) will be sent.\r\nThis command must be called after selection of the type of card as the command \"Force Card Type\" set the number of S(DESELECT) to 2.";

        public const string DescriptionNbDeselectProtocolNbDeselect = "Defines the number of the transmission of S(DESELECT) after having tried the error recovery method defined in the half-duplex 14443-4 protocol.\r\nIf the number of transmission of S(DESELECT) is set to 0, no S(DESELECT) will be sent.";

        public const string NodeProtocolNbRetransmission = "Error recovery: R(NAK)";

        public const string ToolTipIso14443ProtocolNbRetransmission = "Defines the number of the transmission of R(NAK) to be sent in order to recover a communication error defined in the half-duplex 14443-4 protocol";

        public const string DescriptionIso14443ProtocolNbRetransmission = "Defines the number of the transmission of R(NAK) to be sent in order to recover a communication error defined in the half-duplex 14443-4 protocol(wrong CRC, no PICC answer, frame not compliant with the protocol, etc…).\r\nIf the number of retransmission is set to 0, no R(NAK) will be sent.\r\nThis command must be called after selection of the type of card as the command \"Force Card Type\" set the number of retransmission to 3.";

        public const string DescriptionNbRetransmissionProtocolNbRetransmission = "Defines the number of the transmission of R(NAK) to be sent in order to recover a communication error defined in the half-duplex 14443-4 protocol.\r\nIf the number of retransmission is set to 0, no R(NAK) will be sent.";

        public const string DescriptionRfFieldOnConfig = "This mode will apply the default RF Field value configured int the Config panel of MPManager";

        public const string DescriptionRfFieldOnPercent = "This mode will apply a percentage of the maximum field strength that the lower tester can deliver.";

        public const string DescriptionRfFieldOnPerthousand = "This mode will apply a percentage expressed in ‰ of the maximum field strength that the lower tester can deliver.";

        public const string DescriptionRfFieldOnMv = "This mode will apply a RF Field expressed in mV that is the voltage that will be generated on an impedance equal to 50 Ohms.";

        public const string DescriptionRfFieldOnValue = "Select the RF Field value to apply.";

        public const string NodePowerOnDelay = "Delay after Power On";

        public const string DescriptionPowerOnDelay = "This delay will be applied after the RF Field is switched on.";

        public const string DescriptionSelectRxChannel = "Select the reception channel. \r\nBy default, when the device is configured in Reader emulation, the reception channel is on the Tx/Rx connector. \r\nUse Analog IN when the reception channel must be switched to an external channel.\r\nAll analog measurements with the MP500 TCL3/PT1NFC shall be done with the Analog IN channel selected.";

        public const string DescriptionSelectRxAdjust = "Adjust the level of the external Rx channel (Analog IN) signal after the selection of the channel.";

        public const string NodeAdjustSeparatedRx = "Adjust Rx Channel";

        public const string NodeAdjustSeparatedRxToolTip = "Adjust the external Rx channel (Analog IN) channel signal";

        public const string NodeAdjustSeparatedRxDescription = "Adjust the Rx channel level.\r\nWhen the external Rx channel (Analog IN) channel is selected, the level of the external Rx signal must be changed at each time the RF field changes.";

        public const string ScriptFileMplog = "MPLog file";

        public const string ScriptFileExtensionMplog = "mplog";

        public const string DescriptionSaveMplogPath = "Defines the location of the file where the mplog file will be saved.";

        public const string DescriptionSaveMplogSameAsScript = "The mplog file is saved at the same location than the script file, with the same name.";

        public const string DescriptionSaveMplogUserDefined = "The mplog file is saved at the location defined by the user.";

        public const string DescriptionSaveMplogDefault = "The mplog file is saved at the default location defined in the settings of MPManager.";

        public const string NodeVicinityProtocol = "Procotol";

        public const string NodeVicinityInventory = "Inventory";

        public const string ToolTipVicinityInventory = "Send an Inventory command (T5T: INVENTORY_REQ)";

        public const string DescriptionVicinityInventory = "Send an Inventory command and get the VICC UID.\r\nCommand name in NFC Forum Type 5 Tag specification: INVENTORY_REQ\r\nIf the number of slots is 16, the EOF will be handled automatically to switch to the next slot.\r\nNote: When no response from the DUT is received, the next EOF is sent ~2.5ms after the previous. The command Frame Waiting Time can be used to change this value.";

        public const string VicinityInventorySlotDesc = "Select the number of slots requested (1 or 16).\r\nIf set to 1, all the VICC present in the field must answer.\r\nIf set to 16, the reader must send an EOF for each slot to discover all the VICC.\r\nA VICC must only answer in one slot.";

        public const string VicinityInventorySelectAfiDesc = "If checked, the AFI byte will be send.";

        public const string VicinityAfiDesc = "AFI (Application Family Identifier) represents the type of application targeted by the VCD and is used to preselect VICCs.";

        public const string VicinityMaskLengthDesc = "Indicates the number of significant bits of the Mask Value\r\nIt can have any value between 0 and 60 when 16 slots are used and any value between 0 and 64 when 1 slot is used";

        public const string VicinityMaskValueDesc = "The mask value indicates the UID bits already retrieved by the VCD during the anticollision.";

        public const string VicinityExpectedUidDesc = "Expected UID";

        public const string DescriptionSelectFlag = "The Select_flag is the bit b5 of the Request Flag.\r\nIf checked, the request will be executed only by VICC in selected state (A Select command shall have been sent before)\r\nIf not checked, the request will be executed according to the setting of Address_flag.\r\nEven if it is not allowed in the ISO 15693-3 standard, the Mimevia device allows to send a Flag with both Address_flag and Select_flag set.\r\nFlag name NFC Forum Type 5 Tag specification: SMS.";

        public const string DescriptionAddressFlag = "The Address_flag is the bit b6 of the Request Flag.\r\nIf checked, the request will be executed only by VICC whose UID matches the UID specified in the request.\r\nThe UID will be added automatically by the product connected.\r\nIf not checked, and Select_flag not checked, the request will be executed by any VICC.\r\nEven if it is not allowed in the ISO 15693-3 standard, the Mimevia device allows to send a Flag with both Address_flag and Select_flag set.\r\nFlag name NFC Forum Type 5 Tag specification: AMS.";

        public const string DescriptionOptionFlagFormat = "The Option_flag is the bit b7 of the Request Flag.\r\n{0}\r\nFlag name NFC Forum Type 5 Tag specification: OF.";

        public const string VicinityExpectedErrorCodeDesc = "If Expected error code is set to 434 (ERR_VICINITY_ERROR_FLAG_SET), the Expected VICC Error Code is used to check the validity of the Error Code returned by the VICC.";

        public const string NodeVicinityStayQuiet = "Stay Quiet";

        public const string ToolTipVicinityStayQuiet = "Send a Stay Quiet command (T5T: SLPV_REQ)";

        public const string DescriptionVicinityStayQuiet = "Send the Stay Quiet command. No answer is expected from the Vicc.\r\nCommand name in NFC Forum Type 5 Tag specification: SLPV_REQ";

        public const string NodeVicinitySelect = "Select";

        public const string ToolTipVicinitySelect = "Send a Select command (T5T: SELECT_REQ)";

        public const string DescriptionVicinitySelect = "Send the Select command.\r\nCommand name in NFC Forum Type 5 Tag specification: SELECT_REQ";

        public const string NodeVicinityResetToReady = "Reset to Ready";

        public const string ToolTipVicinityResetToReady = "Send a Reset to Ready command";

        public const string DescriptionVicinityResetToReady = "Send the Reset to Ready command.";

        public const string NodeVicinityReadSingleBlock = "Read Single Block";

        public const string ToolTipVicinityReadSingleBlock = "Send a Read Single Block command or Extended Read Single Block command (T5T: (EXTENDED_)READ_SINGLE_BLOCK_REQ)";

        public const string DescriptionVicinityReadSingleBlock = "Send the Read Single Block or Extended Read Single Block command to read a block from block 0 to block 65535.\r\nThe VICC shall answer with the complete data block.\r\nCommand name NFC Forum Type 5 Tag specification: READ_SINGLE_BLOCK_REQ or EXTENDED_READ_SINGLE_BLOCK_REQ.";

        public const string VicinityOptionFlagRead = "The Option Flag in the Read commands is used to get the Block Security Status of the specified block. When using Read Multiple, commands, the Block Security Status of every block shall be sent by the VICC.";

        public const string VicinityBlockNumberDesc = "Set the block number to a value between 0 and 65535.\r\n";

        public const string VicinityForceExtendedDesc = "If checked, an Extended Read Single Command will be sent, even if the block number is lower than 256.\r\n";

        public const string VicinityExpectedDataSingleBlockDesc = "Define the Data Block expected in the response to the Read command";

        public const string VicinityExpectedBssDesc = "Define the Block Security Status expected in the response to the Read command";

        public const string NodeVicinityReadMultipleBlock = "Read Multiple Block";

        public const string ToolTipVicinityReadMultipleBlock = "Send a Read Multiple Block command or Extended Read Multiple Block command (T5T: (EXTENDED_)READ_MULTIPLE_BLOCK_REQ)";

        public const string DescriptionVicinityReadMultipleBlock = "Send the Read Multiple Block or Extended Read Single Multiple command to read from 1 to 65536 blocks starting from block 0 to block 65535.\r\nThe VICC shall answer with the correct number of data blocks.\r\nCommand name NFC Forum Type 5 Tag specification: READ_MULTIPLE_BLOCK_REQ or EXTENDED_READ_MULTIPLE_BLOCK_REQ.";

        public const string VicinityAdditionalBlockNumberDesc = "Set the number of additional blocks to a value between 0 and 65535.\r\n";

        public const string VicinityExpectedDataMultipleBlockDesc = "Define the Data Blocks expected in the response to the Read command (concatenation of the data of all blocks)";

        public const string VicinityExpectedBssMultipleDesc = "Define the Blocks Security Status expected in the response to the Read command (concatenation of the block security status of all blocks)";

        public const string NodeVicinityWriteSingleBlock = "Write Single Block";

        public const string ToolTipVicinityWriteSingleBlock = "Send a Write Single Block command or Extended Write Single Block command (T5T: (EXTENDED_)WRITE_SINGLE_BLOCK_REQ)";

        public const string DescriptionVicinityWriteSingleBlock = "Send the Write Single Block or Extended Write Single Block command to write data in a block from block 0 to block 65535.\r\nCommand name NFC Forum Type 5 Tag specification: WRITE_SINGLE_BLOCK_REQ or EXTENDED_WRITE_SINGLE_BLOCK_REQ.";

        public const string VicinityOptionFlagWrite = "The Option Flag in the Write and Lock commands is used to send an EOF after at least 10ms and no later than 20ms after transmitting the command. The VICC shall answer only after the EOF.";

        public const string VicinityWriteDataSingleBlockDesc = "Data block to be written in the specified block.\r\nThe simulator shall send the complete block data.";

        public const string VicinityForceExtendedWriteDesc = "If checked, an Extended Write Single Command will be sent, even if the block number is lower than 256.\r\n";

        public const string NodeVicinityLockSingleBlock = "Lock Single Block";

        public const string ToolTipVicinityLockSingleBlock = "Send a Lock Single Block command or Extended Lock Single Block command (T5T: (EXTENDED_)LOCK_SINGLE_BLOCK_REQ)";

        public const string DescriptionVicinityLockSingleBlock = "Send the Lock Single Block or Extended Lock Single Block command to lock a block from block 0 to block 65535.\r\nWarning: The Lock command will set the block in Read Only. No Write command will be possible for the locked blocks.\r\nCommand name NFC Forum Type 5 Tag specification: LOCK_SINGLE_BLOCK_REQ or EXTENDED_LOCK_SINGLE_BLOCK_REQ.";

        public const string VicinityForceExtendedLockDesc = "If checked, an Extended Lock Single Command will be sent, even if the block number is lower than 256.\r\n";

        public const string NodeVicinityGetLastAnswer = "Get VICC Last Answer";

        public const string ToolTipVicinityGetLastAnswer = "Get the complete last answer received from the VICC";

        public const string DescriptionVicinityGetLastAnswer = "Get the complete last answer received from the VICC with the CRC included.";

        public const string VicinityExpectedDataLastAnswerDesc = "Define the expected data in response to the command (including or not the CRC, according to CRC included value)";

        public const string VicinityCrcIncludedLastAnswerDesc = "If checked, the CRC shall also be checked. The expected CRC must be present in the Expected Data field. \r\nIf not cheched, the CRC will not be verified. The CRC shall not be present in the Expected Data field.";

        public const string NodeVicinityGenericCommand = "Generic Command";

        public const string ToolTipVicinityGenericCommand = "Send a generic Vicinity command";

        public const string VicinityOptionFlagGenericCommand = "The Option Flag has a proprietary or RFU meaning";

        public const string DescriptionVicinityGenericCommand = "Send a generic Vicinity command.\r\nThis command is useful for proprietary commands or commands defined in the ISO 15693-3 standard but not yet included in the simulator.";

        public const string VicinityGenericCommandDesc = "Byte Command code";

        public const string VicinityGenericDataDesc = "Optional data which will be sent to the VICC";

        public const string VicinityGenericTimeoutDesc = "Define the maximum time (in ms) between the end of the VCD command and the start of the Vicc answer";

        public const string VicinityGenericExpectedDataDesc = "Define the data expected in the response to the command";

        public const string VicinityGenericSendEofDesc = "If checked, an EOF will be sent after at least 10ms and no later than 20 ms after transmitting the command.";

        public const string FeliCaExpectedStatusBytesDesc = "Define the expected Status Bytes in response to the command";

        public const string NodeFelicaReadCommand = "Read Without Encryption";

        public const string ToolTip14443FelicaReadCommand = "Send a FeliCa Read Without Encryption command (T3T: CHECK command)";

        public const string Description14443FelicaReadCommand = "Send a FeliCa Read Without Encryption command\r\nCommand name NFC Forum Type 3 Tag specification: CHECK command.";

        public const string FeliCaExpectedDataDesc = "Define the expected data in response to the command.\r\nThis must be the concatenation of all the data blocks received.";

        public const string NodeFelicaWriteCommand = "Write Without Encryption";

        public const string ToolTip14443FelicaWriteCommand = "Send a FeliCa Write Without Encryption command (T3T: UPDATE command)";

        public const string Description14443FelicaWriteCommand = "Send a FeliCa Write Without Encryption command\r\nCommand name NFC Forum Type 3 Tag specification: UPDATE command.";

        public const string NodeStartVpStep = "Start Voltage Monitoring";

        public const string ToolTipStartVpStep = "Start the monitoring of the voltage present on the “ANALOG IN” input.";

        public const string DescriptionStartVpStepStepMv = "The step in mV peak (min: 50 mV, max: 1000 mV)\r\nThe user may feel inclined to set the Step parameter to the lowest possible in order to obtain the most accurate possible representation of the signal.\r\nHowever, enabling this measurement with a minimum value of Step may lead to some overrun errors on noisy signals.";

        public const string DescriptionStartVpStep = "Start the monitoring of the voltage present on the “ANALOG IN” input.\r\nEach time the variation of the level reaches the step, a measurement is triggered and is stored in the log file. These measurements are written in the mplog file if the capture of the events is activated.\r\nCondition : a voltmeter range (Command Measurement:Vertical Range), excluding the auto range must be selected before calling this command.";

        public const string NodeStopVpStep = "Stop Voltage Monitoring";

        public const string ToolTipStopVpStep = "Stop the monitoring of the voltage present on the “ANALOG IN” input.";

        public const string DescriptionStopVpStep = "Start the monitoring of the voltage present on the “ANALOG IN” input.";

        public const string NodeRfFieldReset = "RF Field Reset";

        public const string DescriptionRfFieldResetDuration = "Delay between Power Off and Power On in µs (from 5 µs to 300 ms)";

        public const string DescriptionRfFieldGuardTime = "Minimum delay between the Power On and the next command (from 50 µs to 300 ms)";

        public const string ToolTipRfFieldReset = "Perform a RF Field reset with a precise reset duration";

        public const string DescriptionRfFieldReset = "Perform a RF Field reset with a precise reset duration";

        public const string NodeEmvCo = "EMVCo";

        public const string NodeEmvCoSelectPpse = "Select PPSE";

        public const string NodeEmvCoSelectAid = "Select AID";

        public const string ToolTipEmvCoSelectPpse = "Send a select PPSE";

        public const string ToolTipEmvCoSelectAid = "Send a select AID";

        public const string DescriptionEmvCoSelectPpse = "Sends a Select PPSE command (“2PAY.SYS.DDF01”) and gets the AID from the card. If the card answers with several AIDs, only the first in the list will be stored. If the card supports and provides Extended Selection data, the Extended Selection data will be stored";

        public const string DescriptionEmvCoSelectAid = "Sends a Select AID command with the AID received before using the Select PPSE command. If the Extended Selection data has been stored, the value will be appended to the ADF name in the data field of the Select AID.";

        public const string NodeRejectInvertedModulation = "Reject inverted modulation";

        public const string ToolTipRejectInvertedModulation = "Reject a PICC generating an inverted modulation";

        public const string DescriptionRejectInvertedModulation = "Allows to reject a PICC generating an inverted modulation to simulate a reader that cannot communicate with such a PICC.\r\nIn this mode, the APIs used to communicate with the PICC may return an error. In the spy the PICC modulation state will be display  but data will be not decoded.\r\nEight PICC modulations are necessary to detect an inverted modulation.\r\nThis configuration is reset when the RF field is switched off.";

        public const string DescriptionRejectInvertedModulationParam = "Check the checkbox to reject PICC\'s frames generated with an inverted modulation.\r\nUncheck the checkbox to allow negative modulation (default).";

        public const string DescriptionSimulatorClChangeDataRatevicinityDataRate = "Configure the Data Rate of the simulated Vicinity answer.";

        public const string DescriptionSimulatorClChangeDataRatevicinitySubCarrier = "Configure the numbers of subcarriers of the simulated Vicinity answer.";

        public const string DescriptionCurrentFdFi = "Sets the indicating value of the clock rate conversion integer";

        public const string DescriptionCurrentFdDi = "Sets the indicating value of the baud rate adjustment integer";

        public const string DescriptionCurrentFdFiDi = "Fi/Di is used to calculate the Guard Time and Waiting Time";

        public const string DescriptionInitialEtu = "Sets the initial etu width, in clock cycle.\r\nIf set to 0, the initial ETU width will be detected on the first byte of ATR (TS).\r\nIf set to a value different from 0, the automatic detection of ETU width is disabled and the specified value is used instead.";

        public const string DescriptionErrorSignal = "Enables or disable the error signal handling";

        public const string DescriptionSendFrameUnit = "Sends the unit (microsecond or nanosecond) of the Delay before transmission";

        public const string DescriptionStopWatch = "Sets the action to perform on the counter:\r\nSW_TIME: get the duration of the last command sent to the card\r\nSW_ENABLE: activate the timer for the next commands\r\nSW_DISABLE: stop using the timer";

        public const string DescriptionSwpSendFrameCrcFrame = "Defines the frame to be sent.";

        public const string DescriptionSwpSendFrameCrcCrc = "Defines the CRC of the frame to be sent.";
    }
}
