/*
 * Three engine states, with the remaining names as aliases of their values.
 */
namespace LanraRa.Enums
{
    public enum EEngineState
    {
        Busy,
        Idle,
        NotReady,
        Running = Busy,
        ENGINE_READY = Idle,
        Initialized = Idle,
        NO_COUPLER = NotReady,
        NotInitialized = NotReady
    }
}
