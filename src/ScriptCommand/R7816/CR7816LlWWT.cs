/*
 * Script command that sets the ISO 7816 work waiting time on a low-level contact interface, either
 * in etu or as an infinite timeout. GetProperties builds a numeric field for WWT and a check box
 * for InfiniteTimeout and keeps both instances, so that toggling InfiniteTimeout can enable or
 * disable the numeric field through UpdateControl. ExecuteNative turns the two values into one
 * UInt32 and writes it to IR7816Ll.WorkWaitingTime. Until GetProperties has run there is no field
 * to update, and toggling only changes the stored flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using MPModel;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R7816
{
    public class CR7816LlWWT : CAbstractCommand
    {
        #region Constants

        /// <summary>
        /// Initial work waiting time in etu for a new command.
        /// </summary>
        private const Int32 DEFAULT_WWT = 9600;
        /// <summary>
        /// Upper bound of the numeric field, the same maximum quoted in the help and description
        /// text.
        /// </summary>
        private const Int32 MAXI_WWT = 134217728;

        #endregion

        #region Attributes

        private Int32 _WWT = DEFAULT_WWT;
        private readonly String[] _arborescence = { "ISO7816", "Configure", "Work Waiting Time" };
        /// <summary>
        /// Set by each GetProperties call so that UpdateControl can enable or disable the field. It
        /// stays null until GetProperties runs.
        /// </summary>
        private NumericUpDownField _wwtField;
        private CheckBoxPropertyField _infiniteField;
        /// <summary>
        /// False by default, so the numeric WWT applies unless the box is checked.
        /// </summary>
        private Boolean _infiniteTimeout;
        #endregion

        #region Properties

        #region Public properties

        [XmlElement()]
        public Int32 WWT
        {
            set
            {
                if (_WWT != value)
                {
                    _WWT = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
            get
            {
                return _WWT;
            }
        }

        /// <summary>
        /// The property has no XmlElement attribute, but it is public with a getter and a setter,
        /// so XmlSerializer still writes it as an element.
        /// </summary>
        public Boolean InfiniteTimeout
        {
            get
            {
                return _infiniteTimeout;
            }
            set
            {
                // Returning early on an equal value avoids touching the field again and raising a
                // redundant change event.
                if (_infiniteTimeout == value)
                    return;

                _infiniteTimeout = value;
                UpdateControl();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        #endregion

        #region Overrides abstracts properties

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO7816".Trim() + ":" + "Work Waiting Time"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // When the box is checked, the etu value is not shown at all. Example: WWT 9600
                // with the box unchecked shows "Work Waiting Time: 9,600" followed by the etu
                // unit.
                return "Work Waiting Time: " + (InfiniteTimeout ? "Infinite timeout" : _WWT.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Etu);
            }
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
            // Each call builds new field objects and replaces the stored references, so
            // UpdateControl always acts on the most recently built fields.
            _wwtField = new NumericUpDownField("Work Waiting Time",
                "The Work Waiting Time is the delay between the leading edge of any character transmitted by the card and the leading edge of the previous character, transmitted either by the card or by the interface device.\r\nMaximum value allowed is 134217728 etu",
                                               PropertyHelper<CR7816LlWWT>.GetProperty(t => t.WWT), FieldType.NumericUpDown, 0, MAXI_WWT, this);
            _infiniteField = new CheckBoxPropertyField("Infinite timeout", "If checked, the timeout will be infinite." , PropertyHelper<CR7816LlWWT>.GetProperty(t => t.InfiniteTimeout),FieldType.CheckBox, true, this, this);

            var field = new List<PropertyField> { _wwtField, _infiniteField };
            return field;
        }

        private void UpdateControl()
        {
            // Before GetProperties has run there is no field to change; the flag alone then
            // decides what ExecuteNative sends.
            if (_wwtField == null)
                return;
            _wwtField.Enable = !InfiniteTimeout;
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var p1 = coupler.GetProtocolInterface(EProtocolInterface.R7816Ll) as IR7816Ll;
            return p1 != null;
        }

        public override string ToolTipText
        {
            get { return "Set Work Waiting Time"; }
        }

        public override string DescriptionText
        {
            get { return "The Work Waiting Time is the delay between the leading edge of any character transmitted by the card and the leading edge of the previous character, transmitted either by the card or by the interface device.\r\nMaximum value allowed is 134217728 etu"; }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // InfiniteTimeout is set after WWT. Its setter calls UpdateControl, which returns at
            // once on the new clone because the clone has no fields yet.
            var cloneCommand = new CR7816LlWWT
                                   {
                                       Name = Name,
                                       ExpectedReturnCode = ExpectedReturnCode,
                                       WWT = _WWT,
                                       InfiniteTimeout = _infiniteTimeout,
                                   };

            return cloneCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // UInt32.MaxValue stands for an infinite timeout, whether the check box is set or
            // CConvert.ToInfinity maps _WWT to it.
            var infinity = InfiniteTimeout ? UInt32.MaxValue : CConvert.ToInfinity(_WWT, UInt32.MaxValue);
            // The direct cast needs the IR7816Ll interface that Exists checks. The UInt32 computed
            // above is then assigned as the work waiting time.
            var ll = (IR7816Ll)coupler.GetProtocolInterface(EProtocolInterface.R7816Ll);
            ll.WorkWaitingTime = infinity;
        }
        #endregion
    }
}
