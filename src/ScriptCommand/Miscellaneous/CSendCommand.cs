using System;
using System.Linq;
using MPModel.Exceptions;
using LanraRa.ViewModels;
using MPSDK;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.Miscellaneous
{
    /// <summary>
    /// Base holding the frame to send, the answer, the size and the CRC choice for raw frame
    /// commands.
    /// </summary>
    public abstract class CSendCommand : CAbstractCommand
    {
        #region Fields

        protected string _hexFrame = "00";
        private string _outHexFrame;
        private string _outSwFrame;

        /// <summary>
        /// 2 matches the default frame "00" read as 2 hex digits, although that is one byte.
        /// </summary>
        private int _size = 2; 
        private CRCType _currentType = CRCType.None; 
        #endregion
        #region Properties
        /// <summary>
        /// Called when the frame to send has been updated
        /// </summary>
        protected virtual void FrameUpdated() { }

        /// <summary>
        /// Command to send
        /// </summary>
        /// <value>The hexadecimal frame.</value>
        [XmlElement]
        public virtual string HexFrame
        {
            get { return _hexFrame; }
            set
            {
                if (value == null)
                    return;

                _hexFrame = value;

                // Initialize size
                if (IsBitSize)
                    _size = _hexFrame.Length * 4;
                else
                    _size = _hexFrame.Length / 2;
               
                // Runs after _size is updated, so overrides see the new size.
                FrameUpdated();
            }
        }

        /// <summary>
        /// Response from the terminal in hexadecimal
        /// </summary>
        [XmlElement]
        public virtual string OutHexFrame
        {
            get { return _outHexFrame; }
            set
            {
                if (value == null || string.Equals(value, _outHexFrame, StringComparison.OrdinalIgnoreCase))
                    return;

                _outHexFrame = value;
            }
        }

        [XmlElement]
        public virtual string OutSwFrame
        {
            get { return _outSwFrame; }
            set
            {
                if (value == null || string.Equals(value, _outSwFrame, StringComparison.OrdinalIgnoreCase))
                    return;

                _outSwFrame = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the frame size is expressed in bits.
        /// </summary>
        /// <value><c>true</c> if the size is in bits; otherwise, in bytes.</value>
        [XmlElement]
        public virtual bool IsBitSize { get; set; }

        /// <summary>
        /// Gets or sets the hexadecimal frame size.
        /// </summary>
        /// <value>The hexadecimal frame size.</value>
        [XmlElement]
        public int Size { get { return _size; } set { _size = value; } }

        /// <summary>
        /// CRC unit to use
        /// </summary>
        [XmlElement]
        public CRCType CurrentCRC 
        { get { return _currentType; } 
            set
            {
                _currentType = value;
            } }

        /// <summary>
        /// Gets the output command size.
        /// </summary>
        /// <value>The output command size.</value>
        [XmlElement]
        public int OutSize { get; set; }

        public virtual string AddCrcBButtonTextDisplayed
        {
            get
            {
                return "Add CRC B";
            }
        }

        #endregion
    }
}
