using System;
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R7816
{
    /// <summary>
    ///   This ScriptCommand sets R7816LlConvention 
    /// property
    /// </summary>
    public class CR7816LlConvention : CAbstractCommand
    {
        #region Property
       
        /// <summary>
        /// Direct is both the default and the first choice offered.
        /// </summary>
        EConvention _convention = EConvention.Direct;
        [System.Xml.Serialization.XmlElement]
        public EConvention Convention
        {
            get { return _convention; }

            set
            {
                // The notification is raised only when the value actually changes.
                if (_convention != value)
                {
                    _convention = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #region implementation of IScriptCommand

        readonly string[] arborescence = new[] { "ISO7816", "Configure", "Convention" };

        /// <summary>
        ///   Gets the menu name for the script command.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        { get { return "ISO7816" + ":Convention"; } }

        /// <summary>
        ///   Gets the command's In parameter (short string that
        /// informs on configured parameters on the command).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                return _convention.ToString();
            }
        }

        /// <summary>
        ///   Gets the out parameter (returns a string that contains 
        /// out parameter information).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }
        #endregion
        #endregion Property

        /// <summary>
        /// Builds the radio buttons from every name in EConvention, so adding an enum member adds a
        /// choice without further code.
        /// </summary>
        public override IEnumerable<PropertyParameters.PropertyField> GetProperties()
        {
            var radioButtonPropertyField = new RadioButtonPropertyField(
                                               "Convention : ",
                                               "Set the convention. When inverse convention is set, the conveyed byte is equal to '3F'. When direct convention is set, the conveyed byte is equal to '3B'.",
                                               PropertyHelper<CR7816LlConvention>.GetProperty(t => t.Convention), true, this);

            radioButtonPropertyField.ValueMapping = new Dictionary<string, object>();
            foreach (var modeVal in Enum.GetNames(typeof(EConvention)))
            {
                EConvention mode;
                // The parse is case-insensitive. Each name comes from Enum.GetNames, so it maps
                // back to its own value.
                if (Enum.TryParse(modeVal, true, out mode))
                {
                    // Add throws on a duplicate key, but enum names are unique, so a duplicate
                    // cannot occur.
                    radioButtonPropertyField.ValueMapping.Add(modeVal, mode);
                }
            }

            return new List<PropertyField>
                       {
                          radioButtonPropertyField
                       };
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816Ll) as IR7816Ll;
            return p1 != null;
        }

        /// <summary>
        ///   Gets the tool tip text that describes the menu name.
        /// </summary>
        public override string ToolTipText { get { return "Set convention"; } }

        /// <summary>
        ///   Gets the help text that describes the command.
        /// </summary>
        public override string DescriptionText { get { return @"Set the convention. When inverse convention is set, the conveyed byte is equal to '3F'. When direct convention is set, the conveyed byte is equal to '3B'."; } }

        /// <summary>
        ///   Gets the arborescence.
        /// </summary>
        public override string[] Arborescence { get { return arborescence; } }

        /// <summary>
        ///   Clones with same args.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CR7816LlConvention { Name = Name, ExpectedReturnCode = ExpectedReturnCode, Convention = _convention };
            return cloned;
        }

        /// <summary>
        /// <p>Executes the command.</p>
        /// </summary>
        /// <param name="coupler">The Coupler.</param>
        /// <param name="args">Current repetition context (all elements).</param>
        /// <param name="parent"></param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Only the low-level interface is used here, and the convention takes effect on the
            // coupler as soon as it is assigned.
            var r7816 = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816Ll);
            r7816.Convention = _convention;

        }

    }
}
