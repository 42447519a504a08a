/*
 * Bindable FeliCa block element holding an access mode, service code list order, block number and
 * force-3-bytes flag. Each setter acts only on a real change. It raises ValueChanged for plain
 * listeners first, then PropertyChanged for bindings through MvvmLight's ViewModelBase. Clone uses
 * a private copy constructor that writes the fields directly, so no events fire and the copy
 * starts with no subscribers.
 */
using GalaSoft.MvvmLight;
using System;

namespace LanraRa.BusinessObjects
{
    public class FeliCaBlockElement : ViewModelBase
    {
        private int _accessMode;
        private int _serviceCodeListOrder;
        private int _blockNumber;
        private bool _force3Bytes;

        /// <summary>
        /// Raised by every property setter on a real change, before the matching PropertyChanged
        /// notification.
        /// </summary>
        public event EventHandler ValueChanged;

        public FeliCaBlockElement()
        {
            _accessMode = 0;
            _serviceCodeListOrder = 0;
            _blockNumber = 0;
            _force3Bytes = false;
        }

        private FeliCaBlockElement(FeliCaBlockElement feliCaBlockElement)
        {
            _accessMode = feliCaBlockElement.AccessMode;
            _serviceCodeListOrder = feliCaBlockElement.ServiceCodeListOrder;
            _blockNumber = feliCaBlockElement.BlockNumber;
            _force3Bytes = feliCaBlockElement.Force3Bytes;
        }

        public int AccessMode
        {
            get { return _accessMode; }
            set
            {
                if (value != _accessMode)
                {
                    _accessMode = value;
                    if (ValueChanged != null)
                        ValueChanged(this, new EventArgs());
                    RaisePropertyChanged("AccessMode");
                }
            }
        }

        public int ServiceCodeListOrder
        {
            get { return _serviceCodeListOrder; }
            set
            {
                if (value != _serviceCodeListOrder)
                {
                    _serviceCodeListOrder = value;
                    if (ValueChanged != null)
                        ValueChanged(this, new EventArgs());
                    RaisePropertyChanged("ServiceCodeListOrder");
                }
            }
        }

        public int BlockNumber
        {
            get { return _blockNumber; }
            set
            {
                if (value != _blockNumber)
                {
                    _blockNumber = value;
                    if (ValueChanged != null)
                        ValueChanged(this, new EventArgs());
                    RaisePropertyChanged("BlockNumber");
                    // CheckBoxForce3BytesEnabled is derived from BlockNumber, so bindings must be
                    // told to re-read it whenever the block number changes.
                    RaisePropertyChanged("CheckBoxForce3BytesEnabled");
                }
            }
        }

        public bool Force3Bytes
        {
            get { return _force3Bytes; }
            set
            {
                if (value != _force3Bytes)
                {
                    _force3Bytes = value;
                    if (ValueChanged != null)
                        ValueChanged(this, new EventArgs());
                    RaisePropertyChanged("Force3Bytes");
                }
            }
        }

        public bool CheckBoxForce3BytesEnabled
        {
            // True only for block numbers below 256, so 255 enables the check box and 256 disables
            // it; Force3Bytes itself is left as it is.
            get { return BlockNumber < 0x0100; }
        }

        public FeliCaBlockElement Clone()
        {
            return new FeliCaBlockElement(this);
        }
    }
}
