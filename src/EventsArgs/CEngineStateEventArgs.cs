using System;
using LanraRa.Enums;

namespace LanraRa.EventsArgs
{
    /// <summary>
    ///   State of the engine
    /// </summary>
    public class CEngineStateEventArgs : System.EventArgs
    {
        #region Constructors
        #region Other

        /// <summary>
        ///   Instantiation of a new CEngineStateEventArgs Event
        /// </summary>
        /// <param name="oldState"> Old engine state </param>
        public CEngineStateEventArgs(EEngineState oldState)
        {
            // Carries the state the engine is leaving; the new state has to be read from the
            // engine itself.
            OldState = oldState;
        }
        #endregion
        #endregion

        #region Properties
        #region Public

        public EEngineState OldState
        {
            get; set;
        }
        #endregion
        #endregion
    }
}
