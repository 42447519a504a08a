/*
 * Describes the answer expected for an APDU command: two flags say whether the status word and the
 * data are to be checked, and RApdu holds the reference response. Equals compares the flags first
 * and, when neither is set, treats the objects as equal whatever responses they store.
 */
using System;

using System.Runtime.CompilerServices;
using MPSDK.SmartCard.P7816_4;

namespace LanraRa.Libraries.ApduLibrary
{
    /// <summary>
    /// Contains command with formatted answer class
    /// </summary>
    public class CExpRApdu
    {
        #region Constructors

        public CExpRApdu()
	    {
		    m_SWExpected = false;
		    m_dataExpected = false;
		   
		    // A fresh object starts with an empty response rather than null, both when built
		    // directly and when created by XmlSerializer.
		    RApdu = new CRApdu();
	    }

        public CExpRApdu(bool SWExpected, bool dataExpected , CRApdu rApdu)
        {
            m_SWExpected = SWExpected;
            m_dataExpected = dataExpected;
            RApdu = rApdu;

        }
        #endregion

        #region Properties

        /// <summary>
        /// Is the status word expected.
        /// </summary>
        public bool SWExpected
        {
            get
            {
                return m_SWExpected;
            }
            set
            {
                m_SWExpected = value;
            }
        }

        /// <summary>
        /// Is the data expected.
        /// </summary>
        public bool DataExpected
        {
            get
            {
                return m_dataExpected;
            }
            set
            {
                m_dataExpected = value;
            }
        }

        /// <summary>
        /// Gets or sets an answer.
        /// </summary>
        public CRApdu RApdu
        {
            get; set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Compare the expected answer with the one in parameter.
        /// </summary>
        /// <returns>true if equals, false if not</returns>
        public bool Equals(CExpRApdu objectToCompare)
        {
            if (objectToCompare == null)
            {
                return false;
            }

            if (m_SWExpected != objectToCompare.SWExpected)
            {
                return false;
            }

            if (m_dataExpected != objectToCompare.DataExpected)
            {
                return false;
            }

            // With both flags off nothing is checked, so differing responses still compare equal;
            // for example two objects with both flags false whose responses carry different status
            // words are equal.
            if (!m_dataExpected && !m_SWExpected)
            {
                return true;
            }

            // If one side's response is null and the other's is not, the result is false; if both
            // are null, it is true.
            if (objectToCompare.RApdu == null)
            {
                return RApdu == null;
            }

            if (RApdu == null)
            {
                return objectToCompare.RApdu == null;
            }

            return RApdu.Equals(objectToCompare.RApdu);
        }
        #endregion


        #region Fields

        private bool m_SWExpected;

        private bool m_dataExpected;



        #endregion

    }
}
