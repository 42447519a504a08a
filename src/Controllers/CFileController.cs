/*
 * Reads and writes command scripts and project settings as XML, and runs the commands of a script
 * file straight from disk. Saving writes a root element holding the version, the loop count and
 * the stop-on-error flag. Inside it, each command goes in a Command element that carries the
 * command's type name and the command's own XML. Loading reads the root's attributes into the
 * shared script model, then resolves each Command's type, falling back to renamed old names and a
 * short-name search in the list given to LoadAvailableScriptCommands. ReadCommand deserializes
 * each command and puts a comment in place of any it cannot load. Project saving writes every
 * script under a Script folder and then serializes the model; project loading rebuilds the file
 * list and loads each script back through LoadScriptFile. The model given to the constructor is
 * shared state that all of these read and update, including its recent-files list.
 */
namespace LanraRa.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    using LanraRa.BusinessObjects;
    using LanraRa.Converter;
    using LanraRa.Messages;
    using LanraRa.Resources;
    using LanraRa.ScriptCommand;
    using LanraRa.ScriptCommand.Bases;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.Miscellaneous;
    using LanraRa.ScriptCommand.Miscellaneous.R14443;
    using LanraRa.ScriptCommand.R14443;
    using LanraRa.ScriptCommand.R14443.FeliCa.Configure;
    using LanraRa.ScriptCommand.R14443.TypeA;
    using LanraRa.ScriptCommand.R14443.TypeA.Configure;
    using LanraRa.ScriptCommand.R14443.TypeB;
    using LanraRa.ScriptCommand.R14443.TypeB.Configure;
    using LanraRa.ScriptCommand.RfPerturbation.AddPerturbation;
    using LanraRa.ScriptCommand.Sequencer.Contactless;

    using MPSDK;
    using MPSDK.MPCom.Enumeration.ContactLess;
    using MPSDK.Tools;

    using MPModel.Resources;
    using MPModel.Tools;
    using MPModel.Tools.Wpf;

    using GalaSoft.MvvmLight.Messaging;

    using Directory = Alphaleonis.Win32.Filesystem.Directory;
    using File = Alphaleonis.Win32.Filesystem.File;
    using Path = Alphaleonis.Win32.Filesystem.Path;

    /// <summary>
    /// this class contains file io methods
    /// </summary>
    public class CFileController
    {
        #region attribute
        /// <summary>
        /// Store available commands
        /// </summary>
        private IEnumerable<Type> _availableScriptCommands = new List<Type>();

        /// <summary>
        /// Store script model
        /// </summary>
        private readonly CScriptModel _model;
        #endregion attribute

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CFileController"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public CFileController(CScriptModel model)
        {
            _model = model;
            // Sends a FileControllerMessage carrying the ShmooXTag and ShmooYTag strings, each
            // ending in a carriage return, to the default messenger's recipients as soon as a
            // controller is built.
            Messenger.Default.Send(new FileControllerMessage(string.Empty) { ShmooXTag = "#SHMOO_X\r", ShmooYTag = "#SHMOO_Y\r" });
        }
        #endregion Constructor

        #region method
        /// <summary>
        /// Saves the script file.
        /// </summary>
        /// <param name="commandList">The command list.</param>
        /// <param name="filePath">The file path.</param>
        /// <exception cref="Exception">throw the exception happened when save .mprscript file</exception>
        public bool SaveScriptFile(IEnumerable<IScriptCommand> commandList, string filePath)
        {
            // Serializers are cached by concrete command type for this call only, so a script with
            // many commands of one type builds its XmlSerializer once.
            var dic = new Dictionary<Type, XmlSerializer>();
            try
            {
                // Fragment conformance with the declaration omitted gives a root element with no
                // prolog; the output is indented UTF-8, and the loaders read it with the same
                // conformance level.
                var setting = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment, Indent = true, Encoding = System.Text.Encoding.UTF8 };
                // FileMode.Create replaces any existing file at filePath from its first byte.
                using (var stream = File.Open(filePath, FileMode.Create))
                using (var writer = XmlWriter.Create(stream, setting))
                {
                    writer.WriteStartElement("LanraRa");
                    // The loaders in this class do not read the Version attribute back; only the
                    // loop count and stop flag are restored from the root.
                    writer.WriteAttributeString("Version", CPersistentContext.ScriptVersion);
                    writer.WriteAttributeString("NbLoop", _model.LoopNb.ToString());
                    // bool.ToString gives True or False, which bool.Parse reads back when the
                    // script is loaded.
                    writer.WriteAttributeString("StopOnError", _model.StopOnError.ToString());

                    foreach (IScriptCommand command in commandList)
                    {
                        try
                        {
                            IScriptCommand realCommand;
                            // A comment that stands in for a replaced command is saved as that
                            // command. A command turned into a comment on load because the coupler
                            // does not support it is therefore written back in its original form.
                            var commentCommand = command as CComment;
                            if (commentCommand != null && commentCommand.CurrentReplacedCommand != null)
                            {
                                realCommand = commentCommand.CurrentReplacedCommand;
                            }
                            else
                            {
                                realCommand = command;
                            }
                            // The Command element is written apart and copied to the file once
                            // whole, so a command that fails leaves no element open around the next.
                            var commandXml = new XDocument();
                            var commandWriter = commandXml.CreateWriter();
                            commandWriter.WriteStartElement("Command");
                            Type type = realCommand.GetType();
                            // The assembly-qualified name lets Type.GetType resolve the type on
                            // load without the name fallback. Its Version part is what ReadCommand
                            // takes as the saved version for CommandSpecificProcessing.
                            commandWriter.WriteAttributeString("Type", type.AssemblyQualifiedName);
                            if (!dic.ContainsKey(type))
                            {
                                dic[type] = new XmlSerializer(type);
                            }
                            // The serializer writes the command's own element inside Command. An
                            // InvalidOperationException from it is caught below, and that command
                            // is left out of the file.
                            dic[type].Serialize(commandWriter, realCommand);
                            commandWriter.WriteFullEndElement();
                            commandWriter.Close();
                            commandXml.Root.WriteTo(writer);
                        }
                        catch (InvalidOperationException e)
                        {
                            CFileTools.TraceError(e);

                            // The error is traced and shown, and the loop goes on with the next
                            // command. The saved file then lacks only the failing command, and the
                            // method still returns true.
                            MessageBoxTools.ShowModal("Error while saving script file \"" + filePath + "\" !\n\n" + ScriptStringResources.XmlError + " : \nCommand " + command.GetType() + " has a wrong format.", "Script error", EModalMessageBoxButton.Ok, System.Windows.MessageBoxImage.Hand);
                        }
                    }

                    // Closes the root element opened before the loop.
                    writer.WriteFullEndElement();
                }
            }
            catch (Exception e)
            {
                // Other failures, such as the file not opening, are traced and rethrown, so the
                // method either returns true or throws.
                CFileTools.TraceError(e);
                throw;
            }
            return true;
        }

        /// <summary>
        /// Saves the script file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="filename">The filename.</param>
        /// <exception cref="Exception">Exception happened during saving script file.</exception>
        public bool SaveScriptFile(CScriptFile file, string filename)
        {
            try
            {
                var setting = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment, Indent = true, Encoding = System.Text.Encoding.UTF8 };
                using (var stream = File.Open(filename, FileMode.Create))
                using (var writer = XmlWriter.Create(stream, setting))
                {
                    writer.WriteStartElement("LanraRa");
                    writer.WriteAttributeString("Version", CPersistentContext.ScriptVersion);
                    // Here the loop count is written with the invariant culture.
                    writer.WriteAttributeString("NbLoop", _model.LoopNb.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("StopOnError", _model.StopOnError.ToString());

                    foreach (IScriptCommand command in file.Script.CommandList)
                    {
                        try
                        {
                            IScriptCommand realCommand;
                            var commentCommand = command as CComment;
                            if (commentCommand != null && commentCommand.CurrentReplacedCommand != null)
                            {
                                realCommand = commentCommand.CurrentReplacedCommand;
                            }
                            else
                            {
                                realCommand = command;
                            }
                            // As in the other overload, the Command element is built apart and
                            // copied to the file only once complete.
                            var commandXml = new XDocument();
                            var commandWriter = commandXml.CreateWriter();
                            commandWriter.WriteStartElement("Command");
                            Type type = realCommand.GetType();
                            // This overload writes Type.FullName without an assembly name. On
                            // load, Type.GetType finds such a name only in the calling assembly or
                            // the core library; otherwise ReadCommand uses the name mapping and
                            // short-name search. Such a name carries no Version part, so the saved
                            // version read back is empty.
                            commandWriter.WriteAttributeString("Type", type.FullName);
                            // A new serializer is built for every command here; the other overload
                            // keeps them per type.
                            var serializer = new XmlSerializer(type);
                            serializer.Serialize(commandWriter, realCommand);
                            commandWriter.WriteFullEndElement();
                            commandWriter.Close();
                            commandXml.Root.WriteTo(writer);
                        }
                        catch (InvalidOperationException e)
                        {
                            CFileTools.TraceError(e);
                            MessageBoxTools.ShowModal("Error while saving script file \"" + filename + "\" !\n\n" + ScriptStringResources.XmlError + " : \nCommand " + command.GetType() + " has a wrong format.", "Script error", EModalMessageBoxButton.Ok, System.Windows.MessageBoxImage.Hand);
                        }
                    }

                    writer.WriteFullEndElement();
                    // The script takes the new name and counts as saved. When LoadScriptFile
                    // writes its temporary backup, this renames the script to the temp file until
                    // that method sets or restores the name.
                    file.Filename = filename;
                    file.IsFilenameDefined = true;
                    file.Saved = true;
                    // Names ending in .tmp are kept out of the recent-files list.
                    if (!file.Filename.EndsWith(".tmp"))
                    {
                        _model.RecentFiles.AddRecentItem(file.Filename);
                    }
                }
            }
            catch (Exception e)
            {
                CFileTools.TraceError(e);
                throw;
            }
            return true;
        }

        /// <summary>
        /// Loads the script file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="filename">The filename.</param>
        public bool LoadScriptFile(CScriptFile file, string filename)
        {
            // A .stim file is first converted by CScriptConverter, and the result is then loaded
            // from the same path with .stim replaced by .lanrara.
            if (filename.EndsWith(".stim"))
            {
                bool result = CScriptConverter.ConvertScript(filename);
                if (!result)
                {
                    // When conversion fails, its log is shown if there is one, and false is
                    // returned before the current script is touched.
                    if (CScriptConverter.GetLog() != null)
                    {
                        MessageBoxTools.ShowModal("Error while converting .stim file : " + CScriptConverter.GetLog(), "Error log", EModalMessageBoxButton.Ok, System.Windows.MessageBoxImage.Hand);
                    }
                    return false;
                }
                filename = filename.Replace(".stim", ".lanrara");
            }
            // Passing true makes a failed load put the current script back from a temporary copy.
            return LoadScriptFile(file, filename, true);
        }

        /// <summary>
        /// Loads the available script commands.
        /// </summary>
        /// <param name="commands">The commands.</param>
        public void LoadAvailableScriptCommands(IEnumerable<Type> commands)
        {
            // The given list replaces the previous one. SearchInAvailbaleScriptsCommands matches
            // short type names against it; while it is still the empty initial list, that search
            // finds nothing.
            _availableScriptCommands = commands;
        }

        /// <summary>
        /// Loads the script file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        /// <exception cref="ApplicationException">The Xml document is not a script file.</exception>
        public IEnumerable<IScriptCommand> LoadScriptFile(string fileName)
        {
            // Returns the commands read, without putting them into any script. Errors are reported
            // through messages rather than thrown, so a failed load still returns whatever was
            // read before the error.
            var commandList = new List<IScriptCommand>();
            // The path is added to the recent list before reading and removed again in finally if
            // the load does not complete.
            _model.RecentFiles.AddRecentItem(fileName);
            bool ok = false;
            string tempFile = string.Empty;
            try
            {
                var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };

                using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
                using (var reader = XmlReader.Create(stream, settings))
                {
                    // ReadToFollowing skips anything before the root element. A file without it
                    // throws the ApplicationException below, which the general catch turns into a
                    // ScriptErrorLoadingMessage.
                    if (reader.ReadToFollowing("LanraRa"))
                    {
                        string numberOfLoops = reader.GetAttribute("NbLoop");
                        string stopOnError = reader.GetAttribute("StopOnError");

                        // A missing attribute leaves the model's value unchanged. A value that
                        // int.Parse or bool.Parse rejects throws and ends the load through the
                        // catch below.
                        if (!string.IsNullOrEmpty(numberOfLoops))
                        {
                            _model.LoopNb = int.Parse(numberOfLoops);
                        }

                        if (!string.IsNullOrEmpty(stopOnError))
                        {
                            _model.StopOnError = bool.Parse(stopOnError);
                        }

                        // ReadToDescendant leaves the reader on the first Command; a root with no
                        // Command yields an empty list.
                        if (reader.ReadToDescendant("Command"))
                        {
                            bool fleg;
                            do
                            {
                                bool stop;
                                bool isOk = ReadCommand(reader, commandList, out ok, out stop);
                                // The reader always moves on to the next Command, also after an
                                // unreadable one, which ReadCommand has replaced by a comment.
                                fleg = reader.ReadToNextSibling("Command");
                            }
                            while (fleg);
                        }
                    }
                    else
                    {
                        const string exceptionContent = "The Xml document is not a script file.";
                        throw new ApplicationException(exceptionContent);
                    }

                    // Reached only when no exception escaped the reading, so ok set here marks a
                    // complete load for the finally block.
                    ok = true;
                }
            }
            catch (IOException ioException)
            {
                // IO errors and all other errors are traced and sent as a
                // ScriptErrorLoadingMessage carrying the exception text; neither is rethrown.
                CFileTools.TraceError(ioException);
                ok = false;
                Messenger.Default.Send(new ScriptErrorLoadingMessage { Content = ioException.Message });
            }
            catch (Exception e)
            {
                CFileTools.TraceError(e);
                ok = false;
                Messenger.Default.Send(new ScriptErrorLoadingMessage { Content = e.Message });
            }
            finally
            {
                if (!ok && _model.RecentFiles != null)
                {
                    _model.RecentFiles.Remove(fileName);
                }

                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }

            return commandList;
        }

        /// <summary>
        /// Loads the script file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="filename">The filename.</param>
        /// <param name="reloadPreviousIfError">if set to <c>true</c> [reload previous if error].</param>
        public bool LoadScriptFile(CScriptFile file, string filename, bool reloadPreviousIfError)
        {
            // A null file or script returns false at once, with no backup saved and the recent
            // list untouched.
            if (file == null || file.Script == null)
            {
                return false;
            }

            // ok starts false, so any exception before the end of the read counts as a failed
            // load.
            bool ok = false;

            string tempFile = string.Empty;
            string oldFileName = string.Empty;
            bool oldSaved = false;
            bool oldIsFilenameDefined = false;

            try
            {
                // The current script is first written to a temp file so it can be restored if the
                // new file fails to load; the file name and saved state are kept because reloading
                // from the temp file would otherwise give the script the temp file's.
                if (reloadPreviousIfError)
                {
                    tempFile = TempFileTools.GetTempFileName();
                    oldFileName = file.Filename;
                    oldSaved = file.Saved;
                    oldIsFilenameDefined = file.IsFilenameDefined;
                    // SaveScriptFile renames the script to the temp path and may throw. Such an
                    // exception leaves this method after the finally below has deleted any temp
                    // file.
                    SaveScriptFile(file, tempFile);
                }

                // Commands collect in a new list and replace the script's list only once reading
                // ends without an exception, so a failed load leaves the current commands in
                // place.
                var commandList = new List<IScriptCommand>();
                try
                {
                    var settings = new XmlReaderSettings();
                    // OpenOrCreate means a missing path gives an empty file, which has no LanraRa
                    // element and so ends in the "not a script file" error and the reload of the
                    // previous script.
                    using (var stream = File.Open(filename, FileMode.OpenOrCreate))
                    using (var reader = XmlReader.Create(stream, settings))
                    {
                        settings.ConformanceLevel = ConformanceLevel.Fragment;

                        if (reader.ReadToFollowing("LanraRa"))
                        {
                            string numberOfLoops = reader.GetAttribute("NbLoop");
                            string stopOnError = reader.GetAttribute("StopOnError");

                            if (!string.IsNullOrEmpty(numberOfLoops))
                            {
                                _model.LoopNb = int.Parse(numberOfLoops);
                            }

                            if (!string.IsNullOrEmpty(stopOnError))
                            {
                                _model.StopOnError = bool.Parse(stopOnError);
                            }

                            if (reader.ReadToDescendant("Command"))
                            {
                                bool fleg;
                                do
                                {
                                    bool stop;
                                    // Each call overwrites ok with that command's result; the
                                    // assignment after the loop sets it to true for any read that
                                    // gets that far.
                                    bool isOk = ReadCommand(reader, commandList, out ok, out stop);
                                    // ReadCommand sets stop after a command that could not be
                                    // deserialized or that the coupler does not support. The
                                    // commands read so far, including the comment it added, are
                                    // still installed below.
                                    if (stop)
                                    {
                                        break;
                                    }
                                    // The reader always moves on to the next Command, also after
                                    // an unreadable one, which ReadCommand has replaced by a
                                    // comment.
                                    fleg = reader.ReadToNextSibling("Command");
                                }
                                while (fleg);
                            }
                        }
                        else
                        {
                            throw new ApplicationException("The Xml document is not a script file.");
                        }

                        file.Script.SetCommandList(commandList);
                        file.Filename = filename;
                        file.Saved = true;
                        file.IsFilenameDefined = true;

                        // A reload from the temp backup also runs this and ends with the temp
                        // name. That name is kept off the recent list here, and the caller then
                        // replaces it with the restored old name.
                        if (!file.Filename.EndsWith(".tmp"))
                        {
                            _model.RecentFiles.AddRecentItem(file.Filename);
                        }
                        ok = true;
                    }
                }
                catch (IOException e)
                {
                    // Load errors are traced and shown in a modal box unless the application runs
                    // in server mode. They are not rethrown, so the return value is the only sign
                    // of failure.
                    CFileTools.TraceError(e);
                    ok = false;
                    if (!CPersistentContext.IsServerMode)
                    {
                        MessageBoxTools.ShowModal(e.Message, "File load error", EModalMessageBoxButton.Ok, System.Windows.MessageBoxImage.Hand);
                    }
                }
                catch (Exception e)
                {
                    CFileTools.TraceError(e);
                    ok = false;
                    if (!CPersistentContext.IsServerMode)
                    {
                        MessageBoxTools.ShowModal(e.Message, "File load error", EModalMessageBoxButton.Ok, System.Windows.MessageBoxImage.Hand);
                    }
                }
                finally
                {
                    // Any recent-list entry for the failed name is removed, including one left
                    // from an earlier successful load of it.
                    if (!ok && _model.RecentFiles != null)
                    {
                        _model.RecentFiles.Remove(filename);
                    }
                }
                try
                {
                    if (!ok)
                    {
                        if (reloadPreviousIfError)
                        {
                            // The backup is reloaded with reloadPreviousIfError false, so that
                            // reload makes no backup of its own. The name and flags taken before
                            // the backup are then put back; errors from this restore do not reach
                            // the caller.
                            LoadScriptFile(file, tempFile, false);
                            file.Filename = oldFileName;
                            file.Saved = oldSaved;
                            file.IsFilenameDefined = oldIsFilenameDefined;
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
            finally
            {
                // The backup, when one was made, is deleted on every path, including when saving
                // it or reloading from it throws.
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
            // True only when the requested file loaded; a load that fell back to the backup still
            // returns false.
            return ok;
        }

        /// <summary>
        /// Commands the specific processing.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="fromMpm2">if set to <c>true</c> [from MPM2].</param>
        /// <param name="commandList">The command list.</param>
        /// <param name="version">The version the command was saved with.</param>
        private IScriptCommand CommandSpecificProcessing(IScriptCommand command, bool fromMpm2, List<IScriptCommand> commandList, string version)
        {
            // For a command whose type was found through the name fallback, a CRTempo takes its
            // Tempo from its Timeout value.
            if (fromMpm2)
            {
                var tempoCommand = command as CRTempo;
                if (tempoCommand != null)
                {
                    tempoCommand.Tempo = tempoCommand.Timeout;
                }
            }

            var abstractCommand = command as CAbstractCommand;

            // For these Type A commands, AddSelectCardType checks the list read so far. If it asks
            // for a reset and the command is not commented, a CR14443_ResetParameters for Type A,
            // flagged ForceAdded, is appended. Because ReadCommand adds the command only after
            // this, the reset comes right before it.
            if (command is CR14443_A_SParameters || command is CR14443_A_SendFrame || command is CR14443_A_Deselect || command is CR14443_A_ExchangeCommand || command is CR14443_A_SelectDataRate)
            {
                if (AddSelectCardType(commandList, EScriptCommandType.ScriptContactLessTypeACommand, EClCardType.TYPE_A_ISO14443_3A) && !command.Commented)
                {
                    commandList.Add(new CR14443_ResetParameters { ClCardType = CContactLessEFactory.TYPE_A, ForceAdded = true });
                }

                // Each of the three card-type branches returns the result of CloneWithoutType
                // instead of the deserialized command. It also skips the version and perturbation
                // adjustments further down.
                return abstractCommand.CloneWithoutType();
            }

            // Same handling for the Type B commands, with a forced Type B reset.
            if (command is CR14443_B_SParameters || command is CR14443_B_SendFrame || command is CR14443_B_ExchangeCommand || command is CR14443_B_Deselect || command is CR14443_B_SelectDataRate)
            {
                if (AddSelectCardType(commandList, EScriptCommandType.ScriptContactLessTypeBCommand, EClCardType.TYPE_B_ISO14443_3B) && !command.Commented)
                {
                    commandList.Add(new CR14443_ResetParameters { ClCardType = CContactLessEFactory.TYPE_B, ForceAdded = true });
                }

                return abstractCommand.CloneWithoutType();
            }

            // Same handling for the FeliCa commands, with a forced FeliCa reset.
            if (command is CR14443_F_ExchangeCommand || command is CR14443_F_SelectDataRate)
            {
                if (AddSelectCardType(commandList, EScriptCommandType.ScriptContactLessTypeFelicaCommand, EClCardType.TYPE_FELICA) && !command.Commented)
                {
                    commandList.Add(new CR14443_ResetParameters
                    {
                        ClCardType = CContactLessEFactory.TYPE_Felica,
                        ForceAdded = true
                    });
                }

                return abstractCommand.CloneWithoutType();
            }

            if (command is CSeqCl_PowerOn && CVersionComparer.CompareCouplerDriverVersion(version, "3.4.0.0") > 0)
            {
                CSeqCl_PowerOn powerOnCommand = (CSeqCl_PowerOn)command;
                powerOnCommand.Tempo = 0;
            }

            // Both perturbation types are handled through AddRfPerturbationCommand. Zero
            // occurrences without the infinite flag is read as infinite. For example, Occurences 0
            // and InfiniteOccurrence false become Int32.MaxValue and true, while Occurences 5
            // stays 5.
            if (command is RfModulation || command is SinusoidalRfAddition)
            {
                var addRfPerturbationCommand = (AddRfPerturbationCommand)command;
                if (addRfPerturbationCommand.Occurences == 0 && !addRfPerturbationCommand.InfiniteOccurrence)
                {
                    addRfPerturbationCommand.Occurences = Int32.MaxValue;
                    addRfPerturbationCommand.InfiniteOccurrence = true;
                }
            }

            return command;
        }

        /// <summary>
        /// Adds the select card type.
        /// </summary>
        /// <param name="commandList">The command list.</param>
        /// <param name="commandType">Type of the command.</param>
        /// <param name="cardTypeCommand">The card type command.</param>
        /// <returns>
        /// <c>true</c> if [contains command find] [the specified command list]; otherwise, <c>false</c>.
        /// </returns>
        private bool AddSelectCardType(List<IScriptCommand> commandList, EScriptCommandType commandType, EClCardType cardTypeCommand)
        {
            // Walks the list backwards from the most recent command. The first reset or typed
            // command that decides the case sets the answer, and true tells the caller to add a
            // forced reset.
            for (int i = commandList.Count - 1; i >= 0; i--)
            {
                var abstractCommand = commandList[i] as CAbstractCommand;
                if (abstractCommand != null)
                {
                    var scriptCommandType = abstractCommand.ScriptCommandType;

                    var resetParameters = abstractCommand as CR14443_ResetParameters;
                    if (resetParameters != null)
                    {
                        // A reset the user wrote, or a forced reset for this same card type, means
                        // no new reset is added. A forced reset for another card type does not
                        // decide by itself; its ScriptCommandType is checked next, like any other
                        // command.
                        if (!resetParameters.ForceAdded || resetParameters.ForceAdded && resetParameters.ClCardType.CardType == cardTypeCommand)
                        {
                            return false;
                        }
                    }

                    // Commands typed None or as generic contactless say nothing about the card
                    // type and are passed over. The nearest other typed command decides: the same
                    // type gives false, any other gives true. For example, a Type A command after
                    // a Type B exchange meets the Type B command first, so true is returned and a
                    // Type A reset is added.
                    if (scriptCommandType != EScriptCommandType.None && scriptCommandType != EScriptCommandType.ScriptContactLessCommand)
                    {
                        if (scriptCommandType == commandType)
                        {
                            return false;
                        }

                        if (scriptCommandType != commandType)
                        {
                            return true;
                        }
                    }
                }
            }

            // An empty list, or one with no reset or typed command, also gives true, so the first
            // card-typed command of a script gets a forced reset.
            return true;
        }

        /// <summary>
        /// Reads the command.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="commandList">The command list.</param>
        /// <param name="isOk">if set to <c>true</c> [is ok].</param>
        /// <param name="stop">if set to <c>true</c> [stop].</param>
        /// <returns></returns>
        private bool ReadCommand(XmlReader reader, List<IScriptCommand> commandList, out bool isOk, out bool stop)
        {
            // Three results come out: the return value continueLoad, isOk for whether this command
            // was read, and stop, which is set when deserialization or the coupler check fails.
            var continueLoad = true;
            isOk = true;
            stop = false;

            string typeName = reader.GetAttribute("Type");

            // A Command without a Type attribute adds nothing to the list and is reported as not
            // ok; loading may go on.
            if (string.IsNullOrEmpty(typeName))
            {
                isOk = false;
                return true;
            }
            
            // With throwOnError false, a name that cannot be resolved gives null, which leads to
            // the name mapping below.
            Type type = Type.GetType(typeName, throwOnError:false);
            bool isMpm2Type = false;
            if (type == null)
            {
                string errorTypeName = typeName;
                // The name is first mapped by ConvertMPM2ToMPM3 and then looked up by its short
                // name among the available commands. For example, the old full name ending in
                // R14443.CR14443_SelectType becomes CR14443_ResetParameters, which matches an
                // available type with that short name.
                typeName = ConvertMPM2ToMPM3(typeName);
                typeName = SearchInAvailbaleScriptsCommands(typeName);
                // With no match, a comment holding the error takes the command's place, and true
                // lets loading continue.
                if (string.IsNullOrEmpty(typeName))
                {
                    isOk = false;
                    string msg = string.Format("Unable to load command : {0}", errorTypeName);
                    Messenger.Default.Send(new ScriptErrorLoadingMessage { Content = msg });
                    commandList.Add(new CComment { Comment = msg });
                    return true;
                }
                // isMpm2Type marks a command found through this fallback for
                // CommandSpecificProcessing.
                isMpm2Type = true;
                type = Type.GetType(typeName, throwOnError:false);
            }

            // A resolved type that is not an IScriptCommand is treated as unknown below.
            if (type != null && !typeof(IScriptCommand).IsAssignableFrom(type))
            {
                type = null;
            }

            IScriptCommand command = null;
            if (type != null)
            {
                XmlReader innerReader = null;
                try
                {
                    try
                    {
                        var serializer = new XmlSerializer(type);
                        // ReadSubtree confines reading to this Command element. When it is closed
                        // in finally, the outer reader is left on the Command's end tag, ready for
                        // the caller's ReadToNextSibling.
                        innerReader = reader.ReadSubtree();
                        string version = string.Empty;
                        if (!innerReader.IsEmptyElement)
                        {
                            // The first Read lands on the Command element itself, whose Type
                            // attribute is split at commas. The part starting with " Version", for
                            // example " Version=V", yields V as the saved version; a name without
                            // that part leaves the version empty.
                            innerReader.Read();
                            string typeAttribute = innerReader.GetAttribute("Type");
                            if (typeAttribute != null)
                            {
                                string versionPart = typeAttribute.Split(',').FirstOrDefault(part => part.StartsWith(" Version"));
                                if (versionPart != null)
                                {
                                    version = versionPart.Substring(versionPart.IndexOf('=') + 1);
                                }
                            }

                            // The next Read moves towards the command's own element. If it lands
                            // on a whitespace node, which has an empty name, one more Read steps
                            // past it so the serializer starts at the element.
                            innerReader.Read();
                            if (string.IsNullOrWhiteSpace(innerReader.Name))
                            {
                                innerReader.Read();
                            }
                        }

                        // ConvertXml reads that element into a document and renames three old
                        // element names before deserialization.
                        innerReader = ConvertXml(innerReader);
                        command = serializer.Deserialize(innerReader) as IScriptCommand;

                        // The command may be replaced by CommandSpecificProcessing, which can also
                        // append a reset to the list. Its name is then reset to DefaultName and
                        // its interface description refreshed.
                        command = CommandSpecificProcessing(command, isMpm2Type, commandList, version);
                        command.Name = command.DefaultName;
                        command.UpdateUserInterfaceDescription();

                        // When a coupler is set, a command that it reports as not existing raises
                        // NotSupportedException, which is handled below.
                        if (CScriptPlugin.Coupler != null && !command.Exists(CScriptPlugin.Coupler))
                        {
                            var notSupportedExceptionContent = "Command " + command.Name +
                                    " not valid for the " + CScriptPlugin.Coupler.Name + " coupler. Please verify if the firmware version is compatible with the command, or if a license is required.";
                            throw new NotSupportedException(notSupportedExceptionContent);
                        }

                        // Marks the command as coming from a file before it joins the list.
                        command.OpenedFromFile = true;
                        commandList.Add(command);
                    }
                    catch (InvalidOperationException e)
                    {
                        // XmlSerializer raises InvalidOperationException for XML it cannot map. A
                        // comment naming the type takes the command's place, stop is set, and the
                        // return value stays true.
                        stop = true;
                        string msg = string.Format("Unable to load command : {0}", type.Name);
                        CFileTools.TraceError(e);
                        Messenger.Default.Send(new ScriptErrorLoadingMessage { Content = msg });
                        commandList.Add(new CComment { Comment = msg });
                    }
                    catch (NotSupportedException e)
                    {
                        // An unsupported command becomes a comment that keeps the command in
                        // CurrentReplacedCommand, so SaveScriptFile writes it back out. Loading is
                        // told to stop, and false is returned.
                        isOk = false;
                        stop = true;
                        continueLoad = false;
                        CFileTools.TraceError(e);
                        Messenger.Default.Send(new ScriptErrorLoadingMessage { Content = e.Message });
                        commandList.Add(new CComment { Comment = e.Message, CurrentReplacedCommand = command });
                    }
                }
                finally
                {
                    if (innerReader != null)
                    {
                        innerReader.Close();
                    }
                }
            }
            else
            {
                // A type that still did not resolve after the fallback, or that is not a script
                // command, is reported as unknown; a comment holding its name is added, and false
                // is returned.
                isOk = false;
                continueLoad = false;
                string msg = "The following command is unknown :" + '\n' + typeName;
                Messenger.Default.Send(new ScriptErrorLoadingMessage { Content = msg });
                commandList.Add(new CComment { Comment = msg });
            }

            return continueLoad;
        }

        /// <summary>
        /// Converts the XML.
        /// </summary>
        /// <param name="innerReader">The inner reader.</param>
        /// <returns></returns>
        private XmlReader ConvertXml(XmlReader innerReader)
        {
            // Loads the whole command element into an XmlDocument. For three old root names it
            // rebuilds the XML from text with the new names; any other element is re-read from its
            // unchanged text.
            var doc = new XmlDocument();
            doc.Load(innerReader);
            // When no element was loaded, the reader passed in is handed back as it is.
            if (doc.DocumentElement == null)
            {
                return innerReader;
            }

            string innerXml;
            if (doc.DocumentElement.Name == "CRVicinityConfigure")
            {
                // String.Replace acts on the whole text, so every occurrence of the old name is
                // renamed, not just the element tags.
                innerXml = doc.InnerXml.Replace("CRVicinityConfigure", "CR15693_Configure");
            }
            else if (doc.DocumentElement.Name == "CRVicinityExchangeCmd")
            {
                innerXml = doc.InnerXml.Replace("CRVicinityExchangeCmd", "CR15693_ExchangeCmd");
            }
            else if (doc.DocumentElement.Name == "CR14443_SelectType")
            {
                // The old select-type element becomes a reset-parameters element, and its
                // card-type labels are rewritten in order; for example "Type A" becomes "ISO14443
                // Type A" and "Type Felica" becomes "FeliCa 212".
                innerXml = doc.InnerXml.Replace("CR14443_SelectType", "CR14443_ResetParameters")
                    .Replace("Type A", "ISO14443 Type A")
                    .Replace("Type B", "ISO14443 Type B")
                    .Replace("Type Felica", "FeliCa 212")
                    .Replace("Type Mifare", "Mifare")
                    .Replace("Type Vicinity", "ISO15693")
                    .Replace("Type NFC Tag Type 1", "NFC Tag Type 1");
            }
            else
            {
                innerXml = doc.InnerXml;
            }

            // A fresh text reader over the rewritten XML is what the serializer then reads from.
            innerReader = new XmlTextReader(new StringReader(innerXml));
            return innerReader;
        }

        /// <summary>
        /// Converts an MPM2 command type name to its MPM3 equivalent.
        /// </summary>
        /// <param name="typeName">The type name.</param>
        /// <returns>The converted type name.</returns>
        private string ConvertMPM2ToMPM3(string typeName)
        {
            // Maps three exact old full names to bare class names and strips the letter from old A
            // and B SParameters names. For example, "X.R14443.TypeA.CR14443_A_SParameters" becomes
            // "X.R14443.CR14443_SParameters". Any other name passes through unchanged to the
            // short-name search.
            if (string.IsNullOrWhiteSpace(typeName))
            {
                return typeName;
            }

            if (typeName == "MPManager.LanraRa.ScriptCommand.R14443.CRVicinityConfigure")
            {
                typeName = "CR15693_Configure";
            }
            else if (typeName == "MPManager.LanraRa.ScriptCommand.RNFC.CRVicinityExchangeCmd")
            {
                typeName = "CR15693_ExchangeCmd";
            }
            else if (typeName == "MPManager.LanraRa.ScriptCommand.R14443.CR14443_SelectType")
            {
                typeName = "CR14443_ResetParameters";
            }
            else if (typeName.Contains("CR14443_A_SParameters"))
            {
                typeName = typeName.Replace("_A_", "_").Replace(".TypeA", "");
            }
            else if (typeName.Contains("CR14443_B_SParameters"))
            {
                typeName = typeName.Replace("_B_", "_").Replace(".TypeB", "");
            }

            return typeName;
        }

        /// <summary>
        /// Searches the available script commands for a type with the given short name.
        /// </summary>
        /// <param name="typeName">The type name.</param>
        /// <returns>The assembly qualified name of the found command, or an empty string.</returns>
        private string SearchInAvailbaleScriptsCommands(string typeName)
        {
            // Takes the text before the first comma, then the part after its last dot, and matches
            // it exactly against the available command types. For example, "A.B.CR15693_Configure,
            // Asm" is looked up as "CR15693_Configure".
            string result = string.Empty;
            if (string.IsNullOrWhiteSpace(typeName))
            {
                return result;
            }

            string fullName = typeName.Split(new[] { "," }, StringSplitOptions.None).FirstOrDefault();
            if (fullName != null)
            {
                string shortName = fullName.Split(new[] { "." }, StringSplitOptions.None).LastOrDefault();
                // When no type matches, FirstOrDefault gives null, and the caller treats null and
                // empty alike as not found.
                result = _availableScriptCommands
                    .Where(type => type.Name.Equals(shortName))
                    .Select(type => type.AssemblyQualifiedName)
                    .FirstOrDefault();
            }

            return result;
        }

        /// <summary>
        /// Reformats an old command type name to the current assembly.
        /// </summary>
        /// <param name="typeName">The type name.</param>
        /// <returns>The reformatted type name.</returns>
        protected static string ReformatCommandTypeName(string typeName)
        {
            // Replaces the old namespace prefix and adds the assembly name when none is given. For
            // example, "MPManager.LanraRa.X.CFoo" becomes "LanraRa.X.CFoo, LanraRa", while a name
            // that already has a comma keeps its assembly part.
            if (!string.IsNullOrWhiteSpace(typeName))
            {
                typeName = typeName.Replace("MPManager.LanraRa", "LanraRa");
                if (!typeName.Contains(","))
                {
                    typeName += ", LanraRa";
                }
            }

            return typeName;
        }

        /// <summary>
        /// Sauvegarde du project
        /// </summary>
        /// <param name="writer">writer used to serialize project data</param>
        /// <param name="projectFilename">path of the project</param>
        /// <returns>true if successfully saved</returns>
        public bool SaveProjectSettings(XmlWriter writer, string projectFilename)
        {
            // Writes the project's scripts into a Script folder beside the project file, then
            // serializes the whole model, with a rebuilt relative file list, to the writer.
            if (writer == null)
            {
                return false;
            }

            bool isProjectSaved = false;

            var extension = string.Empty;
            // extension ends as the last key of SCRIPT_EXTENSION with a dot in front; with a
            // single key, it is simply that key.
            foreach (string extensionKey in CFileScriptSettings.SCRIPT_EXTENSION.Keys)
            {
                extension = "." + extensionKey;
            }

            //-- Clean RelativeFileList
            string projectFilepath = projectFilename;
            // The relative list is rebuilt from scratch, so it names only the scripts saved below.
            _model.RelativeFileList = new List<string>();

            string projectDirectory = Path.GetDirectoryName(projectFilepath);
            // Scripts are saved under a Script folder next to the project, named after the project
            // file, with an index when there are several, for example "Proj.xml0.lanrara".
            projectDirectory += Path.DirectorySeparatorChar + "Script" + Path.DirectorySeparatorChar;
            if (!Directory.Exists(projectDirectory))
            {
                Directory.CreateDirectory(projectDirectory);
            }

            // The project's file name, extension included, is appended to the Script folder path
            // as the prefix of each script's name.
            string[] projectSplit = projectFilepath.Split(Path.DirectorySeparatorChar);
            projectDirectory += projectSplit[projectSplit.Length - 1];

            foreach (var scriptFile in _model.FileList)
            {
                // Every script is marked unsaved first. Each script that passes the check below is
                // therefore written exactly once, by one of the two SaveScriptFile calls.
                scriptFile.Saved = false;
                //-- Si le script n'est pas vide ou que son nom est défini par l'utilisateur, alors l'enregistrement
                // dans le project est nécessaire
                if (scriptFile.Script == null
                    || scriptFile.Script.CommandList == null
                    || (scriptFile.Script.CommandList.Count != 0
                        || scriptFile.IsFilenameDefined))
                {
                    //-- Calcul du chemin où enregistrer le script

                    string scriptFilename;
                    if (_model.FileList.Count > 1)
                    {
                        // IndexOf gives the script's position in FileList. For example, the third
                        // of three scripts gets 2 placed before the extension, while a lone script
                        // gets no index.
                        scriptFilename = projectDirectory + _model.FileList.IndexOf(scriptFile) + extension;
                    }
                    else
                    {
                        scriptFilename = projectDirectory + extension;
                    }

                    // Scripts without a user-defined name are saved here. SaveScriptFile then sets
                    // their Saved flag, so the check below does not save them a second time.
                    if (string.IsNullOrEmpty(scriptFilename) || !scriptFile.IsFilenameDefined)
                    {
                        if (_model.FileList.Count > 1)
                        {
                            scriptFilename = projectDirectory + _model.FileList.IndexOf(scriptFile) + extension;
                        }
                        else
                        {
                            scriptFilename = projectDirectory + extension;
                        }

                        // isProjectSaved keeps the result of the last save. SaveScriptFile returns
                        // true or throws, so an exception from any script ends the whole project
                        // save.
                        isProjectSaved = SaveScriptFile(scriptFile, scriptFilename);
                    }

                    if (!scriptFile.Saved)
                    {
                        // This saves scripts that had a user-defined name, and it also renames
                        // them to their path in the project's Script folder.
                        isProjectSaved = SaveScriptFile(scriptFile, scriptFilename);
                    }

                    string output = null;
                    // Each saved script is listed relative to the project file when
                    // TryGetRelativePath succeeds, and by its full path otherwise.
                    _model.RelativeFileList.Add(CFileTools.TryGetRelativePath(
                        projectFilename, scriptFilename, ref output) ? output : scriptFilename);
                }
            }

            // The model, with its new relative list, is serialized only after all scripts are on
            // disk.
            var serializer = new XmlSerializer(typeof(CScriptModel));
            serializer.Serialize(writer, _model);

            return isProjectSaved;
        }

        /// <summary>
        /// Reads a ScriptState and copies each listed script into a Script folder under
        /// newProjectPath, overwriting files of the same name. It returns pairs of each listed path
        /// and the path of its copy.
        /// </summary>
        public List<KeyValuePair<string, string>> ExportProject(XmlReader reader, string newProjectPath)
        {
            var ret = new List<KeyValuePair<string, string>>();
            var serializer = new XmlSerializer(typeof(ScriptState));
            var model = serializer.Deserialize(reader) as ScriptState;
            if (model != null)
            {
                // The folder name is joined by plain concatenation, so newProjectPath must end
                // with a separator for the folder to land inside it.
                string ProjectDirectorypath = newProjectPath + "Script";
                Directory.CreateDirectory(ProjectDirectorypath);
                foreach (string relativeOrigPath in model.OpenedFilesList)
                {
                    string absoluteOrigPath;
                    // A path without a colon counts as relative and is resolved against the
                    // directory of the reader's BaseURI; a path with a drive colon is used as
                    // given.
                    if (relativeOrigPath.IndexOf(':') == -1)
                    {
                        absoluteOrigPath = Path.Combine(Path.GetDirectoryName(reader.BaseURI), relativeOrigPath);
                        absoluteOrigPath = absoluteOrigPath.Substring(6);  // remove file:// at the beginning
                    }
                    else
                    {
                        absoluteOrigPath = relativeOrigPath;
                    }

                    // Copies keep only their file name, so two listed scripts with the same name
                    // in different folders end as one copy, the later one.
                    File.Copy(absoluteOrigPath, ProjectDirectorypath + Path.DirectorySeparatorChar + Path.GetFileName(absoluteOrigPath), true);
                    ret.Add(new KeyValuePair<string, string>(relativeOrigPath, ProjectDirectorypath + Path.DirectorySeparatorChar + Path.GetFileName(absoluteOrigPath)));
                }
            }

            return ret;
        }
        /// <summary>
        /// Chargement du project
        /// </summary>
        /// <param name="reader">Lecteur du fichier project</param>
        public bool LoadProjectSettings(XmlReader reader)
        {
            // A null reader returns false; any other reader gives true, also when deserialization
            // yields no model.
            if (reader == null)
            {
                return false;
            }

            XmlSerializer serializeRead = new XmlSerializer(typeof(CScriptModel));
            CScriptModel model = serializeRead.Deserialize(reader) as CScriptModel;

            if (model != null)
            {
                // Each listed path becomes a new CScriptFile, resolved the same way as in
                // ExportProject.
                foreach (string relativeOrigPath in model.RelativeFileList)
                {
                    string absoluteOrigPath;
                    if (relativeOrigPath.IndexOf(':') == -1)
                    {
                        absoluteOrigPath = Path.Combine(Path.GetDirectoryName(reader.BaseURI), relativeOrigPath);
                        absoluteOrigPath = absoluteOrigPath.Substring(6);  // remove file:// at the beginning
                        model.FileList.Add(new CScriptFile(absoluteOrigPath));
                    }
                    else
                    {
                        model.FileList.Add(new CScriptFile(relativeOrigPath));
                    }
                }

                // UpdateScriptModel loads every script and copies the results into the
                // controller's model. It can throw FileNotFoundException, which this method does
                // not catch.
                UpdateScriptModel(_model, model);
            }

            return true;
        }

        /// <summary>
        /// Replaces each entry of the source list with a fresh script file, loads it, then moves
        /// the list, the active index and the loop count into the target.
        /// </summary>
        private void UpdateScriptModel(CScriptModel targetModel, CScriptModel sourceModel)
        {
            for (int i = 0; i < sourceModel.FileList.Count; i++)
            {
                var fileName = sourceModel.FileList[i].Filename;
                // Unnamed entries and the default Script1.lanrara become new empty scripts
                // instead of being loaded.
                if (string.IsNullOrEmpty(fileName) || fileName == "Script1.lanrara")
                {
                    sourceModel.FileList[i] = new CScriptFile("Script1.lanrara");
                    continue;
                }

                // A listed file that does not exist ends the update with FileNotFoundException
                // before the target's file list changes.
                if (File.Exists(fileName))
                {
                    sourceModel.FileList[i] = new CScriptFile(fileName);
                    // LoadScriptFile writes each script's NbLoop and StopOnError into the
                    // controller's model; the project's LoopNb assigned after the loop replaces
                    // the loop count these loads set.
                    LoadScriptFile(sourceModel.FileList[i], fileName);
                }
                else
                {
                    throw new FileNotFoundException();
                }
            }

            targetModel.FileList = sourceModel.FileList;
            // ActiveFileIndex falls back to 0 when IsValid rejects the saved index.
            targetModel.ActiveFileIndex = targetModel.IsValid(sourceModel.ActiveFileIndex) ? sourceModel.ActiveFileIndex : 0;
            targetModel.LoopNb = sourceModel.LoopNb;
        }

        /// <summary>
        /// Executes the script.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent"></param>
        /// <exception cref="InvalidOperationException">The Xml document is not a script file.</exception>
        public static void ExcecuteScript(string filename, ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Streams the file and runs each Command as it is read, without building a command
            // list or touching any model. Any exception, including one from a command, is traced
            // and rethrown.
            try
            {
                var settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };

                // FileMode.Open makes a missing file throw rather than create an empty one.
                using (var stream = File.Open(filename, FileMode.Open))
                using (var reader = XmlReader.Create(stream, settings))
                {
                    if (reader.ReadToFollowing("LanraRa"))
                    {
                        if (reader.ReadToDescendant("Command"))
                        {
                            do
                            {
                                // Each command is read and executed before the reader moves on, so
                                // commands take effect in file order, and a throwing command stops
                                // the ones after it.
                                ExecuteCommandNative(reader, coupler, args, parent);
                            }
                            while (reader.ReadToNextSibling("Command"));
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("The Xml document is not a script file.");
                    }
                }
            }
            catch (Exception e)
            {
                CFileTools.TraceError(e);
                throw;
            }
        }

        /// <summary>
        /// Executes the command native.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent"></param>
        private static void ExecuteCommandNative(XmlReader reader, ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // A Command without a Type attribute is skipped.
            string typeAttribute = reader.GetAttribute("Type");
            if (typeAttribute == null)
            {
                return;
            }

            var t = Type.GetType(typeAttribute, throwOnError:false);
            if (t == null)
            {
                // Types saved under the old MPManager namespace or without an assembly are mapped
                // to the LanraRa assembly.
                typeAttribute = ReformatCommandTypeName(typeAttribute);
                if (!string.IsNullOrEmpty(typeAttribute))
                {
                    t = Type.GetType(typeAttribute, throwOnError:false);
                }
            }

            // Only CAbstractCommand types are run. Other resolved types, and names that still do
            // not resolve, are skipped without any message.
            if (t != null && !typeof(CAbstractCommand).IsAssignableFrom(t))
            {
                return;
            }

            if (t != null)
            {
                XmlReader innerReader = null;
                try
                {
                    var serializer = new XmlSerializer(t);
                    // The two Reads move from the Command element towards the command's own
                    // element. No ConvertXml renaming or CommandSpecificProcessing is applied on
                    // this path.
                    innerReader = reader.ReadSubtree();
                    if (!innerReader.IsEmptyElement)
                    {
                        innerReader.Read();
                        innerReader.Read();
                    }

                    var command = serializer.Deserialize(innerReader) as CAbstractCommand;
                    // Commented commands are deserialized but not run. GlobalExecuteNative
                    // receives the coupler, args and parent given to ExcecuteScript.
                    if (command != null && !command.Commented)
                    {
                        command.GlobalExecuteNative(coupler, args, parent);
                    }
                }
                finally
                {
                    if (innerReader != null)
                    {
                        innerReader.Close();
                    }
                }
            }
        }
        #endregion method

        /// <summary>
        /// Get the file controller for mptest.
        /// </summary>
        /// <returns>File controller.</returns>
        public static CFileController GetFileControllerForMpTest()
        {
            // Collects every class in the executing assembly that derives from CAbstractCommand,
            // to serve as the list for the short-name fallback.
            var types = Assembly.GetExecutingAssembly().GetTypes();
            var commands =
                (from t in types
                 where t.IsSubclassOf(typeof(CAbstractCommand)) && t.IsClass
                 select t).ToList();

            // The controller gets a fresh CScriptModel of its own, so loading through it changes
            // no other model.
            var controller = new CFileController(new CScriptModel());

            controller.LoadAvailableScriptCommands(commands);

            return controller;
        }
    }
}
