using System;

namespace LanraRa.EventsArgs
{
    /// <summary>
    ///   Loop Event
    /// </summary>
    public class CLoopEventArgs : System.EventArgs
    {
        #region Constructors
        #region Other

        /// <summary>
        ///   Instantiation of a new CLoopEventArgs Event
        /// </summary>
        /// <param name="total"> Total amount of loops </param>
        /// <param name="executed"> Amount of loops executed yet </param>
        public CLoopEventArgs(int total, int executed)
        {
            // ExecutedNb counts loops run so far out of Total, for example 3 of 10 when the fourth
            // loop starts.
            Total = total;
            ExecutedNb = executed;
        }
        #endregion
        #endregion

        #region Properties
        #region Public

        public int ExecutedNb
        {
            get; set;
        }

        public int Total
        {
            get; set;
        }
        #endregion
        #endregion
    }
}
