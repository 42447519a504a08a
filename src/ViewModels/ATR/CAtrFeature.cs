/*
 * One line of decoded ATR text with a flag; a line built with the flag set also goes into the
 * analyzer's general summary, and any other line shows only in its byte's details.
 */
namespace LanraRa.ViewModels.ATR
{
    public class CAtrFeature
    {
        private string m_description;
        private bool m_generalFeature;

        public CAtrFeature(string description)
        {
            m_description = description;
            // With the one-argument constructor, the line stays out of the general summary.
            m_generalFeature = false;
        }
        public CAtrFeature(string description, bool generalFeature)
        {
            m_description = description;
            m_generalFeature = generalFeature;
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
        public bool GeneralFeature
        {
            get { return m_generalFeature; }
            set { m_generalFeature = value; }
        }
    }
}
