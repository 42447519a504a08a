// Stand-in for the SDK's card-emulation actions (MPSDK.Protocol.Simulator.ESimAction): what a
// simulator can be asked to play.
namespace MPSDK.Protocol.Simulator
{
    public enum ESimAction
    {
        AddAction,
        AddConfigure,
        AddConfigureVicinity,
        AddProtocolAction,
        DoGuardTime,
        DoNegativeModulation,
        EContactlessExchangeWaitRate106,
        ETimePointMeasure,
        HcrClfSeExchange,
        HcrInit,
        NATIVE_SIMULATOR_EXCHANGE,
        Nat_Sim_ExtraGuardTimeEof,
        NoOperation,
        Open,
        ParityError,
        SelectVoltmeterRange,
        SequenceError,
        SimActionExtraGuardTime,
        SimActionFeliCaBitCoding,
        SimActionFeliCaDutyCycle,
        SimActionFrameDelayTime,
        SofHigh,
        SofLow,
        Trigger_Out,
        TypeB_TR0,
        TypeB_TR1,
        TypeB_Tfs,
        User_Event,
        VicinityWaitEOF
    }
}
