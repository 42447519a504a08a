/*
 * Defines a script command that sends one SWP supervisory frame (REJ, RNR, RR or SREJ) with a
 * receive number N(R) to the card through the RSWP protocol interface. Type and NR are serialized
 * as XML elements, and each setter raises the description-changed event so the shown name and
 * parameter text refresh. GetProperties offers those two settings to the editor, and Exists
 * reports whether the coupler offers an IRSwp interface. ExecuteNative maps the stored Type string
 * to the matching frame class, copies NR into it and hands the frame to that interface.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.SmartCard.PLlc;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.BusinessObjects;


namespace LanraRa.ScriptCommand.RSWP.SWPSend
{
    public class CRSwpSendSFrame : CAbstractCommand
    {
        readonly string[] _arborescence = new string[] { "LLC", "SWP (low level)", "Send", "SFrame" };

        /// <summary>
        /// Receive sequence number, narrowed to a byte when copied into the frame; the editor's
        /// numeric field limits it to 0..7.
        /// </summary>
        int _nr;
        /// <summary>
        /// Name of a CLpdu.EType value as chosen in the combo box; it stays null until set, and
        /// null or any unmatched text sends a plain CSFrame.
        /// </summary>
        string _type; 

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
         public int NR
         {
             get { return _nr; }
             set
             {
                 _nr = value;
                 OnUserInterfaceDescriptionChanged(EventArgs.Empty);
             }
         }

        [XmlIgnore]
        public override string DefaultName 
	    { 
		    get { 
                // No separator is added, so Type RR gives "SWP:Send SFrameRR" and an unset Type
                // gives "SWP:Send SFrame".
                return "SWP:Send SFrame" + _type;
            } 
	    }

        [XmlIgnore]
	    public override string InParameter 
	    { 
		    get {
                // Shows type then number, e.g. Type RNR with NR 5 gives "RNR(5)"; with Type unset
                // the null concatenates as nothing and the result is "(5)".
                String inParameters = _type + "(" + Convert.ToString(_nr) + ")";
                return inParameters;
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
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RSWP) as IRSwp;
            // The as-cast yields null both when no RSWP interface is returned and when the
            // returned one is not IRSwp, and either way the command is reported as unavailable.
            return protocol != null;
        }

        public override String ToolTipText
        {
            get { return "Send a Supervisory frame."; }
        }

        public override String DescriptionText
        {
            get
            {
                return "Send a Supervisory Frame.\r\nSupervisory commands and responses are used to perform numbered supervisory functions such as acknowledgment, temporary suspension of information transfer, or error recovery. Frames with the S format control field do not contain an information field.\r\nThis command bypasses the LLC layer, and may lead to communication errors with\r\n        the card.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }


        public override IEnumerable<PropertyField> GetProperties()
        {

            // Each key and value is the enum name, so the combo box writes one of these four
            // strings back into Type, which is exactly what ExecuteNative compares against.
            Dictionary<string, object> possibleValues = new Dictionary<string, object>();
            possibleValues.Add(CLpdu.EType.REJ.ToString(), CLpdu.EType.REJ.ToString());
            possibleValues.Add(CLpdu.EType.RNR.ToString(), CLpdu.EType.RNR.ToString());
            possibleValues.Add(CLpdu.EType.RR.ToString(), CLpdu.EType.RR.ToString());
            possibleValues.Add(CLpdu.EType.SREJ.ToString(), CLpdu.EType.SREJ.ToString());

            return new List<PropertyField>
            {   
                new ComboBoxPropertyField("Type","Select the Supervisory Frame to send.",
                                                        PropertyHelper<CRSwpSendSFrame>.GetProperty(t => t.Type),this) { PossibleValues = possibleValues },

                new NumericUpDownField("N(R)", "Number of the information frame.", PropertyHelper<CRSwpSendSFrame>
                                                          .GetProperty(t => t.NR),
                                                          FieldType.NumericUpDown,
                                                          0,
                                                          7,
                                                          this),
            };
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Type and NR go through their setters, so the copy raises the description-changed
            // event once for each of them.
            CRSwpSendSFrame cmd = new CRSwpSendSFrame { Name = Name, 
                                                        ExpectedReturnCode = ExpectedReturnCode,
                                                        Type = _type,
                                                        NR = _nr
                                                       };
            return cmd;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            CSFrame frame = null;

            // The checks compare exact, case-sensitive strings one after another; the four names
            // differ, so at most one branch assigns a frame.
            if (_type == CLpdu.EType.REJ.ToString() )
            {
                frame = new CRej();
            }

            if (_type == CLpdu.EType.RNR.ToString())
            {
                frame = new CRnr();
            }

            if (_type == CLpdu.EType.RR.ToString())
            {
                frame = new CRR();
            }

            if (_type == CLpdu.EType.SREJ.ToString())
            {
                frame = new CSrej();
            }

            // A null or unrecognised Type still sends a frame, built from the base supervisory
            // class.
            if (frame == null)
            {
                frame = new CSFrame();
            }

            frame.NR =(byte)_nr;

            // A direct cast, so a coupler without an IRSwp interface throws here; that is the case
            // Exists reports as false.
            IRSwp swpInterface = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.RSWP);

            CFrame cFrame = new CFrame();
            cFrame.WriteData(0, frame.Data, frame.NBBytes);

            swpInterface.SendFrame(frame);

        }
    }
}
