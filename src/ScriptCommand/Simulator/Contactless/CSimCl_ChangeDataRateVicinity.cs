/*
 * Exposes the Vicinity data-rate step as a script command that sets both the uplink bit rate and
 * the number of subcarriers on one CClChangeDataRateVicinity object. Exists offers it only to
 * couplers that are not DCLB, support the AddConfigureVicinity action and provide the ISO 15693
 * protocol interface; on success it also records whether the 2016 revision is supported.
 * GetProperties builds the rate combo box and fills it through ChangeDataRate. After that, each
 * change of SubCarrier rebuilds the list of allowed rates and corrects the selected rate, and the
 * fast rates are listed only with one subcarrier and 2016 support.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;
using MPSDK.Protocol;
using MPSDK.Protocol.Simulator;
using MPSDK.Protocol.Simulator.Contactless.Action;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_ChangeDataRateVicinity : CSimCl_CommandBase, IScriptCommand, IScriptSimulator
    {
        /// <summary>
        /// Kept for the command's whole life; setters copy into it so the constructor's event
        /// subscription stays attached.
        /// </summary>
        private readonly CClChangeDataRateVicinity _dataRateVicinity;
        private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Type Vicinity", "Vicinity Data Rate" };
        /// <summary>
        /// Null until GetProperties runs; ChangeDataRate does nothing while it is null.
        /// </summary>
        private ComboBoxPropertyField _dataRateField;

        public CSimCl_ChangeDataRateVicinity()
        {
            _dataRateVicinity = (CScriptPlugin.Coupler != null)
                ? new CClChangeDataRateVicinity(CScriptPlugin.Coupler)
                : new CClChangeDataRateVicinity();

            _dataRateVicinity.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>
        /// Changes the data rate of the simulated TAG Type Vicinity answer.
        /// </summary>
        [XmlElement]
        public CClChangeDataRateVicinity DataRateVicinity
        {
            get { return _dataRateVicinity; }

            set
            {
                // Copies both values straight into the model, bypassing the SubCarrier and
                // DataRate properties below, so loading or cloning neither rebuilds the rate list
                // nor raises the description event.
                if ((_dataRateVicinity != null) && (value != null))
                {
                    _dataRateVicinity.DataRate = value.DataRate;
                    _dataRateVicinity.Subcarrier = value.Subcarrier;
                }
            }
        }

        /// <summary>
        /// Configures the subcarrier of the simulated uplink data stream.
        /// </summary>
        [XmlIgnore]
        public EClVccSubCarrier SubCarrier
        {
            get { return _dataRateVicinity.Subcarrier; }
            set
            {
                // Setting the same subcarrier again returns before the list rebuild and the event.
                if (_dataRateVicinity.Subcarrier == value) return;

                // The model is updated before ChangeDataRate runs, because CreateDataRateList
                // reads SubCarrier to decide whether the fast rates are offered.
                _dataRateVicinity.Subcarrier = value;
                ChangeDataRate();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Configures the bitrate of the simulated uplink data stream.
        /// </summary>
        [XmlIgnore]
        public EClVccDataRateRx DataRate
        {
            get { return _dataRateVicinity.DataRate; }
            set
            {
                // A rate change does not alter which rates are allowed, so only the description is
                // refreshed here.
                if (_dataRateVicinity.DataRate == value) return;

                _dataRateVicinity.DataRate = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Static, so one coupler's answer applies to every instance; it stays false, hiding the
        /// fast rates, until Exists succeeds on a contactless coupler.
        /// </summary>
        private static bool _iso15693_2016Supported;
        /// <summary>
        /// Replaced with a new list on each call of CreateDataRateList.
        /// </summary>
        private List<EClVccDataRateRx> _dataRates;

        private void SetAllowedDataRates(ICoupler coupler)
        {
            CouplerContactless couplerContactless = coupler as CouplerContactless;
            if (couplerContactless == null) return;

            _iso15693_2016Supported = couplerContactless.Iso15693_2016Supported();
            CreateDataRateList();
        }

        private void CreateDataRateList()
        {
            _dataRates = new List<EClVccDataRateRx>
            {
                EClVccDataRateRx.ClVccDataRateRxLow,
                EClVccDataRateRx.ClVccDataRateRxHigh
            };

            // Example: with 2016 support and one subcarrier the list holds four rates; with two
            // subcarriers, or without support, it holds only Low and High.
            if (_iso15693_2016Supported && SubCarrier == EClVccSubCarrier.ClVccOneSubcarrier)
            {
                _dataRates.Add(EClVccDataRateRx.ClVccDataRateRxFastLow);
                _dataRates.Add(EClVccDataRateRx.ClVccDataRateRxFastHigh);
            }
        }

        private void ChangeDataRate()
        {
            if (_dataRateField == null)
                return;

            CreateDataRateList();

            // The rate is saved before PossibleValues is replaced, because the field may push a
            // different value back through the bound DataRate property. It is then restored, unless
            // two subcarriers leave it out of the new list; the Low rate is then used.
            var backupDateRate = DataRateVicinity.DataRate;

            // Labels come from VicinityRx.Name with the current subcarrier, so the names follow
            // the subcarrier setting; two rates with the same name would throw on a duplicate key.
            _dataRateField.PossibleValues =
                _dataRates.ToDictionary(t => VicinityRx.Name(t, DataRateVicinity.Subcarrier), t => (object)t);

            // Example: switching to two subcarriers while FastLow is selected leaves FastLow
            // outside {Low, High}, so Low is set; with one subcarrier the saved rate is kept even
            // when the list lacks it.
            DataRateVicinity.DataRate = _dataRates.Contains(backupDateRate) || SubCarrier == EClVccSubCarrier.ClVccOneSubcarrier
                ? backupDateRate
                : EClVccDataRateRx.ClVccDataRateRxLow;
            // The field's default becomes the selected rate's display name, and UpdateValue is
            // then called on the field.
            _dataRateField.DefaultValue = VicinityRx.Name(DataRateVicinity.DataRate, DataRateVicinity.Subcarrier);
            _dataRateField.UpdateValue();
        }

        #region Interface implementation IScriptCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Vicinity Data Rate"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // The rate is shown with its subcarrier-dependent display name and the subcarrier
                // with its enum name.
                return "Data Rate:" + VicinityRx.Name(_dataRateVicinity.DataRate, _dataRateVicinity.Subcarrier)
                       + " - Subcarrier: " + _dataRateVicinity.Subcarrier;
            }
        }

        /// <summary>
        /// Return the TreeView hierarchy of the IScriptCommand
        /// ex : {"ParentName", "MyName"}
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [XmlIgnore]
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field must exist before ChangeDataRate is called, because ChangeDataRate returns
            // early while it is null.
            _dataRateField = new ComboBoxPropertyField(
                "Data Rate Rx",
                "Configure the Data Rate of the simulated Vicinity answer.",
                PropertyHelper<CSimCl_ChangeDataRateVicinity>.GetProperty(t => t.DataRate),
                this);

            ChangeDataRate();
            // Replaces the default that ChangeDataRate just set with the Low rate's name for the
            // current subcarrier; the selected rate itself is not changed.
            _dataRateField.DefaultValue = VicinityRx.Name(EClVccDataRateRx.ClVccDataRateRxLow, DataRateVicinity.Subcarrier);

            var subcarrier = new ComboBoxPropertyField(
                "Sub Carrier",
                "Configure the numbers of subcarriers of the simulated Vicinity answer.",
                PropertyHelper<CSimCl_ChangeDataRateVicinity>.GetProperty(t => t.SubCarrier),
                this);

            return new List<PropertyField>() { _dataRateField, subcarrier };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Sub Carrier and bit rate are not command in DCLB coupler
            bool val = !IsDCLB(coupler) && Exists(coupler, ESimAction.AddConfigureVicinity);

            // Passing the DCLB and action checks is not enough: the coupler must also provide the
            // ISO 15693 interface, and only then are the allowed rates loaded and true returned.
            if (val)
            {
                IR15693 protocolIr15693 = coupler.GetProtocolInterface(EProtocolInterface.CL_RFID_15693) as IR15693;

                if (protocolIr15693 != null)
                {
                    SetAllowedDataRates(coupler);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Return the tool tip text
        /// </summary>
        [XmlIgnore]
        public override string ToolTipText
        {
            get { return "Change Vicinity Data Rate"; }
        }

        /// <summary>
        /// Return the description text of the IScriptCommand
        /// </summary>
        [XmlIgnore]
        public override string DescriptionText
        {
            get { return "Changes the data rate and the subcarriers number of the simulated Vicinity answer.\r\n"
                + "When calling this command, the ISO/IEC 15693 t1 time is automatically set to its nominal value 4352/fc (about 321 µs). "
                + "This t1 time starts from the rising edge of the EOF received from the VCD and ends at the start of the SOF of the simulated answer.";}
        }

        /// <summary>
        /// Return a clone of this script command, this clone must have the same parameters
        /// but it must be declared into the Sequencer
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var val = new CSimCl_ChangeDataRateVicinity();

            if (DataRateVicinity != null)
            {
                // Goes through the DataRateVicinity setter, so the new command copies the clone's
                // rate and subcarrier into its own object without rebuilding any field.
                val.DataRateVicinity = DataRateVicinity.Clone();
            }

            return val;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="coupler">The coupler (never null)</param>
        /// <param name="args">The arguments (can be null)</param>
        /// <param name="parent">The script executor</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base step runs first; a false result from sending the Vicinity object marks the
            // command as failed.
            base.ExecuteNative(coupler, args, parent);

            if (!ExecuteNative(_dataRateVicinity, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
