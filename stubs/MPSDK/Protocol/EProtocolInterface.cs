// Stand-in for the SDK's protocol layer identifiers (MPSDK.Protocol.EProtocolInterface). The
// plug-in names each layer in several ways; the names of one layer share its value.
namespace MPSDK.Protocol
{
    public enum EProtocolInterface
    {
        // IR7816
        R7816 = 1,
        EPI_R7816 = R7816,
        PROTOCOL7816 = R7816,
        Interface_ISO7816 = R7816,

        // IR7816Ll
        R7816Ll = 2,
        EPI_R7816_LL = R7816Ll,
        Interface_ISO7816Ll = R7816Ll,
        R7816LLInterface = R7816Ll,

        // IR14443_TypeA
        R14443_TypeA = 3,
        TYPE_A = R14443_TypeA,
        EnumInterfaceProtocol_R14443_TypeA = R14443_TypeA,
        RR14443TypeA = R14443_TypeA,
        EProtocolIsoContactLessTypeA = R14443_TypeA,
        A = R14443_TypeA,
        R14443_4 = R14443_TypeA,
        Iso14443_TypeA = R14443_TypeA,
        ProtocolR14443TypeA = R14443_TypeA,
        ProtocolR14443_TypeA = R14443_TypeA,
        R14443TypeA = R14443_TypeA,
        R14443_A = R14443_TypeA,
        RF_14443_A = R14443_TypeA,
        RF_TYPE_A = R14443_TypeA,
        RTypeA = R14443_TypeA,
        TclTypeA = R14443_TypeA,
        kProtocol_ISO14443_4_TypeA = R14443_TypeA,

        // IR14443_TypeB
        R14443_TypeB = 4,
        EnumInterfaceProtocol_R14443_TypeB = R14443_TypeB,
        EProtocolIsoContactLess = R14443_TypeB,
        ProtocolR14443TypeB = R14443_TypeB,
        R14443TypeB = R14443_TypeB,
        RF_14443_B = R14443_TypeB,
        RR14443TypeB = R14443_TypeB,

        // the FeliCa layer (IR14443)
        RFeliCa = 5,
        TYPE_F = RFeliCa,
        kProtocol_ISO14443_A_FeliCa_Common = RFeliCa,
        ProtocolFeliCa = RFeliCa,
        RF_FELICA = RFeliCa,

        // IRMisc and CRMisc
        MISC = 6,
        EnumInterfaceProtocolRMisc = MISC,
        TclMisc = MISC,
        CRMisc = MISC,
        cCRmisc = MISC,

        // IRCardDetect
        RCardDetect = 7,

        // IRAsynchronous
        PIN = 8,

        // IRI2c
        I2C = 9,
        ProtocolI2c = I2C,
        cCRi2c = I2C,

        // IRLlc
        RLlc = 10,
        LLC = RLlc,
        Llc = RLlc,
        PROT_RLLC = RLlc,

        // IRNfc
        RNfc = 11,
        NFC = RNfc,
        Nfc = RNfc,
        NfcProtocol = RNfc,
        ContactLess_RNFC = RNfc,
        EInterfaceRNfc = RNfc,
        RNFC = RNfc,

        // IRMifare
        CONTACTLESS_MIFARE = 12,
        EInterfaceRMifare = CONTACTLESS_MIFARE,
        ProtocolRMifare = CONTACTLESS_MIFARE,
        RF_MIFARE_CLASSIC = CONTACTLESS_MIFARE,
        RTypeAMifare = CONTACTLESS_MIFARE,

        // IR15693
        R15693 = 13,
        CL_RFID_15693 = R15693,
        EInterfaceR15693 = R15693,
        Iso15693 = R15693,
        PROTOCOL15693 = R15693,
        RF_P15693_3 = R15693,
        _ContactlessProtocol_ISO15693 = R15693,

        // IRQiMobileDevice
        RQiMobileDevice = 14,
        InterfaceRQiMobDev = RQiMobileDevice,
        PROTOCOL_RQI_MOBILE_DEVICE = RQiMobileDevice,
        ProtocolQiMobileDevice = RQiMobileDevice,
        QiMobileDevice = RQiMobileDevice,
        QiRqi = RQiMobileDevice,

        // IRQiBaseStation
        RQiBaseStation = 15,
        PowerTransmitter = RQiBaseStation,
        RQIBASESTATION = RQiBaseStation,
        RQiBaseStationEmulation = RQiBaseStation,

        // IRSpi
        CouplerCVCom_RSPI = 16,
        ProtocolSpi = CouplerCVCom_RSPI,

        // IRSwp
        RSWP = 17,
        SWP = RSWP,
        Swp = RSWP,

        // IRUsb
        RUsbL2 = 18,
        Usb = RUsbL2,

        // IRUsbLl
        RUsbLl = 19,
        RUSB_LL_PROTOCOL = RUsbLl,

        // IContactlessSimulator
        ContactlessSimulator = 20,
        CCONTACTLESSSIMULATOR = ContactlessSimulator,
        ContactLess = ContactlessSimulator,
        ProtocolContactLessSimulator = ContactlessSimulator,
        SC_SIMULATOR_PICC = ContactlessSimulator,
        Simulator_22 = ContactlessSimulator,

        // IContactlessSequencer
        ContactlessSequencer = 21,
        ContactLessSequencer = ContactlessSequencer,
        ContactlessReaderSequencer = ContactlessSequencer,
        _ContactlessSequencer = ContactlessSequencer,

        // IContactSequencer
        Sequencer = 22,
        CSHARP_RCP_SEQUENCER_INTERFACE = Sequencer
    }
}
