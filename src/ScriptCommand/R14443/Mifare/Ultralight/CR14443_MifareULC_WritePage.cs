using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RMifare;

namespace LanraRa.ScriptCommand.R14443.Mifare.Ultralight
{
    /// <summary>
    /// Execute MIFARE UltraLight C write page.
    /// </summary>
    public class CR14443_MifareULC_WritePage : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Four bytes as 8 hex characters; the input box limits its length.
        /// </summary>
        private string _data;
        /// <summary>
        /// Starts at 4, the lowest page the input field allows, so a new command is valid before it
        /// is edited.
        /// </summary>
        private int _pageNumber =4;

        /// <summary>
        /// Gets the type of the script command.
        /// </summary>
        /// <value>
        /// The type of the script command.
        /// </value>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeACommand; }
        }

        /// <summary>
        /// Gets or sets the page number where to write to.
        /// </summary>
        [XmlElement]
        public int PageNumber
        {
            get { return (_pageNumber); }
            set
            {
                // Only a real change refreshes the displayed description.
                if (_pageNumber != value)
                {
                    _pageNumber = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the data to write. Size must be 8 ASCII-hex string (4 bytes).
        /// </summary>
        [XmlElement]
        public string Data
        {
            get { return (_data); }
            set
            {
                if (_data != value)
                {
                    _data = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the default name.
        /// </summary>
        /// <value>The default name.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Gives "Ultralight C:Write Page".
                return ("Ultralight C".Trim() + ":Write Page");
            }
        }
        /// <summary>
        /// Gets the command parameter(s).
        /// </summary>
        /// <value>In parameter(s).</value>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                String inPara = string.Empty;
                // A null Data value shows as empty, for example "Page Number: 4 - Data: ".
                inPara += "Page Number: "+_pageNumber+" - Data: "+_data;
                return (inPara);
            }
        }

        /// <summary>
        /// Gets the command return.
        /// </summary>
        /// <value>Out parameters.</value>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the tooltip text.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get
            {
                return ("MIFARE Ultralight C Write Page");
            }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get
            {
                return ("This function writes one page of 4 bytes to an authenticated Ultralight C card.");
            }
        }

        private readonly string[] _arborescence = { "MIFARE", "Ultralight C", "Write Page" };

        /// <summary>
        /// Gets the arborescence.
        /// </summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence
        {
            get
            {
                return (_arborescence);
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The page field allows 4 through 47, and the data box allows at most 8 hex
            // characters.
            return new List<PropertyField>
                       {
                           // Page Number
                           new NumericUpDownField("Page Number",
                                                  "Page number where to write (4 to 47).",
                                                  PropertyHelper<CR14443_MifareULC_WritePage>.GetProperty
                                                      (
                                                          t =>
                                                          t.PageNumber),
                                                  FieldType.
                                                      NumericUpDown,
                                                  4, 47, this),
                           // Data to Write value
                           new StringTextBoxPropertyField("Data to Write",
                                                          "ASCII-hex string of 8 characters representing the 4 bytes to write.",
                                                          PropertyHelper<CR14443_MifareULC_WritePage>.GetProperty
                                                              (
                                                               t =>
                                                               t.Data),
                                                          FieldType.HexaStringTextBox,
                                                          8, 0, this)
                       };
        }


        /// <summary>
        /// Clone script with same attributes.
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Goes through the setters, so values that differ from the defaults raise description
            // changes on the clone.
            CR14443_MifareULC_WritePage clone = new CR14443_MifareULC_WritePage
            {
                Name = Name,
                PageNumber = _pageNumber,
                Data = _data,
                ExpectedReturnCode = ExpectedReturnCode
            };
            return clone;
        }

        /// <summary>
        /// Determines whether the specified coupler exists.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <returns>
        /// 	<c>true</c> if the specified coupler exists; otherwise, <c>false</c>.
        /// </returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler gives false.
            if (coupler == null) return false;
            // Null when the MIFARE Type A interface is absent.
            IRMifare protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.RTypeAMifare) as IRMifare;
            return !(protocolInterface == null);

        }

        /// <summary>
        /// Executes the specified coupler.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base class runs its part first.
            base.ExecuteNative(coupler, args, parent);
            IRMifare rMifare = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.RTypeAMifare);
            // The page is passed with plain ToString, which is decimal text, for example 10
            // becomes "10".
            rMifare.MifareULWritePage(_pageNumber.ToString(),_data);
        }

    }
}
