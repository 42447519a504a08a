/*
 * Sends a raw text command typed by the user to the coupler, echoes the raw answer into Result,
 * and optionally checks it against an expected answer. The two strings, RemoteCommand and
 * ExpectedAnswer, are edited through text box fields and copied by CloneWithSameArgs, and their
 * setters raise the description-changed event only on a real change. During execution the " CPL"
 * placeholder is replaced by the coupler number, and the answer's error code goes to
 * CErrorManager. A mismatch with a non-blank expected answer throws CMPException with
 * CmdResultMismatch.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.BusinessObjects;
using MPModel.Enums;
using MPModel.Exceptions;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK.MPCom;
using MPSDK.MPCom.Communicator;

namespace LanraRa.ScriptCommand
{
    public class CRemoteCommand : CAbstractCommand, IScriptCommand
    {
        #region Private fields

        private readonly string[] _arborescence = new String[] { "Miscellaneous", "Remote command" };
        private string _expectedAnswer = string.Empty;
        private string _remoteCommand = string.Empty;
        /// <summary>
        /// Readonly and set to true, so every answer is echoed into Result.
        /// </summary>
        private readonly bool _dbgEchoOn = true;
        #endregion

        #region Public properties

        public String RemoteCommand
        {
            get { return _remoteCommand; }
            set
            {
                if (_remoteCommand != value)
                {
                    _remoteCommand = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }
        public String ExpectedAnswer
        {
            get { return _expectedAnswer; }
            set
            {
                if (_expectedAnswer != value)
                {
                    _expectedAnswer = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }


        #endregion


        #region Command builder

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The command field uses the StringTextBoxWithEye variant while the answer field uses
            // a plain text box. Both use the five-argument constructor, which leaves the digit
            // bounds at 0 and int.MaxValue.
            var properties = new List<PropertyField>
            {
                new StringTextBoxPropertyField(
                    "Command", 
                    "Elementary command made of 4 characters. This low level command may affect MPManager stability." + "\r\n" +
                    "See the User Manual of your device for a list of available commands.",
                    PropertyHelper<CRemoteCommand>.GetProperty(t => t.RemoteCommand), 
                    FieldType.StringTextBoxWithEye, this),

                new StringTextBoxPropertyField(
                    "Expected Answer", 
                    "Response string to the remote command. Contains the command and at least the returned error code.",
                    PropertyHelper<CRemoteCommand>.GetProperty(t => t.ExpectedAnswer), 
                    FieldType.StringTextBox, this)
            };

            return properties;
        }

        #endregion

        #region Command execution

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Remote command"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return _remoteCommand; }
        }
        
        [XmlIgnore]
        public override string OutParameter
        {
            // Maps null to empty, so ExecuteNative's blank test also covers a null expected answer
            // before Trim is reached.
            get { return !String.IsNullOrEmpty(_expectedAnswer) ? _expectedAnswer : string.Empty; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {

            // The initializer setters run against empty defaults, so each non-empty copied string
            // raises the description event once on the clone.
            CRemoteCommand remoteCommandClone = new CRemoteCommand
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                RemoteCommand = _remoteCommand,
                ExpectedAnswer = _expectedAnswer,

            };

            return remoteCommandClone;
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            return null != coupler;
        }

        public override string ToolTipText
        {
            get { return "Send a remote command"; }
        }
        public override string DescriptionText
        {
            get { return "Send a remote command"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion Command exécution

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Replaces every occurrence of " CPL", leading space included: "ABCD CPL" on coupler
            // number 2 becomes "ABCD 2". Text without that sequence is sent unchanged.
            String couplerSendCmd = _remoteCommand.Replace(" CPL", " " + coupler.CouplerNumber);
            String remoteAnswerCmd = coupler.SendCommand(couplerSendCmd);

            CParseResult parseResult = CParser.Parse(remoteAnswerCmd);

            // The parsed error code goes to CErrorManager before any echo or comparison, so
            // whatever that call does happens first.
            CErrorManager.ManageErrorCode(parseResult.ErrorCode, "CRemoteCommand", "ExecuteNative");

            // The echo comes before the comparison, so the received answer is in Result even when
            // the mismatch exception is thrown.
            if (_dbgEchoOn)
                Result.AppendLine(remoteAnswerCmd);

            // Both sides are trimmed and compared case-sensitively: expected " OK " matches the
            // answer "OK\r\n" but not "ok". A blank expected answer skips the check.
            if (!String.IsNullOrWhiteSpace(OutParameter) && _expectedAnswer.Trim() != remoteAnswerCmd.Trim())
                throw new CMPException(EErrorCode.CmdResultMismatch);
        }



    }
}
