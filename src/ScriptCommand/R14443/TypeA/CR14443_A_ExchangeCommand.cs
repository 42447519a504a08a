/*
 * Defines the Type A version of the exchange command. It keeps all sending and checking from
 * CR14443_ExchangeCommand and changes only its command type, name, menu path and visibility.
 * CloneWithoutType turns it back into a plain CR14443_ExchangeCommand with the same frame values
 * and the Commented flag.
 */
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPModel.Exceptions;
using MPModel.Enums;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
    public class CR14443_A_ExchangeCommand : CR14443_ExchangeCommand
    {
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessTypeACommand;
            }
        }

        [XmlIgnore]
        public override bool Visible
        {
            get
            {
                // Hidden, whereas its base reports true.
                return false;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO14443    ".Trim() + " Type A:Exchange Command";
            }
        }

        /// <summary>
        /// The first element keeps its trailing spaces, while DefaultName trims them to give
        /// "ISO14443 Type A:Exchange Command".
        /// </summary>
        private readonly string[] _arborescence = new[] { "ISO14443    ", "Type A", "Exchange Command" };
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// ScriptCommandType is not copied, so the clone reports the base type,
        /// ScriptContactLessCommand. The inherited CloneWithSameArgs also builds a
        /// CR14443_ExchangeCommand, but it does copy ScriptCommandType.
        /// </summary>
        public override IScriptCommand CloneWithoutType()
        {
            CR14443_ExchangeCommand command = new CR14443_ExchangeCommand
                                          {
                                              Name = Name,
                                              ExpectedReturnCode = ExpectedReturnCode,
                                              HexFrame = HexFrame,
                                              OutHexFrame = OutHexFrame,
                                              OutSize = OutSize,
                                              Size = Size,
                                              CurrentCRC = CurrentCRC,
                                              Commented = Commented
                                          };

            return command;
        }
    }
}
