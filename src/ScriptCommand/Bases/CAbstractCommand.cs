/*
 * Holds the state shared by script commands (name, timeout, expected return code, comment and
 * breakpoint flags), raises change events when that state is edited, and runs a command through a
 * fixed sequence. GlobalExecuteNative checks the coupler with Exists, then GenerateNativeCommand
 * logs the command and its input, applies the timeout, selects the contactless card type when the
 * command's type needs one, and calls the subclass's ExecuteNative. A CMPException is matched
 * against ExpectedReturnCode, and any failure left over is appended to Result and passed to the
 * parent. The selected card type is remembered across commands in
 * CPersistentContext.NativeLastClTypeVar, so the type is selected again only when it changes or a
 * force flag is set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using MPModel.Enums;
using MPModel.Exceptions;
using MPSDK;
using MPSDK.MPCom;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.Enums;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Bases
{

    [TypeConverter(typeof(CPropertySorter))]
    public abstract class CAbstractCommand : IScriptCommand
    {
        #region Fields/Properties

        /// <summary>
        /// Maps each language to a command text; the map is created once and exposed only through
        /// the read-only Command property, so callers change its entries instead of replacing it.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ELanguage, string> _command = new System.Collections.Generic.Dictionary<ELanguage, string>();
        private string _name = "Command1";
        protected const int IMAGE_START = 1;
        protected const int IMAGE_STOP = 2;
        protected const int IMAGE_SEQUENCER_START = 3;
        protected const int IMAGE_SEQUENCER_STOP = 4;
        protected const int IMAGE_SEQUENCER_EXECUTE = 5;
        /// <summary>
        /// The numeric prefixes make an alphabetical sort of these category names follow the listed
        /// order.
        /// </summary>
        protected const string ATTRIBUTE_PROPERTIES = "1) Properties";
        protected const string ATTRIBUTE_DESCRIPTION = "2) Description";
        protected const string ATTRIBUTE_CODE = "3) Code";
        protected const string ATTRIBUTE_MISC = "4) Miscellaneous";
        protected const string GroupMeasurement = Resources.ScriptStringResources.NodeMeasurement;

        public const string COMMAND_NAME = "Name";
        public const string COMMAND_TIMEOUT = "Timeout";
        public const string COMMAND_EXPECTED_RETURN_CODE = "Expected return code";
        /// <summary>
        /// Root of the Qi commands' tree and names.
        /// </summary>
        protected const string Qi = LanraRa.Resources.ScriptStringResources.NodeQi;

        protected const string DESCRIPTION_NAME = "Name of the command";
        protected const string DESCRIPTION_TIMEOUT = "Timeout of the command";
        protected const string DESCRIPTION_EXPECTED_RETURN_CODE = "Set this value when a MP300 error code is expected";

        /// <summary>
        /// Backs Timeout. The initializer gives 1000, the default constructor replaces it with
        /// CPersistentContext.ScriptCommandTimeout, and the copy constructor leaves 1000 in place,
        /// which is why Copy sets Timeout after cloning. GenerateNativeCommand copies it into
        /// coupler.Timeout before each run.
        /// </summary>
        protected int _delay = 1000;
        protected CAbstractCommand()
        {
            // DefaultName is abstract, so the subclass override runs here before the subclass
            // constructor body and can rely only on field initializers. Assigning the field
            // directly raises no UserInterfaceDescriptionChanged event.
            _name = DefaultName;
            _expectedReturnCode = 0;
            _addWithoutClose = false;
            _delay = MPModel.Resources.CPersistentContext.ScriptCommandTimeout;
            OpenedFromFile = false;
        }
        /// <summary>
        /// Copies only Name and ExpectedReturnCode; a null argument keeps the initializers
        /// ("Command1", 1000). Timeout, Commented and Breakpoint are filled in afterwards by Copy.
        /// </summary>
        protected CAbstractCommand(CAbstractCommand command)
        {
            if (command == null) return;
            Name = command.Name;
            ExpectedReturnCode = command.ExpectedReturnCode;
        }

        [XmlIgnore]
        public bool OpenedFromFile { get; set; }

        [Browsable(false), XmlIgnore]
        public virtual int ImageIndex { get; set; }
        [Browsable(false), XmlIgnore]
        public bool EasyMode { get; set; }
        [Browsable(false), XmlIgnore]
        public bool AbstractCustomCommand { get; set; }

        private bool _addWithoutClose;

        [Browsable(false), XmlIgnore]
        public bool AddWithoutClose
        {
            get { return _addWithoutClose; }
            set
            {
                if (value == _addWithoutClose) return;
                _addWithoutClose = value;
            }
        }

        [Category(ATTRIBUTE_PROPERTIES), Description(DESCRIPTION_NAME), PropertyOrder(1), DisplayName(COMMAND_NAME), XmlElement]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        [Description(DESCRIPTION_TIMEOUT), DisplayName(COMMAND_TIMEOUT), XmlElement, PropertyOrder(2), Category(ATTRIBUTE_PROPERTIES)]
        public virtual int Timeout
        {
            get
            {
                return _delay;
            }
            set
            {
                 // Unlike Name and ExpectedReturnCode, this setter raises
                 // UserInterfaceDescriptionChanged on every assignment, even when the value is
                 // unchanged.
                 _delay = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// 0 means no error is expected. With any other value, GenerateNativeCommand treats a run
        /// that throws nothing as a failure and treats a CMPException carrying exactly this code as
        /// expected.
        /// </summary>
        private int _expectedReturnCode;
        [Description(DESCRIPTION_EXPECTED_RETURN_CODE), DisplayName(COMMAND_EXPECTED_RETURN_CODE), XmlElement, PropertyOrder(3), Category(ATTRIBUTE_PROPERTIES)]
        public int ExpectedReturnCode
        {
            get
            {
                return _expectedReturnCode;
            }
            set
            {
                if (_expectedReturnCode == value) return;
                _expectedReturnCode = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore, Browsable(false)]
        public abstract string DefaultName { get; }
        [XmlIgnore]
        public abstract string InParameter { get; }
        [XmlIgnore]
        public abstract string OutParameter { get; }
        public abstract string ToolTipText { get; }
        public abstract string DescriptionText { get; }
        /// <summary>
        /// Ordered names ending with the command's own entry; GetShortStringFromParenthesis reads
        /// the last one.
        /// </summary>
        public abstract string[] Arborescence { get; }

        /// <summary>
        /// The first part of the default name of the NFC commands.
        /// </summary>
        protected const string SNfc = "NFC";

        /// <summary>
        /// The text between the first '(' and the last ')' of the last entry of Arborescence, e.g.
        /// "SENS_REQ" for "Sense Request (SENS_REQ)".
        /// </summary>
        protected string GetShortStringFromParenthesis()
        {
            // An empty Arborescence makes Last throw. An entry with neither '(' nor ')' gives
            // Substring a length of -1 and throws ArgumentOutOfRangeException. With only ')'
            // present, the text from the start up to it is returned.
            string entry = Arborescence.Last();
            return entry.Substring(entry.IndexOf('(') + 1, entry.LastIndexOf(')') - entry.IndexOf('(') - 1);
        }

        /// <summary>
        /// The last dot-separated segment of ToString(). With the default ToString this is the bare
        /// class name, e.g. "LanraRa.ScriptCommand.R14443.RejectInvertedModulation" gives
        /// "RejectInvertedModulation".
        /// </summary>
        public virtual string CommandId
        {
            get
            {
                // A subclass that overrides ToString changes CommandId too, since only the text
                // after the last dot is kept.
                string[] parts = ToString().Split(new[] { '.' });
                return parts.Select(segment => segment).Last();
            }
        }

        /// <summary>
        /// Must build a new instance carrying the subclass's own settings; Copy relies on it and
        /// then applies the shared state on top.
        /// </summary>
        public abstract IScriptCommand CloneWithSameArgs();

        private bool _commented;

        /// <summary>
        /// Commented and Breakpoint raise their own events rather than
        /// UserInterfaceDescriptionChanged, and only on a real change.
        /// </summary>
        [Browsable(false), XmlElement]
        public bool Commented
        {
            get
            {
                return _commented;
            }
            set
            {
                if (_commented == value) return;
                _commented = value;
                OnCommentedChanged(EventArgs.Empty);
            }
        }

        private bool _breakpoint;
        [Browsable(false), XmlElement]
        public bool Breakpoint
        {
            get
            {
                return _breakpoint;
            }
            set
            {
                if (_breakpoint == value) return;
                _breakpoint = value;
                OnBreakpointChanged(EventArgs.Empty);
            }
        }

        [Browsable(false), XmlIgnore]
        public System.Collections.Generic.Dictionary<ELanguage, string> Command
        {
            get { return _command; }
        }
        
        [XmlIgnore, Browsable(false)]
        public virtual bool Visible
        {
            get { return true; }
        }

        private EScriptCommandType _scriptCommandType;

        /// <summary>
        /// GenerateNativeCommand reads this to decide whether a card type must be selected: None
        /// and ScriptContactLessCommand skip selection, and only None enables the overcurrent pin
        /// handling.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public virtual EScriptCommandType ScriptCommandType
        {
            get { return _scriptCommandType; }
            set
            {
                _scriptCommandType = value;
            }
        }
        #endregion

        #region event

        public event EventHandler UserInterfaceDescriptionChanged;
        protected void OnUserInterfaceDescriptionChanged(EventArgs e)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call can't cause a NullReferenceException; the other
            // raisers below use the same pattern.
            EventHandler handler = UserInterfaceDescriptionChanged;
            if (handler != null) handler(this, e);
        }

        public event EventHandler CommentedChanged;
        protected void OnCommentedChanged(EventArgs e)
        {
            EventHandler handler = CommentedChanged;
            if (handler != null) handler(this, e);
        }

        public event EventHandler BreakpointChanged;
        protected void OnBreakpointChanged(EventArgs e)
        {
            EventHandler handler = BreakpointChanged;
            if (handler != null) handler(this, e);
        }

        public event EventHandler TimeoutChanged;
        protected void OnTimeoutChanged(EventArgs e)
        {
            EventHandler handler = TimeoutChanged;
            if (handler != null) handler(this, e);
        }

        #endregion

        public void UpdateCommands()
        {
        }
        /// <summary>
        /// This text is what gets logged and printed during a run; an override can print something
        /// other than InParameter.
        /// </summary>
        protected virtual string GetInParameterForPrint()
        {
            return InParameter;
        }
        public void UpdateUserInterfaceDescription()
        {
            OnUserInterfaceDescriptionChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Order matters: CloneWithSameArgs supplies the subclass settings, then the shared fields
        /// overwrite whatever the copy constructor set, including the default Timeout, and finally
        /// one more UserInterfaceDescriptionChanged is raised on the new command.
        /// </summary>
        public IScriptCommand Copy()
        {
            IScriptCommand command = CloneWithSameArgs();
            command.Breakpoint = _breakpoint;
            command.Commented = _commented;
            command.Name = _name;
            command.ExpectedReturnCode = _expectedReturnCode;
            command.Timeout = _delay;
            command.UpdateUserInterfaceDescription();
            return command;
        }
        public virtual IScriptCommand CloneWithoutType()
        {
            // Returns null unless a subclass overrides it, so callers have to handle a null
            // result.
            return null;
        }

        public virtual System.Collections.Generic.IEnumerable<PropertyField> GetProperties()
        {
            return new System.Collections.Generic.List<PropertyField>();
        }

        [XmlIgnore]
        public CScriptResult Result { get; set; }

        public virtual void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
        }
        /// <summary>
        /// Entry point of a run. Result is replaced by a fresh CScriptResult on each call, so
        /// output from earlier runs is not carried over. Exists is checked only for a non-null
        /// coupler; with a null coupler a non-Comment command fails at coupler.Timeout and that
        /// NullReferenceException lands in Result. Exceptions from the try block, including a
        /// CMPException rethrown below, are appended to Result instead of propagating, and the
        /// finally block forwards Result.Result when HasResult is set.
        /// </summary>
        public virtual void GlobalExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            Result = new CScriptResult(false, false);
            try
            {
                if (coupler != null && !Exists(coupler))
                    throw new NotSupportedException("Command " + Name + " not valid for the " + coupler.Name + " coupler ");

                GenerateNativeCommand(coupler, args, parent);
            }
            catch (NotSupportedException ex)
            {
                Result.Append(ex);
            }
            catch (Exception ex)
            {
                Result.Append(ex);
            }
            finally
            {
                if ((Result != null) && (Result.HasResult))
                    parent.RegisterMessage(Result.Result);
            }
        }
        void GenerateNativeCommand(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A command named exactly "Comment" only prints its text. It never touches the
            // coupler, so the timeout, type selection and ExecuteNative are all skipped.
            if (Name == "Comment")
            {
                try
                {
                    // Splitting on each character of Environment.NewLine without
                    // RemoveEmptyEntries keeps empty pieces; where NewLine is "\r\n", "a\r\nb"
                    // prints "# a", "# " and "# b".
                    var lines = GetInParameterForPrint().Split(Environment.NewLine.ToCharArray());
                    foreach (var line in lines)
                    {
                        // Backslashes are escaped first so that the backslashes added before
                        // quotes are not doubled again; for example, it's becomes it\'s.
                        Result.AppendLineResDecod("# " + line.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\""));
                    }
                }
                catch (Exception exception)
                {
                    // A failure here becomes an error line in Result and is not thrown, so
                    // GlobalExecuteNative sees no exception.
                    Result.AppendLineError(exception.Message);
                }
                return;
            }

            try
            {
                // Logs an arrow line with the command name, then each non-empty line of the
                // printed input, escaped the same way as comments.
                parent.RegisterMessage("--->" + Name);
                if (InParameter != null)
                {
                    var rows = GetInParameterForPrint().Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    foreach (string row in rows)
                    {
                        parent.RegisterMessage(row.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\""));
                    }
                }

                coupler.Timeout = _delay;

                // Card type selection runs only for the typed contactless kinds. The force flag is
                // true when ForceClType is set or when FirstCommandInShmoo is set;
                // FirstCommandInShmoo is cleared right after, so only that first command forces a
                // reselect.
                if ((ScriptCommandType != EScriptCommandType.None) && (ScriptCommandType != EScriptCommandType.ScriptContactLessCommand))
                {
                    GetNativeTypeManagement(ScriptCommandType, (CPersistentContext.ForceClType || CPersistentContext.FirstCommandInShmoo), coupler);

                    if (CPersistentContext.FirstCommandInShmoo)
                        CPersistentContext.FirstCommandInShmoo = false;
                }

                ExecuteNative(coupler, args, parent);

                // Reached only when ExecuteNative threw nothing. A nonzero expected code then
                // throws ERRSCRIPT_BAD_RETURN_CODE, which the catch below receives and rethrows
                // unless ExpectedReturnCode equals that error's own code.
                if (ExpectedReturnCode != 0)
                    throw new CMPException(EErrorCode.ERRSCRIPT_BAD_RETURN_CODE, "CAbstratCommand", "ExcecuteNative");

            }
            catch (CMPException ex) {
                // Pin handling applies only when ScriptCommandType is None. The pin is read from
                // the MISC interface and the IRQ is reset. If either call throws a CMPException, a
                // new overcurrent CMPException replaces the original; if both succeed, the
                // original goes on to the expected-code check.
                if (ScriptCommandType == EScriptCommandType.None)
                {
                    var pinDisplayed = EPins.NO;

                    if (ex.ErrorCode == (int)EErrorCode.B3DCCP_MPCOM_OVERCURRENT)
                    {
                        try {
                            IRMisc miscProtocol = (IRMisc)coupler.GetProtocolInterface(EProtocolInterface.MISC);
                            pinDisplayed = miscProtocol.IRQGet();
                            miscProtocol.IRQReset();
                        } catch (CMPException) {
                            if (pinDisplayed.ToString().Equals("0"))
                                throw new CMPException("Overcurrent", (int)EErrorCode.B3DCCP_MPCOM_OVERCURRENT, "CAbstratCommand", "ExcecuteNative");
                            else
                                throw new CMPException("Overcurrent on "+pinDisplayed, (int)EErrorCode.B3DCCP_MPCOM_OVERCURRENT, "CAbstratCommand", "ExcecuteNative");
                        }
                    }

                }

                // Example: with ExpectedReturnCode 12, a CMPException whose ErrorCode is 12 is
                // logged as "Receive Expected error : 12" and swallowed. Any other code, or a code
                // of 0, is rethrown with its stack intact for GlobalExecuteNative to record.
                if (ex.ErrorCode == ExpectedReturnCode && ex.ErrorCode != 0)
                {
                    parent.RegisterMessage(string.Format("Receive Expected error : {0}", ex.ErrorCode));
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Unless forceType is set, each case skips selection when NativeLastClTypeVar already
        /// names its type, so consecutive commands of one type select it once. Types without a case
        /// do nothing. ForceClType is cleared on every call, whichever branch ran, so a forced
        /// reselect covers a single command.
        /// </summary>
        void GetNativeTypeManagement(EScriptCommandType requiredType,bool forceType,ICoupler coupler)
        {
            switch (requiredType)
            {
                case EScriptCommandType.ScriptContactLessTypeACommand:
                    {
                        if(!forceType)
                        {
                            if(CPersistentContext.NativeLastClTypeVar != EClCardType.TYPE_A.Name())
                                TypeManagerTypeA(coupler);
                            
                        }
                        else
                        {
                            TypeManagerTypeA(coupler);
                        }
                    }
                    break;

                case EScriptCommandType.ScriptContactLessTypeBCommand  :
                    {
                        if(!forceType)
                        {
                            if(CPersistentContext.NativeLastClTypeVar != EClCardType.TYPE_B.Name())
                                TypeManagerTypeB(coupler);
                            
                        }
                        else
                        {
                            TypeManagerTypeB(coupler);
                        }
                    }
                    break;
                case EScriptCommandType.ScriptContactLessTypeMifareCommand:
                    {
                        if(!forceType)
                        {
                            if (CPersistentContext.NativeLastClTypeVar != EClCardType.MIFARE.Name())
                                TypeManagerTypeMiFare(coupler);
                            
                        }
                        else
                        {
                            TypeManagerTypeMiFare(coupler);
                        }
                    }
                    break;

                case EScriptCommandType.ScriptContactLessTypeNfcTag1Command:
                    {
                        if (!forceType)
                        {
                            if (CPersistentContext.NativeLastClTypeVar != EClCardType.NFC.Name())
                                TypeManagerTypeNfcTag1(coupler);

                        }
                        else
                        {
                            TypeManagerTypeNfcTag1(coupler);
                        }
                    }
                    break;

                case EScriptCommandType.ScriptContactLessTypeVicinityCommand:
                    {
                        if (!forceType)
                        {
                            if (CPersistentContext.NativeLastClTypeVar != EClCardType.ISOPCDA.Name())
                                TypeManagerTypeVicinity(coupler);

                        }
                        else
                        {
                            TypeManagerTypeVicinity(coupler);
                        }
                    }
                    break;

                case EScriptCommandType.ScriptContactLessTypeFelicaCommand:
                    {
                        if (!forceType)
                        {
                            // Felica-type commands accept PICOPASS, ISOPCDF or FELICA as already
                            // selected. TypeManagerTypeFelica records PICOPASS, so a second Felica
                            // command skips selection.
                            if (CPersistentContext.NativeLastClTypeVar != EClCardType.PICOPASS.Name() && CPersistentContext.NativeLastClTypeVar !=  EClCardType.ISOPCDF.Name() && CPersistentContext.NativeLastClTypeVar !=  EClCardType.FELICA.Name())
                                TypeManagerTypeFelica(coupler);
                        }
                        else
                        {
                            TypeManagerTypeFelica(coupler);
                        }
                    }
                    break;
            }

            CPersistentContext.ForceClType = false;
        }



        /// <summary>
        /// ProtocolErrorManagement is read before selection, and a failed read counts as 1. The
        /// frame waiting time from the TYPE_A config is applied only when TYPE_A_USE_FWT is 1.
        /// After SelectCardType the type name is recorded for the skip check, and a saved value of
        /// 0 is written back; a nonzero or unreadable value is not written.
        /// </summary>
        void TypeManagerTypeA(ICoupler coupler)
        {
            int pErrorManagement=0;

            MPSDK.Protocol.IR14443_TypeA _TypeAProtocol = (MPSDK.Protocol.IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.TYPE_A);

            var _coupler = coupler.GetConfigInterface(MPSDK.Config.EConfigInterface.TYPE_A_CONFIG_FWT);
            int useFWT = _coupler.GetPhysicalParameter(MPSDK.Config.EPhysicalParameter.TYPE_A_USE_FWT).ActualValue;

            try
            {
                pErrorManagement = _TypeAProtocol.ProtocolErrorManagement;
            }
            catch 
            {
                pErrorManagement = 1;
            }

            if (useFWT == 1)
            {
                int fwtValue = _coupler.GetPhysicalParameter(MPSDK.Config.EPhysicalParameter.TYPE_A).ActualValue;
                _TypeAProtocol.SetFrameWaitingTime(fwtValue);
            }


            _TypeAProtocol.SelectCardType(EClCardType.TYPE_A);

            CPersistentContext.NativeLastClTypeVar = EClCardType.TYPE_A.Name();

            if (pErrorManagement == 0)
            {
              _TypeAProtocol.ProtocolErrorManagement = pErrorManagement;
            }

        }

        /// <summary>
        /// Same steps as Type A, using the TYPE_B config values but still the TYPE_A protocol
        /// interface. Here the frame waiting time is applied before error management is read.
        /// </summary>
        void TypeManagerTypeB(ICoupler coupler)
        {
            int pErrorManagement = 0;

            MPSDK.Protocol.IR14443_TypeA _TypeAProtocol = (MPSDK.Protocol.IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.TYPE_A);

            var _coupler = coupler.GetConfigInterface(MPSDK.Config.EConfigInterface.TYPE_B_CONFIG_FWT);
            int useFWT = _coupler.GetPhysicalParameter(MPSDK.Config.EPhysicalParameter.TYPE_B_USE_FWT).ActualValue;
            if (useFWT == 1)
            {
                int fwtValue = _coupler.GetPhysicalParameter(MPSDK.Config.EPhysicalParameter.TYPE_B).ActualValue;
                _TypeAProtocol.SetFrameWaitingTime(fwtValue);
            }

            try
            {
                pErrorManagement = _TypeAProtocol.ProtocolErrorManagement;
            }
            catch
            {
                pErrorManagement = 1;
            }

            _TypeAProtocol.SelectCardType(EClCardType.TYPE_B);

            CPersistentContext.NativeLastClTypeVar = EClCardType.TYPE_B.Name();

            if (pErrorManagement == 0)
            {
                _TypeAProtocol.ProtocolErrorManagement = pErrorManagement;
            }

        }

        /// <summary>
        /// Mifare, NFC Tag 1 and vicinity selection follow the Type A steps without any frame
        /// waiting time setting.
        /// </summary>
        void TypeManagerTypeMiFare(ICoupler coupler)
        {
            int pErrorManagement = 0;

            MPSDK.Protocol.IR14443_TypeA _TypeAProtocol = (MPSDK.Protocol.IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.TYPE_A);

            try
            {
                pErrorManagement = _TypeAProtocol.ProtocolErrorManagement;
            }
            catch
            {
                pErrorManagement = 1;
            }

            _TypeAProtocol.SelectCardType(EClCardType.MIFARE);

            CPersistentContext.NativeLastClTypeVar = EClCardType.MIFARE.Name();

            if (pErrorManagement == 0)
            {
                _TypeAProtocol.ProtocolErrorManagement = pErrorManagement;
            }

        }

        void TypeManagerTypeNfcTag1(ICoupler coupler)
        {
            int pErrorManagement = 0;

            MPSDK.Protocol.IR14443_TypeA _TypeAProtocol = (MPSDK.Protocol.IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.TYPE_A);

            try
            {
                pErrorManagement = _TypeAProtocol.ProtocolErrorManagement;
            }
            catch
            {
                pErrorManagement = 1;
            }

            _TypeAProtocol.SelectCardType(EClCardType.NFC);

            CPersistentContext.NativeLastClTypeVar = EClCardType.NFC.Name();

            if (pErrorManagement == 0)
            {
                _TypeAProtocol.ProtocolErrorManagement = pErrorManagement;
            }

        }
        /// <summary>
        /// Vicinity commands select and record ISOPCDA.
        /// </summary>
        void TypeManagerTypeVicinity(ICoupler coupler)
        {
            int pErrorManagement = 0;

            MPSDK.Protocol.IR14443_TypeA _TypeAProtocol = (MPSDK.Protocol.IR14443_TypeA)(coupler.GetProtocolInterface(EProtocolInterface.TYPE_A));

            try
            {
                pErrorManagement = _TypeAProtocol.ProtocolErrorManagement;
            }
            catch
            {
                pErrorManagement = 1;
            }

            _TypeAProtocol.SelectCardType(EClCardType.ISOPCDA);

            CPersistentContext.NativeLastClTypeVar = EClCardType.ISOPCDA.Name();

            if (pErrorManagement == 0)
            {
                _TypeAProtocol.ProtocolErrorManagement = pErrorManagement;
            }

        }
        /// <summary>
        /// Goes through the TYPE_F protocol interface with no error management save and restore,
        /// and always selects and records PICOPASS, which the Felica skip check accepts.
        /// </summary>
        void TypeManagerTypeFelica(ICoupler coupler)
        {
            IR14443 coupl = (IR14443)(coupler.GetProtocolInterface(EProtocolInterface.TYPE_F));
            coupl.SelectCardType(EClCardType.PICOPASS);
            CPersistentContext.NativeLastClTypeVar = EClCardType.PICOPASS.Name();
        }

        /// <summary>
        /// When this returns false for a non-null coupler, GlobalExecuteNative records a
        /// NotSupportedException naming the command and the coupler instead of running it.
        /// </summary>
        public abstract bool Exists(ICoupler coupler);

        /// <summary>
        /// Subclasses use this to add a multi-line response to Result. Null is ignored. The split
        /// uses the whole NewLine string and drops empty entries, so where NewLine is "\r\n",
        /// "a\r\n\r\nb" adds only "a" and "b".
        /// </summary>
        protected void AddResultMultipleLines(string response)
        {
            if (response == null) return;
            var lines = response.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                Result.AppendLine(line);
            }
        }

    }
}
