/*
 * Wraps one block value string, "0000" by default, and raises ValueChanged when it is replaced by
 * a different string.
 */
using System;

namespace LanraRa.BusinessObjects
{
    public class FeliCaBlockHexaValue 
    {
        private string _blockValue;

        public event EventHandler ValueChanged;

        public FeliCaBlockHexaValue(string blockValue)
        {
            // Goes through the setter, but no handler can be attached yet, so construction never
            // raises ValueChanged.
            BlockValue = blockValue;
        }

        public FeliCaBlockHexaValue()
            : this("0000")
        {
        }

        private FeliCaBlockHexaValue(FeliCaBlockHexaValue blockValue)
        {
            _blockValue = blockValue.BlockValue;
        }

        public string BlockValue
        {
            get { return _blockValue; }
            set
            {
                // The comparison is ordinal and case-sensitive, so "00ff" replacing "00FF" counts
                // as a change.
                if (value != _blockValue)
                {
                    _blockValue = value;
                    if (ValueChanged != null)
                        ValueChanged(this, new EventArgs());
                }
            }
        }

        public FeliCaBlockHexaValue Clone()
        {
            return new FeliCaBlockHexaValue(this);
        }
    }
}
