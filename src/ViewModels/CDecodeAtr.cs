/*
 * Holds one row of the ATR table: a label such as 'TA1', the byte value as hex text, the
 * individual features, and FeatureDetails, which joins all their descriptions into one string.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LanraRa.ViewModels.ATR;

namespace LanraRa.ViewModels
{
    class CDecodeAtr
    {
        private string _label;
        private string _textBox;
        private string _featureDetails;
        private ObservableCollection<CAtrFeature> m_features = new ObservableCollection<CAtrFeature>();

        public CDecodeAtr(string labelText, string textboxText, List<CAtrFeature> features)
        {
            _label = labelText;
            _textBox = textboxText;

            // FeatureDetails is built once here, each description followed by a newline, and it is
            // not rebuilt when Features is replaced. A null features list throws in the foreach.
            FeatureDetails = "";
            foreach (CAtrFeature feature in features)
            {
                m_features.Add(feature);
                FeatureDetails += feature.Description + "\n";
            }
        }
        public string FeatureDetails
        {
            get { return _featureDetails; }
            set { _featureDetails = value; }
        }
        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }
        public string TextBox
        {
            get { return _textBox; }
            set { _textBox = value; }
        }
        public ObservableCollection<CAtrFeature> Features
        {
            get { return m_features; }
            set { m_features = value; }
        }
    }
}
