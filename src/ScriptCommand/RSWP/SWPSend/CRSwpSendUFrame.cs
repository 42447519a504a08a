/*
 * Defines a script command that sends one SWP unnumbered frame, either RESET with optional WSI and
 * EC values or UA, to the card through the RSWP protocol interface. Five settings are serialized
 * as XML elements, namely the type, WSI, EC and a presence flag for each of WSI and EC, and each
 * setter raises the description-changed event. Editing is handed to a custom view model rather
 * than to separate fields. The presence flags decide both what InParameter shows and which values
 * ExecuteNative writes into a RESET frame.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.SmartCard.PLlc;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.BusinessObjects;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;

namespace LanraRa.ScriptCommand.RSWP.SWPSend
{
    public class CRSwpSendUFrame : CAbstractCommand
    {
        readonly string[] _arborescence = new string[] { "LLC", "SWP (low level)", "Send", "UFrame" };

        /// <summary>
        /// Written into a RESET frame only when _isWsiExist is true.
        /// </summary>
        int _wsi;
        /// <summary>
        /// Written into a RESET frame only when _isEcExist is true.
        /// </summary>
        int _ec;
        /// <summary>
        /// Name of a CLpdu.EType value; only RESET and UA are recognised, and any other value,
        /// including null, sends a bare CUFrame.
        /// </summary>
        string _type;
        /// <summary>
        /// When a flag is false, its value is neither shown in InParameter nor set on the frame,
        /// whatever _wsi or _ec holds.
        /// </summary>
        bool _isWsiExist;
        bool _isEcExist;

         [XmlElement]
         public string Type
         {
             get { return _type; }
             set
             {
                 _type = value;
                 OnUserInterfaceDescriptionChanged(EventArgs.Empty);
             }
         }


         [XmlElement]
         public int WSI
         {
            get { return _wsi; }
            set
            {
                _wsi = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
         }

         [XmlElement]
         public int EC
         {
             get { return _ec; }
             set
             {
                 _ec = value;
                 OnUserInterfaceDescriptionChanged(EventArgs.Empty);
             }
         }


         [XmlElement]
         public bool IsWsiExist
         {
             get { return _isWsiExist; }
             set
             {
                 _isWsiExist = value;
                 OnUserInterfaceDescriptionChanged(EventArgs.Empty);
             }
         }

         [XmlElement]
         public bool IsEcExist
         {
             get { return _isEcExist; }
             set
             {
                 _isEcExist = value;
                 OnUserInterfaceDescriptionChanged(EventArgs.Empty);
             }
         }
       

        [XmlIgnore]
        public override string DefaultName 
	    { 
		    get { 
                // No separator is added, e.g. Type UA gives "SWP:Send UFrameUA".
                return "SWP:Send UFrame" + _type;
            } 
	    }

        [XmlIgnore]
	    public override string InParameter 
	    { 
		    get {
                var outputParameter = new StringBuilder();

                // For RESET the text is "RESET(" plus the present values and ")": with WSI 3 and
                // EC 1 both present it is "RESET(3,1)", with EC alone "RESET(,1)", and with
                // neither "RESET()".
                if (_type == CLpdu.EType.RESET.ToString())
                {
                    outputParameter.Append(_type + "(");

                    if (_isWsiExist)
                    {
                        outputParameter.Append(Convert.ToString(_wsi));
                    }

                    if (_isEcExist)
                    {
                        outputParameter.Append("," + Convert.ToString(_ec));
                    }

                    outputParameter.Append(")");
                }

                // UA takes no arguments, so only its name is shown; any other Type leaves the text
                // empty.
                if (_type == CLpdu.EType.UA.ToString())
                {
                    outputParameter.Append(_type);
                }
                return outputParameter.ToString();
            } 
	    }

        [XmlIgnore]
	    public override string OutParameter 
	    { 
		    get {
                return string.Empty; 
            } 
	    }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;
            // The as-cast yields null when the RSWP interface is missing or is not IRSwp, and the
            // command is then reported as unavailable.
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RSWP) as IRSwp;
            return protocol != null;
        }

        public override String ToolTipText
        {
            get { return "Send a Unnumbered frame"; }
        }

        public override String DescriptionText
        {
            get
            {
                return "Send a Unnumbered frame. The unnumbered format commands and responses are used to extend the number of data link control functions. This command bypasses the LLC layer, and may lead to communication errors with the card.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }


        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
            {   
                new CustomPropertyField(BuildInterface(), this)
            };
        }

        /// <summary>
        /// Passes this instance to the view model that supplies the editor, instead of listing one
        /// field per setting.
        /// </summary>
        IParameterViewModel BuildInterface()
        {
            var id = CommandId;
            return new SendUFramePropertyViewModel(this);
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Type, WSI, EC and IsEcExist go through their setters and raise the change event;
            // _isWsiExist is assigned to the field directly, which an initializer inside the class
            // may do, so no event is raised for it.
            CRSwpSendUFrame cmd = new CRSwpSendUFrame
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                Type = _type,
                WSI = _wsi,
                EC = _ec,
                IsEcExist = _isEcExist,
                _isWsiExist = _isWsiExist
            };
            return cmd;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            CUFrame frame = null;

            if (_type == CLpdu.EType.RESET.ToString())
            {
                // WSI and EC are set only when their flags are on; otherwise those members of the
                // new CReset are left untouched.
                var reset = new CReset();

                if (_isWsiExist)
                {
                    reset.Wsi = (byte)_wsi;
                }

                if (_isEcExist)
                {
                    reset.Ec = (byte)_ec;
                }

                frame = reset;
            }

            if (_type == CLpdu.EType.UA.ToString())
            {
                frame = new CUA();
            }

            // A null or unrecognised Type sends the base unnumbered frame.
            if (frame == null)
            {
                frame = new CUFrame();
            }

            // A direct cast, so a coupler without an IRSwp interface throws here; that is the case
            // Exists reports as false.
            IRSwp swpInterface = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.RSWP);

            CFrame cFrame = new CFrame();
            cFrame.WriteData(0, frame.Data, frame.NBBytes);

            swpInterface.SendFrame(frame);

        }
    }
}
