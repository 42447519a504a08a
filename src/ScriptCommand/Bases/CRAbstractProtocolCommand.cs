using System;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.Bases
{
    /// <summary>
    /// This class implement some methods common to protocol related modules
    /// </summary>
    public abstract class CRAbstractProtocolCommand : CAbstractCommand, IScriptCommand
    {
        #region Member

        /// <summary>
        /// Protocol used by this script
        /// </summary>
        protected string _protocolName = "Custom";

        #endregion Member

        #region Properties

        /// <summary>
        /// Protocol used by this script
        /// </summary>
        [XmlElement]
        public string ProtocolName
        {
            get { return _protocolName; }
            set
            {
                // Setting the protocol name always raises the UI description change, even when the
                // value is unchanged.
                _protocolName = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        #endregion Properties
    }
}
