/*
 * Pairs an APDU command with its expected answer and takes its name from the command, so Name is
 * read-only and skipped by XML serialization while the command and answer are written as elements.
 * Copy builds new command, answer and response objects from the current values, and Equals
 * compares name, command and expected answer in that order.
 */
using System;

using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using MPSDK.SmartCard.P7816_4;

namespace LanraRa.Libraries.ApduLibrary
{
    /// <summary>
    /// Extended Apdu class.
    /// </summary>
    public class CExtApdu
    {
        #region Constructors

        public CExtApdu()
        {
            m_apduCommand = new CCApdu();
            ExpectedAnswer = new CExpRApdu();
        }

        public CExtApdu(CCApdu command,CExpRApdu expectedAnswer, string name)
        {
            m_apduCommand = command;
            // The name is written onto the passed command object itself, so the caller's CCApdu
            // instance changes too.
            m_apduCommand.Name = name;
            ExpectedAnswer = expectedAnswer;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Name of the command
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            // Reads through to the command object, so it depends on ApduCommand being set.
            get
            {
                return m_apduCommand.Name;
            }
        }
        /// <summary>
        /// Gets or sets Expected answer.
        /// </summary>
        [XmlElementAttribute]
        public CExpRApdu ExpectedAnswer
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets Command.
        /// </summary>
        [XmlElementAttribute]
        public CCApdu ApduCommand
        {
            get
            {
                return m_apduCommand;
            }
            set
            {
                m_apduCommand = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copy the current extended APDU.
        /// </summary>
        /// <returns>New extended APDU</returns>
        public CExtApdu Copy()
        {
            // Builds a new CCApdu from the class, instruction, parameter bytes, body and Ne
            // instead of sharing the instance; the name is restored by the constructor call below.
            var command = new CCApdu(
                ApduCommand.Cla,
                ApduCommand.Ins,
                ApduCommand.P1,
                ApduCommand.P2,
                ApduCommand.Command,
                ApduCommand.Ne);

            CExpRApdu expectedAnswer = null;

            // A null expected answer or null response stays null in the copy rather than being
            // replaced by defaults.
            if (ExpectedAnswer != null)
            {
                CRApdu rApdu = null;

                if (ExpectedAnswer.RApdu != null)
                {
                    rApdu = new CRApdu(ExpectedAnswer.RApdu.Data, ExpectedAnswer.RApdu.NBBytes,ExpectedAnswer.RApdu.Sw1,ExpectedAnswer.RApdu.Sw2);
                }

                expectedAnswer = new CExpRApdu(ExpectedAnswer.SWExpected, ExpectedAnswer.DataExpected,rApdu);
            }
            
            var extendedApdu = new CExtApdu(command, expectedAnswer, ApduCommand.Name);

            return extendedApdu;
        }


        /// <summary>
        /// Compare the current object with the object in parameter.
        /// </summary>
        /// <param name="objectToCompare">Object to 
        /// compare with.</param>
        /// <returns>true if equals, false if not.</returns>
        public bool Equals(CExtApdu objectToCompare)
        {
            if (objectToCompare == null)
            {
                return false;
            }

            // Names must match exactly, in addition to the command's own equality check.
            if (ApduCommand.Name != objectToCompare.ApduCommand.Name)
            {
                return false;
            }



            if (!ApduCommand.Equals(objectToCompare.ApduCommand))
            {
                return false;
            }

            if (!ExpectedAnswer.Equals(objectToCompare.ExpectedAnswer))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Fields

        CCApdu m_apduCommand;
  
        #endregion

    }
}
