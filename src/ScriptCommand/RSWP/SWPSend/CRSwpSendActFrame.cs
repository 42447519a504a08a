/*
 * Builds one SWP ACT frame (power mode, ready or sync-id) from user-edited properties and sends it
 * raw through the coupler's RSWP protocol interface. The public properties are serialized as XML
 * elements, and most setters raise the description-changed event so the displayed summary
 * refreshes. GetProperties creates the editor fields and keeps the ACT_DATA and power-mode fields,
 * so later PowerMode and Type changes can refresh or enable them; before that call those setters
 * only store values. ExecuteNative picks the frame class from Type, fills its data, info and FR
 * bits, copies the result into a CFrame and sends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPModel.Conversions;
using LanraRa.Enums;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.SmartCard.PLlc;
using Enum = System.Enum;

namespace LanraRa.ScriptCommand.RSWP.SWPSend
{
    public class CRSwpSendActFrame : CAbstractCommand, IScriptCommand 
	{
        private readonly string[] _arborescence = new string[] { "LLC", "SWP (low level)", "Send", "Act"};

        /// <summary>
        /// Each size is a byte count taken as half the hex string length; ExecuteNative sets data
        /// or info only when its size is non-zero.
        /// </summary>
        private string _actData;
        private int _actDataSize;
        private string _actInfo;
        private int _actInfoSize;

        /// <summary>
        /// ExecuteNative maps 0 to EFR.RFU and any other value to EFR.FR; the editor limits it to
        /// 0..1.
        /// </summary>
        private int _fr;

        /// <summary>
        /// Type is kept as an enum name string and compared as a string everywhere, so it must
        /// match a CLpdu.EType name exactly to select a frame.
        /// </summary>
        private string _type = CLpdu.EType.ACT_POWER_MODE.ToString();
        /// <summary>
        /// Both editor fields stay null until GetProperties runs, and UpdatePowerMode and
        /// UpdateActData skip their work while they are null.
        /// </summary>
        private StringTextBoxPropertyField _actDatafield;
        private RadioButtonPropertyField _powerModeField;
        private string _powerMode;

        [XmlElement]
        public string PowerMode
        {
            get { return _powerMode; }
            set
            {
                // An unchanged value returns early so the ACT_DATA field is not rewritten again.
                if (_powerMode != null && _powerMode.Equals(value))
                    return;

                _powerMode = value;
                // Pushes the new mode into ActData, but only once the editor fields exist.
                UpdateActData();
            }
        }

        [XmlElement]
        public int Fr
        {
            get { return _fr; }
            set
            {
                _fr = value;

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlElement]
        public string Type
        {
            get { return _type; }
            set
            {
                if (_type != null && _type.Equals(value))
                    return;

                _type = value;               
                // Enables or disables the power-mode radio buttons to match the new type before
                // the summary is refreshed.
                UpdatePowerMode();
                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlElement]
        public string ActData
        {
            get { return _actData; }
            set
            {
                _actData = value;
                if(_actData != null)
                {
                    // "0102" gives a size of 2; an odd-length string such as "012" gives 1, and a
                    // single character gives 0, so ExecuteNative then treats the data as absent.
                    _actDataSize = _actData.Length / 2;
                }
                else
                {
                    _actDataSize = 0;
                }

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlElement]
        public string ActInfo
        {
            get { return _actInfo; }
            set
            {
                _actInfo = value;
                if( _actInfo != null )
                {
                  // Same halving as ACT_DATA: "A5" gives 1 and a null or empty string gives 0.
                  _actInfoSize = _actInfo.Length / 2;
                }
                else
                {
                    _actInfoSize = 0;
                }

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlIgnore]        
        public override string DefaultName
        {
            get 
            { 
                // Trim leaves "SWP" unchanged, so the name is "SWP:Send Act".
                return "SWP".Trim() + ":Send Act";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Format( "Type : {0}, FR : {1}, ACT_DATA : {2}, ACT_INFO : {3}, Mode : {4}", Type, Fr, ActData, ActInfo, PowerMode ); }           
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            // True only when the coupler exposes an RSWP interface that implements IRSwp, which is
            // the cast ExecuteNative relies on.
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RSWP) as IRSwp;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "Send an ACT frame"; }
        }

        public override string DescriptionText
        {
            get { return  "Send an ACT frame. An ACT frame is the type of frame that are exchanged during SWP interface ACTivation. This activation procedure takes place prior to any other SWP exchange." ; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
   
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Maps each radio label to the hex string stored in PowerMode and copied into
            // ACT_DATA, so "Full Power" stores "01".
            var powerModeSelector = new Dictionary<string, object>()
                               {
                                   {"Low Power", "00"},
                                   {"Full Power", "01"}
                               };

            // The Select is an identity projection; each combo entry uses the enum name as both
            // label and value.
            var possibleValues = new[]
                                            {
                                                CLpdu.EType.ACT_POWER_MODE.ToString(),
                                                CLpdu.EType.ACT_READY.ToString(),
                                                CLpdu.EType.ACT_SYNC_ID.ToString()
                                                
                                            }.Select( label => label).ToDictionary(t => t, t => (object) t);

            var isActPowerMode = Type.Equals( CLpdu.EType.ACT_POWER_MODE.ToString() );

            // For power-mode frames, ACT_DATA is overwritten with PowerMode every time the fields
            // are built, so a null PowerMode clears ACT_DATA and its size drops to 0.
            if (isActPowerMode)
            {               
                ActData = PowerMode;
            }

            var actTypeField = new ComboBoxPropertyField("Type", "Select the ACT frame type.",
                                            PropertyHelper<CRSwpSendActFrame>.GetProperty(t => t.Type), this)
            {
                PossibleValues = possibleValues
                , DefaultValue = Type
            };

            var actFrField = new NumericUpDownField(  "FR",
                                                     "FR = 1 : The UICC shall repeat the last send sent ACT frame.\n" +
                                                                                  "FR = 0 : The UICC shall not repeat the last ACT frame. The CLF shall ignore the FR bit.",
                                                     PropertyHelper<CRSwpSendActFrame>.GetProperty(t => t.Fr),
                                                     FieldType.NumericUpDown, 0, 1, this);


            // Kept in a field so UpdateActData can refresh the text box when the power mode
            // changes.
            _actDatafield = new StringTextBoxPropertyField("ACT_DATA",
                                                              "Data field of the ACT payload. This field is used to encode the power mode (for Act power mode frame) or SyncId (for SyncId frame).",
                                                              PropertyHelper<CRSwpSendActFrame>.GetProperty(t => t.ActData), FieldType.HexaStringTextBox, 4, 0, this);


            var actInfoField = new StringTextBoxPropertyField("ACT_INFO",
                                                                "ACT info field contains extended capability indication such as SWP bit durations. ",
                                                                PropertyHelper<CRSwpSendActFrame>.GetProperty(t => t.ActInfo),
                                                                FieldType.HexaStringTextBox, 2, 0, this);

            // Kept in a field so UpdatePowerMode can enable it only for ACT_POWER_MODE.
            _powerModeField = new RadioButtonPropertyField(string.Empty,
                                                           "Defines the ACT_POWER_MODE frame data field.\r\nIf set to Full power mode, ACT_DATA will be set to '01'.\r\nIf set to Low power mode, ACT_DATA will be set to '00'.",
                                                           PropertyHelper<CRSwpSendActFrame>.GetProperty(t => t.PowerMode),
                                                           true, this, EStackPanelOrientation.Horizontal)
                                                           {ValueMapping = powerModeSelector};         

      
            var fieldsList = new List<PropertyField> { actTypeField, actFrField, _actDatafield, _powerModeField, actInfoField};
            return fieldsList;
        }

        private void UpdatePowerMode()
        {
            if (_powerModeField != null)
            {
                _powerModeField.Enable = Type.Equals(CLpdu.EType.ACT_POWER_MODE.ToString());
            }
            
        }

        private void UpdateActData()
        {
            if(_actDatafield == null || PowerMode == null)
                return;

            ActData = PowerMode;
            // The ActData setter only raises the description event, so the text box is refreshed
            // explicitly to show the copied value.
            _actDatafield.UpdateValue();
        }

	    public override IScriptCommand CloneWithSameArgs()
	    {
            // PowerMode is copied so the clone keeps its power-mode selection. Type
            // is assigned last, and its setter has no field to update yet.
            var newCommand = new CRSwpSendActFrame { Name = Name, ExpectedReturnCode = ExpectedReturnCode, ActData = _actData, ActInfo = _actInfo, Fr = _fr, PowerMode = _powerMode, Type = _type};           
            
            return newCommand;
	    }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Stays null if Type matches none of the three names; in that case only an empty
            // CFrame is sent.
            CAct actFrame = null;

            if( _type == CLpdu.EType.ACT_POWER_MODE.ToString())
            {
                actFrame = new CActPowerMode();
            }

            if (_type == CLpdu.EType.ACT_READY.ToString())
            {
                actFrame = new CActReady();
            }

            if (_type == CLpdu.EType.ACT_SYNC_ID.ToString())
            {
                actFrame = new CActVerifySyncId();
            }

            // ActData gets the converted bytes only for a non-empty hex string; otherwise the
            // frame keeps its own default data.
            if (_actDataSize != 0 && actFrame != null)
            {
                actFrame.ActData = CHexTools.ConvertHexStringToBytes(_actData);
            }

            if(_actInfoSize != 0 && actFrame != null)
            {
                // The INF flag is set alongside the info byte, so a frame carries ACT_INFO only
                // when the flag is present.
                actFrame.Inf = CAct.EInf.INF;
                actFrame.ActInformation = CHexTools.HexToByte(_actInfo);
            }

            if (_fr == 0 )
            {
                if(actFrame != null)
                    actFrame.FR = CAct.EFR.RFU;
            }
            else
            {
                if (actFrame != null)
                    actFrame.FR = CAct.EFR.FR;
            }

            // Direct cast, so the coupler must expose an IRSwp for RSWP; Exists checks the same
            // condition.
            var pRSwp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.RSWP);
            var actFrameToSend = new CFrame();

            // Copies NBBytes bytes of the built frame's data into the outgoing CFrame at offset 0.
            if(actFrame != null)
                actFrameToSend.WriteData(0, actFrame.Data, actFrame.NBBytes);

            pRSwp.SendFrame(actFrameToSend);
        }
    }
}
