/*
 * Carries a description string to event handlers; the value is set once in the constructor and
 * cannot change afterwards because its setter is private.
 */
using System;

namespace LanraRa.EventsArgs
{
    public class DescriptionChangedEventArgs: System.EventArgs
    {
        #region Constructors
        #region Other

        /// <summary>
        /// Instantiation of a new DescriptionChangedEventArgs Event
        /// </summary>
        public DescriptionChangedEventArgs(string description)
        {
            Description = description;
        }
        #endregion
        #endregion
        
        #region Properties
        #region Public
        
        public string Description { get; private set; }
        #endregion
        #endregion
    }
}
