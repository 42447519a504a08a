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
    /// Execute MIFARE UltraLight C read page.
    /// </summary>
    public class CR14443_MifareULC_ReadPage : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Zero-based page index; the input field keeps it between 0 and 43.
        /// </summary>
        private int _pageNumber;


        /// <summary>
        /// Gets or sets the page number where to read from.
        /// </summary>
        [XmlElement]
        public int PageNumber
        {
            get { return (_pageNumber); }
            set
            {
                // Setting the same page again does not raise a refresh.
                if (_pageNumber != value)
                {
                    _pageNumber = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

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
        /// Gets the default name.
        /// </summary>
        /// <value>The default name.</value>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Gives "Ultralight C:Read Page".
                return ("Ultralight C".Trim() + ":Read Page");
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
                // Shows the page in decimal, even though it is sent to the reader in hex.
                inPara += "Page Number: " + _pageNumber;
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
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The numeric field limits the page to 0 through 43.
            return new List<PropertyField>
                       {
                           // Page Number
                           new NumericUpDownField("Page Number",
                                                  "Page number where to read (0 to 43).",
                                                  PropertyHelper<CR14443_MifareULC_ReadPage>.GetProperty
                                                      (
                                                          t =>
                                                          t.PageNumber),
                                                  FieldType.
                                                      NumericUpDown,
                                                  0, 43, this)
                       };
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
            // A missing coupler makes the command unavailable instead of throwing.
            if (coupler == null) return false;
            // Null when the coupler has no MIFARE Type A interface, which makes Exists false.
            IRMifare protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.RTypeAMifare) as IRMifare;
            return !(protocolInterface == null);

        }

        /// <summary>
        /// Clone script with same attributes.
        /// </summary>
        /// <returns></returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_MifareULC_ReadPage clone = new CR14443_MifareULC_ReadPage
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                PageNumber = _pageNumber
            };
            return clone;
        }

        /// <summary>
        /// Gets the tooltip text.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
        {
            get
            {
                return ("MIFARE Ultralight C Read Page");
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
                return ("This function reads one page of 4 bytes to an authenticated Ultralight C card.");
            }
        }

        private readonly string[] _arborescence = { "MIFARE", "Ultralight C", "Read Page" };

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
        /// Executes the specified coupler.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base class runs its part first.
            base.ExecuteNative(coupler, args, parent);
            // Relies on Exists having confirmed that the interface is present.
            IRMifare rMifare = (IRMifare)coupler.GetProtocolInterface(EProtocolInterface.RTypeAMifare);
            // The page goes out as two uppercase hex digits, for example 10 becomes "0A" and 43
            // becomes "2B"; the returned data is added to the result as one line.
            Result.AppendLine(string.Format("Data read: {0}", rMifare.MifareULReadPage(_pageNumber.ToString("X2"))));
        }

    }
}
