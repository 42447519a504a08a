/*
 * Script command that sets the ISO 7816 character parity mode and turns parity error checking on
 * or off on a low-level contact interface. The two values are edited through the fields from
 * GetProperties, stored as XML elements, shown by InParameter and copied by CloneWithSameArgs.
 * ExecuteNative passes both values to IR7816Ll.SetParity on the coupler. Exists reports the
 * command as available only when the coupler returns an IR7816Ll for R7816Ll, and ExecuteNative
 * depends on that when it casts the interface directly.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816LlParity : CAbstractCommand
    {
        #region Attributes

        /// <summary>
        /// A new command starts with Even parity and checking enabled. A command deserialized
        /// without these elements keeps the same values.
        /// </summary>
        private EParity _parityMode = EParity.Even;
        private bool _errorCheck = true;
        /// <summary>
        /// Menu path under which the command is listed. Arborescence returns this same array
        /// instance on every call.
        /// </summary>
        private readonly String[] _arborescence = { "ISO7816", "Configure", "Parity" };

        /// <summary>
        /// Supplies the two parity lists that ParityList chooses between.
        /// </summary>
        private readonly CContactEFactory _contactFactory = new CContactEFactory();

        #endregion

        #region Properties

        #region Public properties

        [XmlElement()]
        public EParity ParityMode
        {
            set
            {
                // The change event fires only when the mode really changes, so setting the same
                // mode again does not refresh the displayed description.
                if (_parityMode != value)
                {
                    _parityMode = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
            get
            {
                return _parityMode;
            }
        }

        [XmlElement()]
        public bool ErrorCheck
        {
            set
            {
                if (_errorCheck != value)
                {
                    _errorCheck = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
            get
            {
                return _errorCheck;
            }
        }

        /// <summary>
        /// Not serialized. The list depends on whichever coupler CScriptPlugin.Coupler holds at the
        /// moment of each read.
        /// </summary>
        [XmlIgnore]
        public CParity[] ParityList
        {
            get
            {
                // With no reader connected this returns null, and GetProperties then lists no
                // parity mode.
                if (CScriptPlugin.Coupler != null)
                {
                    // A coupler whose Name is one of these four strings gets the full ListParity.
                    // A coupler with any other name gets ListParityProd.
                    if (CScriptPlugin.Coupler.Name == "TC2" || CScriptPlugin.Coupler.Name == "TC3" || CScriptPlugin.Coupler.Name == "MP60" || CScriptPlugin.Coupler.Name == "MP65")
                    {
                        return _contactFactory.ListParity;
                    }
                    return _contactFactory.ListParityProd;
                }
                return null;
            }
        }
        
        #endregion

        #region Overrides abstracts properties

        [XmlIgnore]
        public override string DefaultName
        {
            // Always yields "ISO7816:Parity"; the Trim call does not change the literal.
            get { return "ISO7816".Trim() + ":" + "Parity"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Example: Even parity with checking on reads "Even - Checking enabled".
            get { return ParityMode.ToString() + " - " + "Checking " + (ErrorCheck ? "enabled" : "disabled") + ""; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        #endregion

        #endregion

        #region Constructor

        #endregion

        #region Overrides CAbstractCommand

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The combo box binds to ParityMode through the property expression. Its possible
            // values map each list label to that entry's EParity value.
            var fieldParity = new ComboBoxPropertyField("Parity Mode ",
                "Parity mode. Mark and Space parity are only available when transmitting.",
                                                        PropertyHelper<CR7816LlParity>.GetProperty(t => t.ParityMode),
                                                        this)
            {
                PossibleValues = new Dictionary<string, object>()
            };
            // Dictionary.Add throws on a repeated key, so every label in the chosen parity list
            // must be distinct.
            foreach (CParity parityItem in ParityList ?? new CParity[0])
            {
                fieldParity.PossibleValues.Add(parityItem.Label, parityItem.Parity);
            }

            var fieldErrorCheck = new CheckBoxWithEnumPropertyField("Parity Checking ",
                "If enabled, an error will occur when data is received with parity error.",
                                                                    PropertyHelper<CR7816LlParity>.GetProperty(t => t.ErrorCheck),
                                                                    FieldType.CheckBoxWithTextBlock, true, this, this)
            {
                PossibleValues = new Dictionary<string, object>()
            };
            // The keys are the bool ToString forms, "True" and "False", each mapped to its own
            // bool value.
            fieldErrorCheck.PossibleValues.Add(true.ToString(), true);
            fieldErrorCheck.PossibleValues.Add(false.ToString(), false);

            var field = new List<PropertyField> { fieldParity, fieldErrorCheck };
            return field;
        }

        public override bool Exists(ICoupler coupler)
        {
            // A null coupler counts as unavailable instead of throwing.
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816Ll) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Set parity and parity error checking"; }
        }

        public override string DescriptionText
        {
            get { return "Set the Iso character parity and enable/disable parity error detection.";}
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Values pass through the public setters, so the clone raises a change event for each
            // value that differs from its defaults.
            var cloneCommand = new CR7816LlParity
                                   {
                                       Name = Name,
                                       ExpectedReturnCode = ExpectedReturnCode,
                                       ErrorCheck = _errorCheck,
                                       ParityMode = _parityMode,
                                   };

            return cloneCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The direct cast and call need the coupler to expose IR7816Ll for R7816Ll, which is
            // what Exists tests. A null interface throws on the SetParity call, and an interface
            // of the wrong type throws InvalidCastException.
            base.ExecuteNative(coupler, args, parent);
            var ll = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816Ll);
            ll.SetParity(_parityMode, _errorCheck);
        }
        #endregion
    }
}
