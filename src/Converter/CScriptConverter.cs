/*
 * Converts MPSCOPE scripts into LanraRa XML: each LINE of a .stim file becomes a Command element,
 * and the SEQU orders of a .seq file become a sequence framed by open, execute and close commands.
 * ConvertScript picks the path by file extension. Stim lines go through ConvertCommand and
 * ManageCommandManually, and sequencer orders go through ConvertSequencerCommand and
 * ManageSequencerCommandManually. A SEQU line inside a stim file inlines the referenced sequencer
 * file into the same writer. Command and parameter names are mapped through keys looked up in
 * ConverterResource. One lazily built instance holds the log: Convert resets it, GenerateLog
 * appends to it and GetLog returns it, so GetLog must follow ConvertScript.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Alphaleonis.Win32.Filesystem;
using System.Xml;
using System.Xml.Linq;
using MPModel.Tools;
using MPModel.Tools.Wpf;
using System.Globalization;
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.SmartCard;
using MPSDK.SmartCard.P7816_3;
using MPSDK.SmartCard.P7816_3.AtrByte;
using MPManager.LanraRa.Converter;
using System.Windows;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using MPSDK.Protocol.Sequencer.Action;
using MPSDK.Protocol.Sequencer;
using FileMode = System.IO.FileMode;

namespace LanraRa.Converter
{

    /// <summary>
    /// Every public member is static and forwards to the single Lazy instance, so all callers in
    /// the process share one log.
    /// </summary>
    public sealed class CScriptConverter
    {
        #region Attribute

        /// <summary>
        /// Element and attribute names written into the LanraRa output.
        /// </summary>
        private const string RootNAME = "LanraRa";
        private const string AttributeVersion = "Version";
        private const string CommandElement = "Command";
        private const string TypeAttributeNAME = "Type";
        private const string ExpectedReturnCode = "ExpectedReturnCode";
        private const string Comment = "Commented";
        private const string XmlXsi = "xmlns:xsi";
        private const string XmlXsiValue = "http://www.w3.org/2001/XMLSchema-instance";
        private const string XmlXsd = "xmlns:xsd";
        private const string XmlXsdValue = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// Names read from a .stim file: the root, the line container, each line, the attribute
        /// holding the command, and the attribute names that get fixed output names.
        /// </summary>
        private const string MpscopeRootNAME = "MPSCOPE";
        private const string MpscopeLineOrders = "LINE_ORDERS";
        private const string MpscopeLine = "LINE";
        private const string MpscopeExtension = ".stim";
        private const string MpscopeTypeAttributeNAME = "CMD";
        private const string MpscopeExpectedReturnCode = "RETCODE";
        private const string MpscopeComment = "COMMENT";
        /// <summary>
        /// Suffix added to a command name to form its ConverterResource key, so a CMD of "APDU" is
        /// looked up as "APDUcommand".
        /// </summary>
        private const string CommandMark = "command";

        /// <summary>
        /// Names read from a .seq file; NAME and VALUE are attributes of each SEQU element, and
        /// VALUE carries the whole order as space-separated tokens.
        /// </summary>
        private const string MpscopeSequencerRootNAME = "MPSEQUENCE";
        private const string MpscopeSequencerGlobalParameter = "SEQU_GLOBALPARAMETER";
        private const string MpscopeSequencerOrders = "SEQU_ORDERS";
        private const string MpscopeSequencerSequ = "SEQU";
        private const string MpscopeSequencerNAME = "NAME";
        private const string MpscopeSequencerValue = "VALUE";
        private const string MpscopeSequencerExtension = ".seq";
        /// <summary>
        /// Suffix for sequencer command keys, so a parsed name such as "SCENARIODOTEMPO" is looked
        /// up as "SCENARIODOTEMPOseqcommand".
        /// </summary>
        private const string SequencerCommandMark = "seqcommand";

        private readonly string _currentDirectory = string.Empty;
        
        /// <summary>
        /// Built on the first use of Instance; Lazy's default mode runs the factory only once, even
        /// when several threads race for it.
        /// </summary>
        private static readonly Lazy<CScriptConverter> Lazy =
            new Lazy<CScriptConverter>(() => new CScriptConverter());

        /// <summary>
        /// Created afresh by each Convert call and null until the first one, so GenerateLog and
        /// GetLog depend on that call having happened.
        /// </summary>
        private StringBuilder _logBuilder = null;
        #endregion


        #region Log
        /// <summary>
        /// Every static entry point works on this one object, which is why the log is shared.
        /// </summary>
        private static CScriptConverter Instance
        {
            get { return Lazy.Value; }
        }

        /// <summary>
        /// Each entry is followed by a line break and an empty line, so the entries in GetLog's
        /// text are separated by a blank line.
        /// </summary>
        private void GenerateLog(string trace)
        {
            Instance._logBuilder.Append(trace);
            Instance._logBuilder.AppendLine();
            Instance._logBuilder.AppendLine();
        }


        /// <summary>
        /// Returns true only when the chosen conversion reports success. An exception thrown while
        /// a .stim file is read is rethrown by OpenScriptFile and reaches the caller.
        /// </summary>
        public static bool ConvertScript(string scriptFileName )
        {
           return Instance.Convert( scriptFileName );
        }

        /// <summary>
        /// Returns the log of the most recent Convert call only, because Convert replaces the
        /// builder each time.
        /// </summary>
        public static string GetLog()
        {
            return Instance._logBuilder.ToString( );
        }
        private const string LanraRaConverterLogFilename = "ConverterLog.log";
       
        #endregion

        /// <summary>
        /// Dispatches on the file extension. EndsWith is case-sensitive here, so a name ending in
        /// ".STIM" or ".SEQ" falls through to the error dialog.
        /// </summary>
        private bool Convert(string stimFileName)
        {
            // A fresh log per call means earlier conversions never show up in GetLog.
            _logBuilder = new StringBuilder();
            if (!string.IsNullOrEmpty(stimFileName))
            {
                if (stimFileName.EndsWith(MpscopeExtension))
                {
                    //scenario
                    string newFileName = stimFileName.Replace(MpscopeExtension, ".lanrara");

                    // Replace acts on every occurrence of ".stim" in the path, not only on the
                    // end; for "C:\t\a.stim" the target is "C:\t\a.lanrara".
                    bool isOk = OpenScriptFile(stimFileName, newFileName);
                    // The flag is the success of the last converted line. A script in which no
                    // LINE is read therefore also lands in the error branch.
                    if (isOk)
                    {
                        GenerateLog("Script converted as : \n" + newFileName + " !");
                        return true;
                    }
                    else
                    {
                        GenerateLog("Error while converting file !");
                        return false;
                    }
                }

                // Sequencer output goes to "<name>_seq.lanrara", so "run.stim" and "run.seq" in
                // one folder produce two different files.
                if (stimFileName.EndsWith(MpscopeSequencerExtension))
                {
                    //sequencer
                    string newFileName = stimFileName.Replace(MpscopeSequencerExtension,
                                                              "_seq.lanrara");

                    // Fragment conformance lets the writer start directly with the LanraRa
                    // element, without an XML declaration being required.
                    var settings = new XmlWriterSettings
                                       {
                                           ConformanceLevel = ConformanceLevel.Fragment, Indent = true,
                                           Encoding=Encoding.UTF8
                                       };

                    // FileMode.Create truncates an existing output file before anything is written
                    // to it.
                    using (var fileStreamWrite = File.Open(newFileName, FileMode.Create))
                    {
                        var xmlWriter = XmlWriter.Create(fileStreamWrite, settings);

                        // The root is opened here. When the input file exists and integrated is
                        // false, OpenSequencerFile ends this root and closes the writer itself.
                        xmlWriter.WriteStartElement(RootNAME);
                        xmlWriter.WriteAttributeString(AttributeVersion, "1.0");
                   
                        //on convertie le fichier de sequence
                        bool isOk2 = OpenSequencerFile(stimFileName, xmlWriter, false);
                        // When the sequencer file is missing, OpenSequencerFile returns before
                        // closing the writer, so this close is the only one it gets.
                        xmlWriter.Close();
                        // isOk2 is the success flag of the last sequencer order, false when no
                        // order was read, or true when the .seq file was not found and a comment
                        // command was written in its place.
                        if (isOk2)
                        {
                            GenerateLog("Sequencer script converted as : \n" + newFileName + " !");
                            return true;
                        }
                        else
                        {
                            GenerateLog("Error while converting file !");
                            return false;
                        }
                    }
                }
                else
                {
                    // Reached when the name ends in neither extension.
                    MessageBoxTools.ShowModal("Error : please load a stim or a seq file before converting !", "ERROR", EModalMessageBoxButton.Ok, MessageBoxImage.Error);
                    return false;
                }
            }
            else
            {
                // Reached for a null or empty file name.
                MessageBoxTools.ShowModal("Error : please load a stim or a seq file before converting !", "ERROR", EModalMessageBoxButton.Ok, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Converts every file listed directly in a directory, using the same rules as Convert. It
        /// logs two summaries, one of produced files and one of failed inputs. Files with other
        /// extensions are skipped without a log entry. The log is not reset here, so its entries
        /// add to whatever the previous conversion left.
        /// </summary>
        private void ConvertDir(string directoryName)
        {
            String[] files;
            try
            {
                // If the directory cannot be listed, the call ends after a dialog and nothing is
                // logged.
                files = Directory.GetFiles(directoryName);
               
            }
            catch
            {
                MessageBoxTools.ShowModal("Error while reading directory !", "ERROR", EModalMessageBoxButton.Ok, MessageBoxImage.Error);
                return;
            }

            List<string> errorList = new List<string>();
            List<string> okList = new List<string>();
            // A throw from any file, including the rethrow in OpenScriptFile, leaves the whole
            // loop. Only the generic line at the bottom is logged; later files are not converted
            // and neither summary is written.
            try
            {
                foreach (string stimFileName in files)
                {
                    if (!string.IsNullOrEmpty(stimFileName))
                    {
                        if (stimFileName.EndsWith(MpscopeExtension))
                        {
                            //scenario
                            string newFileName = stimFileName.Replace(MpscopeExtension, ".lanrara");
                            bool isOk = OpenScriptFile(stimFileName, newFileName);
                            if (!isOk)
                                errorList.Add(stimFileName);
                            else
                                okList.Add(newFileName);
                        }
                        else if (stimFileName.EndsWith(MpscopeSequencerExtension))
                        {
                            //sequencer
                            string newFileName = stimFileName.Replace(MpscopeSequencerExtension, "_seq.lanrara");

                            var settings = new XmlWriterSettings
                            {
                                ConformanceLevel = ConformanceLevel.Fragment,
                                Indent = true,
                                Encoding = Encoding.UTF8
                            };

                            using (var fileStreamWrite = File.Open(newFileName, FileMode.Create))
                            {
                                var xmlWriter = XmlWriter.Create(fileStreamWrite, settings);

                                xmlWriter.WriteStartElement(RootNAME);
                                xmlWriter.WriteAttributeString(AttributeVersion, "1.0");

                                //on convertie le fichier de sequence
                                bool isOk = OpenSequencerFile(stimFileName, xmlWriter, false);
                                if (!isOk)
                                    errorList.Add(stimFileName);
                                else
                                    okList.Add(newFileName);

                                xmlWriter.Close();
                            }
                        }
                    }
                }

                // Each summary lists one path per line: successes by output path, failures by
                // input path.
                if (okList.Count > 0)
                {
                    var sb = new StringBuilder();
                    foreach (var s in okList)
                    {
                        sb.AppendLine(s);
                    }
                    GenerateLog("\n###############Scripts converted as : \n\n " + sb);
                }
                 
                if (errorList.Count > 0)
                {
                    var sb = new StringBuilder();
                    foreach (var s in errorList)
                    {
                        sb.AppendLine(s);
                    }
                    GenerateLog("\n###############Error while converting directory following files : \n\n" + sb);
                }
            }
            catch
            {
                GenerateLog("\n###############Error while converting directory files !");
            }
        }


        #region stim file convert
        /// <summary>
        /// Converts a .stim file to the script format. The LanraRa root is always written, even
        /// when no MPSCOPE/LINE_ORDERS content is found.
        /// </summary>
        private bool OpenScriptFile( string filenameRead, string filenameWrite )
        {
            // Both are declared outside the using blocks so that the catch can close them before
            // rethrowing.
            XmlReader xmlReader = null; XmlWriter xmlWriter = null;
            // Receives the isOk of each ConvertCommand call in turn and is returned, so the result
            // reflects the last line converted. It stays false when no LINE is read.
            var auExecutionError = false;
            try
            {
                // Fragment conformance accepts input without a declaration and with more than one
                // top-level node.
                var settingsReader = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
                using (var fileStreamRead = File.Open(filenameRead, FileMode.Open))
                {
                    xmlReader = XmlReader.Create(fileStreamRead, settingsReader);

                    var settingsWrite = new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment, Indent = true, Encoding = Encoding.UTF8 };

                    using (var fileStreamWrite = File.Open(filenameWrite, FileMode.Create))
                    {

                        xmlWriter = XmlWriter.Create(fileStreamWrite, settingsWrite);

                        //Header
                        xmlWriter.WriteStartElement(RootNAME);
                        xmlWriter.WriteAttributeString(AttributeVersion, "1.0");

                        // Only the first MPSCOPE element and its first LINE_ORDERS are read;
                        // anything else is ignored, but the LanraRa root is written and closed
                        // either way.
                        if (xmlReader.ReadToFollowing(MpscopeRootNAME) &&
                            xmlReader.ReadToDescendant(MpscopeLineOrders))// /MPSCOPE/LINE_ORDERS
                        {
                            // ReadToDescendant leaves the reader on the first LINE, where
                            // ConvertCommand reads its attributes.
                            if (xmlReader.ReadToDescendant(MpscopeLine))//Command
                            {
                                bool isOk;
                                //Parsing each Command and Rewriting
                                bool continueParsing;
                                bool stopLoop;
                                // Each pass converts one LINE. The loop ends when ConvertCommand
                                // sets stop after a malformed command, when it returns false, or
                                // when no further LINE sibling exists. Lines after the stopping
                                // point are not converted, but the root is still closed.
                                do
                                {
                                    //Writes the command
                                    isOk = ConvertCommand(xmlReader, xmlWriter, out auExecutionError, out stopLoop);
                                    if (stopLoop)
                                        break;
                                    // ReadToNextSibling moves to the next LINE at the same depth
                                    // and skips any differently named elements between them.
                                    continueParsing = (isOk && xmlReader.ReadToNextSibling(MpscopeLine));
                                } while (continueParsing);
                            }
                            else
                                GenerateLog("(No command found in the script : " + filenameRead + ")");
                        }

                        // The reader is closed before the root is ended; closing the writer
                        // flushes the output into the file stream.
                        xmlReader.Close();                      
                        ////Root
                        xmlWriter.WriteFullEndElement();
                        
                        xmlWriter.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception closes both and is rethrown, so the caller sees it and the output
                // file keeps whatever had already been flushed.
                if (xmlReader != null) 
                    xmlReader.Close();
                if (xmlWriter != null) 
                    xmlWriter.Close();
                throw;
            }
            return auExecutionError;
        }

        /// <summary>
        /// Converts the LINE under the reader into one Command element. The return value tells the
        /// caller whether to read on, isOk tells whether the line converted, and stop ends the loop
        /// at once. A missing CMD, an unknown command and most exceptions leave parsing going.
        /// </summary>
        private bool ConvertCommand(XmlReader reader, XmlWriter writer, out bool isOk, out bool stop)
        {
            string cmdName;

            var continueParsing = true;
            isOk = true;
            stop = false;
            string cmdAttribute = reader.GetAttribute(MpscopeTypeAttributeNAME);

            // A LINE without CMD writes nothing and counts as failed, yet parsing continues.
            if (string.IsNullOrEmpty(cmdAttribute))
            {
                isOk = false;
                return true;
            }
            // A SEQU line inlines the sequencer file named by its second attribute into the
            // current script writer, leaving the script root open. This runs outside the try
            // below, so an exception raised while that file is read reaches OpenScriptFile. The
            // sequencer's own last-order flag becomes the return value and decides whether later
            // lines are read.
            if (cmdAttribute == MpscopeSequencerSequ)
            {
                //sequencer command
                reader.MoveToAttribute(1);
                var val = OpenSequencerFile(reader.Value, writer, true);
                return val;
            }

            // "Apdu" becomes "Apdu2" by concatenation with the integer 2, so both its resource key
            // and its manual case use "Apdu2". "APDU" in upper case is kept as it is.
            string apdu = cmdAttribute;
            if (cmdAttribute == "Apdu")
                apdu += 2;
            // ResourceManager.GetString returns null for a missing key, which sends the line to
            // the unknown-command branch below.
            string newCmdAttribute = ConverterResource.ResourceManager.GetString(apdu + CommandMark);


            if (!string.IsNullOrEmpty(newCmdAttribute))
            {
                // The command is written apart and copied to the script once whole, so a line
                // that fails midway leaves no element open around the next ones.
                var script = writer;
                var command = new XDocument();
                writer = command.CreateWriter();
                try
                {
                    writer.WriteStartElement(CommandElement);
                    writer.WriteAttributeString(TypeAttributeNAME, newCmdAttribute);

                    // The resource value is a dotted type name whose last segment names the inner
                    // element; "MPManager.LanraRa.ScriptCommand.CComment" would give "CComment".
                    var split = newCmdAttribute.Split('.');

                    cmdName = split[split.Length - 1];
                    writer.WriteStartElement(cmdName);

                    //manage  command manually
                    var isManaged = ManageCommandManually(writer, reader, out isOk, apdu);

                    // A command handled by ManageCommandManually skips the generic mapping, so its
                    // RETCODE and COMMENT attributes appear only where that case writes them
                    // itself.
                    if (!isManaged)
                    {
                        // Attribute 0 is taken to be CMD, so mapping starts at index 1. Each other
                        // attribute becomes an element named by the key "<command>_<attribute>".
                        // RETCODE and COMMENT are checked first and take fixed names, whatever the
                        // resources hold.
                        for (int i = 1; i < reader.AttributeCount; i++)
                        {
                            reader.MoveToAttribute(i);

                            // get param
                            string parameter = reader.Name;
                            string value = reader.Value;

                            var newParameter = ConverterResource.ResourceManager.GetString(apdu + '_' + parameter);

                            if (parameter == MpscopeExpectedReturnCode)
                            {
                                writer.WriteStartElement(ExpectedReturnCode);
                                writer.WriteValue(value);
                            }
                            else if (parameter == MpscopeComment)
                            {
                                writer.WriteStartElement(Comment);
                                // Only the exact text "1" yields true; "0", "yes" or an empty
                                // value all give false.
                                writer.WriteValue(value == "1" ? "true" : "false");
                            }
                            else if (newParameter != null)
                            {
                                writer.WriteStartElement(newParameter);
                                writer.WriteValue(value);
                            }
                            else
                            {
                                // A missing key is only logged, and the value is skipped.
                                GenerateLog(" Unknown parameter \"" + parameter + "\" in command \"" + apdu + "\"");
                                continue;
                            }

                            writer.WriteEndElement();
                        }
                    }
                    // These close the element named after the type and then the Command element.
                    // writer.Close commits the fragment to the XDocument before its root is copied
                    // to the script.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.Close();
                    command.Root.WriteTo(script);
                    isOk = isOk;
                }
                catch(InvalidOperationException)
                {
                    // An InvalidOperationException ends the whole script loop through stop, and
                    // nothing of this command is written; isOk is not cleared.
                    stop = true;
                    GenerateLog(" Command has a wrong format");
                }
                catch (Exception ex)
                {
                    // Other exceptions, such as a failed parse or a missing attribute index, drop
                    // only this command, and parsing goes on.
                    isOk = false;
                    GenerateLog(ex.Message);
                }
            }
            else 
            {
                // An unmapped command stays visible as a CComment that names it, so CMD "Foo"
                // gives "Unknown command : Foo". It is written straight to the script writer
                // because the XDocument route is not taken.
                isOk = false;
                GenerateLog("Warning : unknown command \"" + apdu + "\" while loading file");
                //unknown command
                writer.WriteStartElement(CommandElement);
                writer.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.CComment");

                var comment = "CComment";
                writer.WriteStartElement(comment);
                writer.WriteStartElement("Comment");
                writer.WriteValue("Unknown command : " + apdu);
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();
                continueParsing = true;
            }
            return continueParsing;
        }

        /// <summary>
        /// Writes the body of commands whose attributes need more than a rename, reading them by
        /// position rather than by name. Any other name returns false, so ConvertCommand falls back
        /// to the resource mapping; isOk is always left true. A missing attribute index makes
        /// MoveToAttribute throw ArgumentOutOfRangeException, which ConvertCommand catches as a
        /// general failure.
        /// </summary>
        private bool ManageCommandManually(XmlWriter writer, XmlReader reader, out bool isOk,
                                           string commandName)
        {
            isOk = true;
            string val = string.Empty;
            switch (commandName)
            {
                // Attribute 1 is copied as the frame. Attribute 2 is parsed and multiplied by
                // four, so "16" gives a Size of 64. A non-numeric value gives 0, because TryParse
                // leaves size at zero.
                case "ExchangeCommand":
                    {
                        reader.MoveToAttribute(1);
                        val = reader.Value;
                        writer.WriteStartElement("HexFrame");
                        writer.WriteValue(val);
                        writer.WriteEndElement();

                        reader.MoveToAttribute(2);
                        val = reader.Value;
                        int size;
                        int.TryParse(val, out size);
                        writer.WriteStartElement("Size");
                        writer.WriteValue(size 
                            *4);
                        writer.WriteEndElement();
                    }
                    break;
                // The three select cases ignore the line's attributes and emit fixed ClCardType
                // triples, with DataCode 0 for type A, 1 for type B and 2 for FeliCa.
                case "SelectTypeA":
                    {
                        writer.WriteStartElement("ClCardType");

                        writer.WriteStartElement("Label");
                        writer.WriteValue("Type A");
                        writer.WriteEndElement();
                        writer.WriteStartElement("CardType");
                        writer.WriteValue("TYPE_A");
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue("0");
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    break;
                case "SelectTypeB":
                    {
                        writer.WriteStartElement("ClCardType");

                        writer.WriteStartElement("Label");
                        writer.WriteValue("Type B");
                        writer.WriteEndElement();
                        writer.WriteStartElement("CardType");
                        writer.WriteValue("TYPE_B");
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue("1");
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    break;
                // RequestB and WakeUpB build the same NumSlot shape from attribute 1: a value of
                // "4" gives Label "4", SlotNumber "N_4" and DataCode "4".
                case "RequestB":
                    {
                        reader.MoveToAttribute(1);
                        val = reader.Value;

                        writer.WriteStartElement("NumSlot");

                        writer.WriteStartElement("Label");
                        writer.WriteValue(val);
                        writer.WriteEndElement();
                        writer.WriteStartElement("SlotNumber");
                        writer.WriteValue("N_" + val);
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue(val);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    break;
                case "WakeUpB":
                    {
                        reader.MoveToAttribute(1);
                        val = reader.Value;

                        writer.WriteStartElement("NumSlot");

                        writer.WriteStartElement("Label");
                        writer.WriteValue(val);
                        writer.WriteEndElement();
                        writer.WriteStartElement("SlotNumber");
                        writer.WriteValue("N_" + val);
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue(val);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    break;
                case "SelectTypeFelica":
                    {
                        writer.WriteStartElement("ClCardType");

                        writer.WriteStartElement("Label");
                        writer.WriteValue("Type FeliCa");
                        writer.WriteEndElement();
                        writer.WriteStartElement("CardType");
                        writer.WriteValue("TYPE_FELICA");
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue("2");
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    break;
                // Attributes 1 and 2 give the transmit and receive rates, so "106" becomes
                // "TX_106KB" or "RX_106KB". DataCode is written as "2" for both, whatever the
                // rate.
                case "SelectDataRate":
                    {
                        reader.MoveToAttribute(1);
                        val = reader.Value;
                        writer.WriteStartElement("PCDToPICCDataRate");

                        writer.WriteStartElement("Label");
                        writer.WriteValue(val);
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataRate");
                        writer.WriteValue("TX_" + val + "KB");
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue("2");
                        writer.WriteEndElement();

                        writer.WriteEndElement();


                        reader.MoveToAttribute(2);
                        val = reader.Value;
                        writer.WriteStartElement("PICCToPCDDataRate");

                        writer.WriteStartElement("Label");
                        writer.WriteValue(val);
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataRate");
                        writer.WriteValue("RX_" + val + "KB");
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue("2");
                        writer.WriteEndElement();

                        writer.WriteEndElement();

                    }
                    break;
                // Attributes are read out of order: 2 for DRI, 3 for DSI, then 1 for CID, and they
                // are written in that same order.
                case "PPSRequest":
                    {
                        reader.MoveToAttribute(2);
                        val = reader.Value;
                        writer.WriteStartElement("DRI");

                        writer.WriteStartElement("Label");
                        writer.WriteValue(val);
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataRate");
                        writer.WriteValue("TX_" + val + "KB");
                        writer.WriteEndElement();

                        // The rate list is searched with the raw attribute text, the same text
                        // used in the TX label, and the entry found supplies the DataCode.
                        var clDataRateTx = CClDataRateTxList.GetClDataRateTx(val);
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue(clDataRateTx.DataCode);
                        writer.WriteEndElement();

                        writer.WriteEndElement();

                        reader.MoveToAttribute(3);
                        val = reader.Value;
                        writer.WriteStartElement("DSI");

                        writer.WriteStartElement("Label");
                        writer.WriteValue(val);
                        writer.WriteEndElement();

                        var clDataRateRx = CClDataRateRxList.GetClDataRateRx(val);
                        writer.WriteStartElement("DataRate");
                        writer.WriteValue("RX_" + val + "KB");
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue(clDataRateRx.DataCode);
                        writer.WriteEndElement();

                        writer.WriteEndElement();





                        reader.MoveToAttribute(1);
                        val = reader.Value;
                        writer.WriteStartElement("CID");
                        writer.WriteValue(val);
                        writer.WriteEndElement();
                    }
                    break;
                // Attributes 1 and 2 are copied unchanged; unlike ExchangeCommand, Size is not
                // multiplied here. CID and the whole FSD block are fixed values.
                case "RequestATS":
                    {
                        reader.MoveToAttribute(1);
                        val = reader.Value;
                        writer.WriteStartElement("HexFrame");
                        writer.WriteValue(val);
                        writer.WriteEndElement();

                        reader.MoveToAttribute(2);
                        val = reader.Value;
                        writer.WriteStartElement("Size");
                        writer.WriteValue(val);
                        writer.WriteEndElement();

                        writer.WriteStartElement("CID");
                        writer.WriteValue("01");
                        writer.WriteEndElement();

                        writer.WriteStartElement("FSD");

                        writer.WriteStartElement("Label");
                        writer.WriteValue("256");
                        writer.WriteEndElement();
                        writer.WriteStartElement("Value");
                        writer.WriteValue("8");
                        writer.WriteEndElement();
                        writer.WriteStartElement("MaxiFrameSize");
                        writer.WriteValue("size256");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    break;
                // Apdu2 and APDU collect the APDU parts into three strings, and each is written
                // only when it is not empty.
                case "Apdu2":
                case "APDU":

                {
                    var header = string.Empty;
                    var outData = string.Empty;
                    var SW = string.Empty;

                    for (int i = 1; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);

                        // get param
                        string param = reader.Name;
                        val = reader.Value;

                        // A trailing "h" is dropped, so "00A4h" becomes "00A4". An empty value
                        // makes Substring throw, which drops the whole command through
                        // ConvertCommand's general catch.
                        if (val.Substring(val.Length - 1) == "h")
                            val = val.Remove(val.Length - 1);


                        // RETCODE is written as soon as it is met, so ExpectedReturnCode comes
                        // before Frame in the output.
                        if (param == MpscopeExpectedReturnCode)
                        {
                            writer.WriteStartElement(ExpectedReturnCode);
                            writer.WriteValue(val);
                            writer.WriteEndElement();
                        }
                        else
                        {
                            // HEADER, LC, LCDATA and LE are joined in attribute order into one
                            // frame: "00A40400h", "02h" and "3F00h" give "00A40400023F00". Names
                            // not listed here, COMMENT included, are ignored.
                            switch (param)
                            {
                                case "HEADER":
                                    header += val;
                                    break;
                                case "LC":
                                    header += val;
                                    break;
                                case "LCDATA":
                                    header += val;
                                    break;
                                case "LE":
                                    header += val;
                                    break;
                                case "OUTDATA":
                                    outData += val;
                                    break;
                                case "SW":
                                    SW += val;
                                    break;
                                    
                            }
                        }
                    }

                    if (header!=string.Empty)
                    {
                        writer.WriteStartElement("Frame");
                        writer.WriteValue(header);
                        writer.WriteEndElement();
                    }
                    if (outData!=string.Empty)
                    {
                        writer.WriteStartElement("HexDataOut");
                        writer.WriteValue(outData);
                        writer.WriteEndElement();
                    }
                    if (SW!=string.Empty)
                    {
                        writer.WriteStartElement("SW");
                        writer.WriteValue(SW);
                        writer.WriteEndElement();
                    }
                }
                    break;
                // Attributes 1 to 3 are T, F and D. F and D are looked up in the Fi and Di lists,
                // and their codes build the CTA1 set as PPS1, whose request text is written as
                // PpsRequest. A non-numeric value throws and drops the command.
                case "PPS":
                    {
                        reader.MoveToAttribute(1);
                        var T = reader.Value;
                        reader.MoveToAttribute(2);
                        var F = reader.Value;
                        reader.MoveToAttribute(3);
                        var D = reader.Value;

                        var pps = new CPps { PPS1Present = true, T = byte.Parse(T) };

                        var Fi = CFiList.GetFi(int.Parse(F));
                        var Di = CDiList.GetDi(int.Parse(D));

                        pps.PPS1 = new CTA1(Fi.Code, Di.Code);

                        writer.WriteStartElement("PpsRequest");
                        writer.WriteValue(pps.ToString());
                        writer.WriteEndElement();

                        // Attribute 4 is taken as the expected return code whatever its name. When
                        // it does not exist, MoveToAttribute throws before any element is opened,
                        // and the empty catch leaves the output unchanged.
                        try
                        {
                            reader.MoveToAttribute(4);
                            
                                writer.WriteStartElement(ExpectedReturnCode);
                                writer.WriteValue(reader.Value);
                                writer.WriteEndElement();
                        }
                        catch  { }
                    }
                    break;
                // Attribute 1 is parsed as an integer and resolved by the contactless factory into
                // the label, time action and data code written here. A third attribute is copied
                // as Commented only when its name is COMMENT.
                case "PICCResponseTime":
                    {
                        reader.MoveToAttribute(1);
                        val = reader.Value;

                        writer.WriteStartElement("ClPiccResponseTime");

                        var blPiccFactory = new CContactLessEFactory();
                        var clPiccResponseTimeAction = blPiccFactory.GetClPiccResponseTimeAction(Int32.Parse(val));


                        writer.WriteStartElement("Label");
                        writer.WriteValue(clPiccResponseTimeAction.Label);
                        writer.WriteEndElement();
                        writer.WriteStartElement("TimeAction");
                        writer.WriteValue(clPiccResponseTimeAction.TimeAction.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("DataCode");
                        writer.WriteValue(clPiccResponseTimeAction.DataCode);
                        writer.WriteEndElement();
                        writer.WriteEndElement();

                        if (reader.AttributeCount > 2)
                        {
                            reader.MoveToAttribute(2);
                            val = reader.Value;
                            if (reader.Name == MpscopeComment)
                            {
                                writer.WriteStartElement(Comment);
                                writer.WriteValue(val == "1" ? "true" : "false");
                                writer.WriteEndElement();
                            }
                        }
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }
        #endregion

        #region Utils

        /// <summary>
        /// Appends text to a file through the shared instance. limitFileSize, when given and
        /// positive, is a threshold in units of 1,000,000 bytes, past which the file is rewritten
        /// instead of appended to.
        /// </summary>
        public static void AppendLog(string targetFile, string content,
            long? limitFileSize = null)
        {
            Instance.WriteTrace(targetFile, content, limitFileSize);
        }

        private void WriteTrace(string targetFile, string trace,
            long? limitFileSize)
        {
            // Errors are traced. When both server-mode flags are set they are rethrown; otherwise
            // a dialog is shown and the call returns normally.
            try
            {
                bool isFileSizeLimited = false;
                

                // Forward slashes become the platform separator before the directory is checked
                // and created.
                string filePath = targetFile.Replace('/', System.IO.Path.DirectorySeparatorChar);

                // Path directory not exist ?
                if (!Directory.Exists(System.IO.Path.GetDirectoryName(filePath)))
                {
                    // Create directory
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
                }

                // Manage limit file size ?
                if (limitFileSize.HasValue && limitFileSize > 0 &&
                    File.Exists(filePath))
                {
                    // Get file size
                    long fileSize = File.GetSize(filePath);
                    // Ok, limit file size reach
                    isFileSizeLimited = (fileSize >= limitFileSize * 1000000);
                }

                // Store command in global log file
                string[] lines = trace.Split("\n".ToCharArray());

                // Once the limit is reached, the file is replaced by this entry alone; a limit of
                // 5 rewrites a file that already holds 5,000,000 bytes or more. Splitting on "\n"
                // alone keeps any "\r" before it in the line text.
                if (!isFileSizeLimited)
                {
                    // Append line to file
                    File.AppendAllLines(filePath, lines, Encoding.UTF8);
                }
                else
                {
                    // Write new log file
                    File.WriteAllLines(filePath, lines, Encoding.UTF8);
                }
                // Each entry ends with an extra line break, which leaves a blank line between
                // entries.
                File.AppendAllText(filePath, Environment.NewLine);
            }
            catch (Exception vException)
            {
                // Trace error
                CFileTools.TraceError(vException);

                // Remote mode ?
                if ((CPersistentContext.IsServerMode) &&
                        (CPersistentContext.IsConnectServerMode))
                {
                    // Propagate error
                    throw;
                }
                else
                    MessageBoxTools.ShowModal("Error while writing log file!", "Script converter", EModalMessageBoxButton.Ok,
                                              MessageBoxImage.Error);
            }
        }
        #endregion

        #region sequencer convert
       
        /// <summary>
        /// Writes one sequencer file's orders to xmlWriter, between an open command and the execute
        /// and close commands. integrated is true for a SEQU line inside a stim script, where the
        /// caller still owns the root and the writer; when it is false, this method ends the root
        /// and closes the writer. Returns the isOk of the last converted order, false when none is
        /// read, and true when the file is missing.
        /// </summary>
        private bool OpenSequencerFile(string filenameRead, XmlWriter xmlWriter, bool integrated)
        {
            bool isOk = false;
            // Stays 0 unless the first global parameter is a TimeOut that carries a VALUE
            // attribute.
            var timeOut = 0;
            //check if file exists
            if (File.Exists(filenameRead))
            {
                var settingsReader = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
                using (var fileStreamRead = File.OpenRead(filenameRead))
                {
                    var xmlReader = XmlReader.Create(fileStreamRead, settingsReader);
                    
                    // Sequencer files are also read under an MPSCOPE element; without one, nothing
                    // is written, not even the sequence frame.
                    if (xmlReader.ReadToFollowing(MpscopeRootNAME))
                    {
                        //get timeout in global parameters
                        if (xmlReader.ReadToDescendant(MpscopeSequencerGlobalParameter) &&
                            xmlReader.ReadToDescendant(MpscopeSequencerSequ))
                        {
                            // Only the first SEQU under SEQU_GLOBALPARAMETER is examined. Its
                            // value is taken from the second attribute, and only when that
                            // attribute is named VALUE. A non-numeric value makes int.Parse throw
                            // out of this method.
                            var val = xmlReader.GetAttribute(MpscopeSequencerNAME);
                            if (!string.IsNullOrEmpty(val))
                            {
                                // The NAME comparison is exact and case-sensitive, so "TIMEOUT"
                                // leaves the timeout at 0.
                                if (val == "TimeOut")
                                {
                                    //we get the value of timeout attribute
                                    xmlReader.MoveToAttribute(1);
                                    if (xmlReader.Name == MpscopeSequencerValue)
                                    {
                                        timeOut = int.Parse(xmlReader.Value);
                                    }

                                }
                            }
                        }

                        //read if sequence contactless
                        var isClSequence = IsContactlessSequencer(filenameRead);

                        // IsContactlessSequencer rereads the file and chooses the contact or
                        // contactless frame once, from the first order. Without SEQU_ORDERS or a
                        // SEQU inside it, neither frame nor any command is written.
                        if (xmlReader.ReadToFollowing(MpscopeSequencerOrders) &&
                            xmlReader.ReadToDescendant(MpscopeSequencerSequ))
                        {
                            if (!isClSequence)
                            {
                                WriteOpenSequence(xmlWriter);
                            }
                            else
                            {
                                WriteOpenSequenceContactless( xmlWriter);
                            }

                            bool isOk2;
                            var continueParsing = false;
                            bool stopLoop;
                            // As in OpenScriptFile, the loop ends on stop, on a false return, or
                            // when no further SEQU sibling exists. The closing commands are still
                            // written afterwards.
                            do
                            {
                                isOk2 = ConvertSequencerCommand(xmlReader, xmlWriter, out isOk, out stopLoop, timeOut);
                                if (stopLoop)
                                    break;
                                continueParsing = (isOk2 && xmlReader.ReadToNextSibling(MpscopeSequencerSequ));
                            } while (continueParsing);

                            // The timeout read above is passed on; each close writer replaces
                            // int.MaxValue with its own default.
                            if (!isClSequence)
                            {
                                WriteCloseSequence(xmlWriter, timeOut);
                            }
                            else
                            {
                                WriteCloseSequenceContactless(xmlWriter, timeOut);
                            }

                        }
                    }

                    xmlReader.Close();
                   
                    // A standalone .seq conversion ends the LanraRa root opened by Convert and
                    // closes the writer; an inlined one leaves both to OpenScriptFile.
                    if (!integrated)
                    {
                        xmlWriter.WriteFullEndElement();
                        xmlWriter.Close();
                    }
                    
                }
            }
            else
            {
                // A missing file does not fail the caller. A CComment naming it is written and
                // true is returned, so a script with such a SEQU line keeps converting.
                GenerateLog("\nError while loading sequencer file : " + filenameRead + " (not found) !");
                xmlWriter.WriteStartElement(CommandElement);
                xmlWriter.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.CComment");

                var comment = "CComment";
                xmlWriter.WriteStartElement(comment);
                xmlWriter.WriteStartElement("Comment");
                xmlWriter.WriteValue("Unknown command : SEQU " + filenameRead);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                return true;
            }

            return isOk;
        }

        /// <summary>
        /// Decides from the first order only. Its VALUE is reduced to a command name by
        /// GetSequencerName and compared with a fixed list of contactless names. "SCENARIO
        /// PARAMETER EGT 12" gives "SCENARIOPARAMETEREGT", which is in the list. A file without
        /// orders counts as contact.
        /// </summary>
        private bool IsContactlessSequencer(string filename)
        {
            var settingsReader = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
            using (var fileStreamRead = File.OpenRead(filename))
            {
                var xmlReader = XmlReader.Create(fileStreamRead, settingsReader);
                if (xmlReader.ReadToFollowing(MpscopeSequencerOrders) && xmlReader.ReadToDescendant(MpscopeSequencerSequ))
                {
                    // A first SEQU without a VALUE attribute passes null to GetSequencerName,
                    // where Split throws.
                    var name = GetSequencerName(xmlReader.GetAttribute(MpscopeSequencerValue));
                    return (name == "SCENARIOPARAMETERCARD_TYPE"
                      || name == "SCENARIOPARAMETERSOF_HIGH"
                      || name == "SCENARIOPARAMETERSTART_BIT"
                      || name == "SCENARIOPARAMETERSTOP_BIT"
                      || name == "SCENARIOPARAMETEREGT"
                      || name == "SCENARIOPARAMETEREOF"
                      || name == "SCENARIOPARAMETERB1"
                      || name == "SCENARIOPARAMETERB2"
                      || name == "SCENARIOPARAMETERB3"
                      || name == "SCENARIOPARAMETERB4"
                      || name == "SCENARIOPARAMETERB5"
                      || name == "SCENARIOPARAMETERB6"
                      || name == "SCENARIOPARAMETERB7"
                      || name == "SCENARIOPARAMETERB8"
                      || name == "SCENARIOPARAMETERSOF_LOW"
                      || name == "SCENARIODOFIELD_STRENGTH"
                      || name == "SCENARIODOCHANGE_DATA_RATE"
                      || name == "SCENARIODOEXCHANGEPCDCRC"
                      || name == "SCENARIODOPARITY_ERROR"
                      || name == "SCENARIODOTRIGGER_OUT"
                      || name == "SCENARIODOUSER_EVENT"
                      || name == "SCENARIODOTEMPO"
                      );
                }
                xmlReader.Close();
            }
            return false;
        }

        /// <summary>
        /// Emits the marker command that opens a contact sequence: a Command with its type name and
        /// an empty COpenSequence element.
        /// </summary>
        private void WriteOpenSequence(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(CommandElement);
            xmlWriter.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.COpenSequence");

            xmlWriter.WriteStartElement("COpenSequence");
            xmlWriter.WriteEndElement();
            
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Counterpart of WriteOpenSequence for contactless sequences; only the type and element
        /// names differ.
        /// </summary>
        private void WriteOpenSequenceContactless(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(CommandElement);
            xmlWriter.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_OpenSequence");

            xmlWriter.WriteStartElement("CSeqCl_OpenSequence");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the execute command carrying the timeout, then the close command. An int.MaxValue
        /// timeout is written as -1; any other value, the default 0 included, is written as it is.
        /// </summary>
        private void WriteCloseSequence(XmlWriter xmlWriter, int timeOut)
        {
            if (timeOut == int.MaxValue)
                timeOut = -1;

            xmlWriter.WriteStartElement(CommandElement);
            xmlWriter.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.CExecuteSequence");

            xmlWriter.WriteStartElement("CExecuteSequence");
            xmlWriter.WriteStartElement("Timeout_s");
            xmlWriter.WriteValue(timeOut);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();

            // The close marker must follow the execute command; for contact sequences it uses the
            // Sequencer.Contact type name.
            xmlWriter.WriteStartElement(CommandElement);
            xmlWriter.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.Sequencer.Contact.CCloseSequence");

            xmlWriter.WriteStartElement("CCloseSequence");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Same shape as WriteCloseSequence, but with contactless types and a Timeout element; here
        /// int.MaxValue becomes 1000 instead of -1.
        /// </summary>
        private void WriteCloseSequenceContactless( XmlWriter xmlWriter, int timeOut)
        {
            if (timeOut == int.MaxValue)
                timeOut = 1000;

            xmlWriter.WriteStartElement(CommandElement);
            xmlWriter.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_ExecuteSequence");

            xmlWriter.WriteStartElement("CSeqCl_ExecuteSequence");
            xmlWriter.WriteStartElement("Timeout");
            xmlWriter.WriteValue(timeOut);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();


            xmlWriter.WriteStartElement(CommandElement);
            xmlWriter.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.Sequencer.Contactless.CSeqCl_CloseSequence");

            xmlWriter.WriteStartElement("CSeqCl_CloseSequence");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Joins the leading non-numeric tokens of a space-separated order and stops at the first
        /// token int.Parse accepts. Three shapes stop at the first token that is not a keyword:
        /// three tokens starting "EXCHG SEND", four starting "SCENARIO DO TEMPO", and seven or
        /// eight starting "SCENARIO DO EXCHANGE". So "EXCHG SEND 00A4" gives "EXCHGSEND" and
        /// "SCENARIO DO TEMPO 1.5" gives "SCENARIODOTEMPO".
        /// </summary>
        private string GetSequencerName(string value)
        {
            var split = value.Split(' ');
            string name = string.Empty;

            foreach (var s in split)
            {
                try
                {
                    // A token that parses as an integer skips the catch and reaches the break
                    // below, which ends the name.
                    int.Parse(s);
                }
                catch (Exception)
                {
                    if (split.Length == 3 && split[0] == "EXCHG" && split[1] == "SEND")
                    {
                        if (s != "EXCHG" && s != "SEND")
                        {
                            break;
                        }
                    }
                    else if (split.Length == 4 && split[0] == "SCENARIO" && split[1] == "DO" && split[2] == "TEMPO")
                    {
                        if (s != "SCENARIO" && s != "DO" && s != "TEMPO")
                        {
                            break;
                        }
                    }
                    else if ((split.Length == 7)  || (split.Length == 8))
                    {
                        if (split[0] == "SCENARIO" && split[1] == "DO" && split[2] == "EXCHANGE")
                        {
                            if (s != "SCENARIO" && s != "DO" && s != "EXCHANGE")
                            {
                                break;
                            }
                        }
                    }
                    // Outside the three shapes, every non-numeric token before the first number is
                    // kept, so "SCENARIO PARAMETER EOF 3" gives "SCENARIOPARAMETEREOF".
                    name += s;

                    continue;
                }
                break;
            }
            return name;
        }

        /// <summary>
        /// Collects the parameter tokens of an order. Every token int.Parse accepts is kept but
        /// rewritten through the integer, so "007" becomes "7" and a frame such as "0026" becomes
        /// "26". Non-numeric tokens are kept only in the three shapes GetSequencerName recognizes,
        /// and only when they are not keywords; elsewhere they are dropped. "EXCHG SEND 00A4" gives
        /// ["00A4"] and "SCENARIO PARAMETER B3 5" gives ["5"].
        /// </summary>
        private List<string> GetSequencerValues(string value)
        {
            var split = value.Split(' ');
            var values = new List<string>();


            foreach (var s in split)
            {
                try
                {
                    var i = (int.Parse(s));
                    values.Add(i.ToString(CultureInfo.InvariantCulture));
                }
                catch (Exception)
                {
                    if (split.Length == 3 && split[0] == "EXCHG" && split[1] == "SEND")
                    {
                        if (s != "EXCHG" && s != "SEND")
                        {
                            values.Add( s );
                        }
                    }
                    else if (split.Length == 4 && split[0] == "SCENARIO" && split[1] == "DO" && split[2] == "TEMPO")
                    {
                        if (s != "SCENARIO" && s != "DO" && s != "TEMPO")
                        {
                            values.Add(s);
                        }
                    }
                    else if ((split.Length == 7)  || (split.Length == 8))
                    {
                        if (split[0] == "SCENARIO" && split[1] == "DO" && split[2] == "EXCHANGE")
                        {
                            if (s != "SCENARIO" && s != "DO" && s != "EXCHANGE")
                            {
                                values.Add(s);
                            }
                        }
                    }
                    continue;
                }
            }
            return values;
        }

        /// <summary>
        /// Writes the body of sequencer commands from positional parameters, keyed by the last
        /// segment of the resource type name. Enum.Parse accepts a member name or a numeric string,
        /// and ToString writes the member name, so a parameter normalized to "1" becomes the name
        /// of the member with value 1. Too few parameters or an unknown enum name throw, and
        /// ConvertSequencerCommand catches that as a failure of this order only. Any other name
        /// returns false, so the caller uses indexed resource keys.
        /// </summary>
        private bool ManageSequencerCommandManually(XmlWriter writer, XmlReader xmlReader,
            out bool isOk,
            string commandName,
            List<string> parameters,
            string oldCommandName)
        {
            isOk = true;
            switch (commandName)
            {
                // Parameters are pin, state and an optional mode, written in reverse order, with
                // Mode only when a third parameter exists.
                case "CSeqContact":
                    if (parameters.Count > 2)
                    {
                        writer.WriteStartElement("Mode");
                        writer.WriteValue(Enum.Parse(typeof(EExecutionMode), parameters[2]).ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteStartElement("State");
                    writer.WriteValue(Enum.Parse(typeof(EPinState), parameters[1]).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("Pin");
                    writer.WriteValue(Enum.Parse(typeof(EPin), parameters[0]).ToString());
                    writer.WriteEndElement();
                    break;
                // NsValue takes the first parameter unchanged, and Unit takes the second as a
                // CWaitTime.EWaitTimeUnit name.
                case "CSeqWaitTime":
                    writer.WriteStartElement("NsValue");
                    writer.WriteValue(parameters[0]);
                    writer.WriteEndElement();
                    writer.WriteStartElement("Unit");
                    writer.WriteValue(Enum.Parse(typeof(CWaitTime.EWaitTimeUnit), parameters[1]).ToString());
                    writer.WriteEndElement();
                    break;
                // After the chosen event and character count, ListEvents repeats every EWaitEvent
                // member name, whatever the order's values.
                case "CSeqWaitEvent":
                    writer.WriteStartElement("WaitEvent");
                    writer.WriteValue(Enum.Parse(typeof(EWaitEvent), parameters[0]).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("NbCharacters");
                    writer.WriteValue(parameters[1]);
                    writer.WriteEndElement();
                    writer.WriteStartElement("ListEvents");
                    foreach (var s in Enum.GetNames(typeof(EWaitEvent)))
                    {
                        writer.WriteStartElement("EWaitEvent");
                        writer.WriteValue(s);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    break;
                // Any parameter means a parity error count is given: ["3"] gives ErrorNumberOut 3
                // with IsParityOut true, and no parameter gives 0 with false.
                case "CSeqParity":
                    if (parameters.Count > 0)
                    {
                        writer.WriteStartElement("ErrorNumberOut");
                        writer.WriteValue(parameters[0]);
                        writer.WriteEndElement();
                        writer.WriteStartElement("IsParityOut");
                        writer.WriteValue("true");
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("ErrorNumberOut");
                        writer.WriteValue("0");
                        writer.WriteEndElement();
                        writer.WriteStartElement("IsParityOut");
                        writer.WriteValue("false");
                        writer.WriteEndElement();
                    }
                    break;
                case "CSeqClockSource":
                    writer.WriteStartElement("D1");
                    writer.WriteValue(Enum.Parse(typeof(EClockSource), parameters[0]).ToString());
                    writer.WriteEndElement();
                    break;
                // With two or more values, each goes into BitsEtuWidth, and the first also into
                // AllBitEtuWidth with AllBitsEnabled true, so ["10", "12"] lists 10 and 12. A
                // single value sets only AllBitEtuWidth, with false. No value at all throws.
                case "CSeqBitEtuWitdh":
                    if (parameters.Count > 1)
                    {
                        writer.WriteStartElement("BitsEtuWidth");
                        foreach (var par in parameters)
                        {
                            writer.WriteStartElement("int");
                            writer.WriteValue(par);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteStartElement("AllBitEtuWidth");
                        writer.WriteValue(parameters[0]);
                        writer.WriteEndElement();
                        writer.WriteStartElement("AllBitsEnabled");
                        writer.WriteValue("true");
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("AllBitEtuWidth");
                        writer.WriteValue(parameters[0]);
                        writer.WriteEndElement();
                        writer.WriteStartElement("AllBitsEnabled");
                        writer.WriteValue("false");
                        writer.WriteEndElement();
                    }
                    break;
                case "CSeqUserEvent":
                    writer.WriteStartElement("UserEvent");
                    writer.WriteValue(Enum.Parse(typeof(EUserEvent), parameters[0]).ToString());
                    writer.WriteEndElement();
                    break;
                // Parameters are start, duration and stop state, and they are written in reverse
                // order.
                case "CSeqGlitchClock":
                    writer.WriteStartElement("StopState");
                    writer.WriteValue(
                        Enum.Parse(typeof (CPerturbationGlitchClock.EClockState), parameters[2]).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("GlitchDuration_ns");
                    writer.WriteValue(parameters[1]);
                    writer.WriteEndElement();
                    writer.WriteStartElement("GlitchStart_ns");
                    writer.WriteValue(parameters[0]);
                    writer.WriteEndElement();
                    break;
                // The order's card type counts from one while the factory index counts from zero,
                // so "1" asks for index 0. DataCode is always "0".
                case "CSeqCl_SelectCardType":
                    var clPiccFactory = new CContactLessEFactory();
                    var clCardType = clPiccFactory.GetClCardType(int.Parse(parameters[0])-1);

                    writer.WriteStartElement("Label");
                    writer.WriteValue(clCardType.Label);
                    writer.WriteEndElement();
                    writer.WriteStartElement("CardType");
                    writer.WriteValue(clCardType.CardType.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("DataCode");
                    writer.WriteValue("0");
                    writer.WriteEndElement();
                    break;
                // CommandType comes from the end of the original order name rather than from a
                // parameter: "SCENARIOPARAMETERB1" gives "b0", up to "B8" giving "b7". A name that
                // matches none of the suffixes leaves CommandType empty.
                case "CSeqCl_FramingTypeB":
                    writer.WriteStartElement("ParameterValue");
                    writer.WriteValue(parameters[0]);
                    writer.WriteEndElement();
                    writer.WriteStartElement("CommandType");

                    if (oldCommandName.EndsWith("SOF_LOW"))
                        writer.WriteValue("SOF_Low");
                    else if (oldCommandName.EndsWith("SOF_HIGH"))
                        writer.WriteValue("SOF_High");
                    else if (oldCommandName.EndsWith("START_BIT"))
                        writer.WriteValue("Start");
                    else if (oldCommandName.EndsWith("B1"))
                        writer.WriteValue("b0");
                    else if (oldCommandName.EndsWith("B2"))
                        writer.WriteValue("b1");
                    else if (oldCommandName.EndsWith("B3"))
                        writer.WriteValue("b2");
                    else if (oldCommandName.EndsWith("B4"))
                        writer.WriteValue("b3");
                    else if (oldCommandName.EndsWith("B5"))
                        writer.WriteValue("b4");
                    else if (oldCommandName.EndsWith("B6"))
                        writer.WriteValue("b5");
                    else if (oldCommandName.EndsWith("B7"))
                        writer.WriteValue("b6");
                    else if (oldCommandName.EndsWith("B8"))
                        writer.WriteValue("b7");
                    else if (oldCommandName.EndsWith("STOP_BIT"))
                        writer.WriteValue("Stop");
                    else if (oldCommandName.EndsWith("EGT"))
                        writer.WriteValue("EGT");
                    else if (oldCommandName.EndsWith("EOF"))
                        writer.WriteValue("EOF");
                    writer.WriteEndElement();
                    break;
                // The first parameter selects the Pcd rate from the transmit list and the second
                // the Picc rate from the receive list. Each is written with the label, rate and
                // code of the list entry.
                case "CSeqCl_DataRate":
                    writer.WriteStartElement("Pcd");

                    var pcdDataRate = CClDataRateTxList.GetClDataRateTx(parameters[0]);
                    writer.WriteStartElement("Label");
                    writer.WriteValue(pcdDataRate.Label);
                    writer.WriteEndElement();

                    writer.WriteStartElement("DataRate");
                    writer.WriteValue(pcdDataRate.DataRate.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("DataCode");
                    writer.WriteValue(pcdDataRate.DataCode);
                    writer.WriteEndElement();


                    writer.WriteEndElement();

                    writer.WriteStartElement("Picc");

                    var piccDataRate = CClDataRateRxList.GetClDataRateRx(parameters[1]);
                    writer.WriteStartElement("Label");
                    writer.WriteValue(piccDataRate.Label);
                    writer.WriteEndElement();

                    writer.WriteStartElement("DataRate");
                    writer.WriteValue(piccDataRate.DataRate.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("DataCode");
                    writer.WriteValue(piccDataRate.DataCode);
                    writer.WriteEndElement();


                    writer.WriteEndElement();
                    break;
                // Positions are PCD CRC, bit count, frame, wait-for-receive and an optional
                // no-answer delay. The two flags get the "EXCHANGE_" prefix, and the delay is
                // taken from the order only when exactly five parameters exist, otherwise 0.
                // Because GetSequencerValues rewrites numeric tokens, an all-digit frame has lost
                // its leading zeros by the time it arrives here.
                case "CSeqCl_Exchange":
                    writer.WriteStartElement("PcdCrc");
                    writer.WriteValue("EXCHANGE_" + parameters[0]); //enable or disable
                    writer.WriteEndElement();
                    writer.WriteStartElement("NbBitsToSend");
                    writer.WriteValue(parameters[1]);
                    writer.WriteEndElement();
                    writer.WriteStartElement("Frame");
                    writer.WriteValue(parameters[2]);
                    writer.WriteEndElement();
                    writer.WriteStartElement("WaitRx");
                    writer.WriteValue("EXCHANGE_" + parameters[3]); //enable or disable
                    writer.WriteEndElement();
                    writer.WriteStartElement("NoAnswerDelay");
                    if (parameters.Count == 5)
                    {
                        writer.WriteValue(parameters[4]);
                    }
                    else
                    {
                        writer.WriteValue(0);
                    }
                    writer.WriteEndElement();
                    break;
                // A trigger value that is not an integer is written as "0", since TryParse leaves
                // v at zero.
                case "CSeqCl_TriggerOut":
                    writer.WriteStartElement("TriggerOut");
                    writer.WriteValue(
                        Enum.Parse(typeof (CClTriggerOut.ETriggerOut), parameters[0]).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("TriggerValue");
                    int v;
                    int.TryParse(parameters[1], out v);
                    writer.WriteValue(v.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                    break;
                case "CSeqCl_UserEvent":
                    writer.WriteStartElement("UserEvent");
                    writer.WriteValue(Enum.Parse(typeof (EUserEvent), parameters[0]).ToString());
                    writer.WriteEndElement();
                    break;
                // The value is scaled by 1000 and truncated toward zero: "1.5" gives 1500 and
                // "0.0004" gives 0. decimal.Parse uses the current culture, so the decimal
                // separator must match it.
                case "CSeqCl_FrameDelayTime":
                    writer.WriteStartElement("ParameterValue");
                    var decimalNumber = decimal.Parse(parameters[0]);
                    var intValue = (int)(decimalNumber * 1000);
                    writer.WriteValue(intValue);
                    writer.WriteEndElement();
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the SEQU order under the reader into one Command element, with the same return,
        /// isOk and stop rules as ConvertCommand. Name and parameters both come from the single
        /// VALUE attribute rather than from separate attributes.
        /// </summary>
        private bool ConvertSequencerCommand(XmlReader reader, XmlWriter writer, out bool isOk, out bool stop,
            int timeout
            )
        {
            var continueParsing = true;
            isOk = true;
            stop = false;
            var cmdAttribute = reader.GetAttribute(MpscopeSequencerValue);

            // An order without VALUE writes nothing and counts as failed, and parsing continues.
            if (string.IsNullOrEmpty(cmdAttribute))
            {
                isOk = false;
                return true;
            }

            var isCommented = false;
            // A leading semicolon marks the order as commented out. Replace then removes every
            // semicolon in the text, not only the first.
            if (cmdAttribute.StartsWith(";"))
            {
                isCommented = true;
                cmdAttribute = cmdAttribute.Replace(";","");
            }

            // Parameters must be taken from the full text before cmdAttribute is overwritten with
            // the bare name on the next line.
            var parameters = GetSequencerValues(cmdAttribute);
            cmdAttribute = GetSequencerName(cmdAttribute);

            // A missing key yields null, and the order becomes a CComment below.
            string newCmdAttribute = ConverterResource.ResourceManager.GetString(cmdAttribute + SequencerCommandMark);

            if (newCmdAttribute != null)
            {
                // The command is written apart and copied to the script once whole, so a line
                // that fails midway leaves no element open around the next ones.
                var script = writer;
                var command = new XDocument();
                writer = command.CreateWriter();
                try
                {
                    writer.WriteStartElement(CommandElement);
                    writer.WriteAttributeString(TypeAttributeNAME, newCmdAttribute);

                    var split = newCmdAttribute.Split('.');

                    var cmdName = split[split.Length - 1];
                    writer.WriteStartElement(cmdName);

                    // The Commented flag is written as the first child of the command element.
                    if (isCommented)
                    {
                        writer.WriteStartElement(Comment);
                        writer.WriteValue("true");
                        writer.WriteEndElement();
                    }

                    // When the bare name is itself a resource key, its value names a wrapper
                    // element. That element encloses every parameter and is closed before the
                    // command element.
                    var commandLabel = ConverterResource.ResourceManager.GetString(cmdAttribute);
                    if (commandLabel != null)
                    {
                        writer.WriteStartElement(commandLabel);
                    }

                    //manage  command manually
                    var isManaged = ManageSequencerCommandManually(writer, reader, out isOk, cmdName, parameters,
                        cmdAttribute);

                    // Unmanaged commands map parameters by position: the nth value goes to an
                    // element named by the key "<name>_<n>", counted from 0. An unmapped position
                    // is logged and skipped, and the counter still advances, so later positions
                    // keep their index.
                    if (!isManaged)
                    {
                        int compt = 0;

                        foreach (var parameter in parameters)
                        {

                            var newParameter = ConverterResource.ResourceManager.GetString(cmdAttribute + '_' + compt);
                            compt++;

                            if (newParameter != null)
                            {
                                writer.WriteStartElement(newParameter);
                                writer.WriteValue(parameter);
                                writer.WriteEndElement();
                            }
                            else
                                GenerateLog(" Unknown parameter \"" + parameter + "\" in command \"" + cmdAttribute + "\"");
                        }
                    }
                    // These closes pair with the wrapper label, when one was opened, the
                    // command-name element and the Command element opened above.
                    if (commandLabel != null)
                        writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // Close commits the fragment to the XDocument; only then is the whole command
                    // copied to the script.
                    writer.Close();
                    command.Root.WriteTo(script);
                    isOk = isOk;
                }
                catch (InvalidOperationException)
                {
                    // Ends the order loop in OpenSequencerFile without writing this command.
                    stop = true;
                    GenerateLog(" Command has a wrong format");
                }
                catch (Exception ex)
                {
                    // Other failures, such as a failed Enum.Parse or int.Parse or a missing
                    // parameter index, drop only this order.
                    isOk = false;
                    GenerateLog(ex.Message);
                }
            }
            else
            {
                // As in ConvertCommand, an unmapped order stays visible as a CComment naming the
                // bare name, written straight to the output writer.
                isOk = false;
                GenerateLog("Warning : unknown command \"" + cmdAttribute + "\" while loading file");
                //unknown command
                writer.WriteStartElement(CommandElement);
                writer.WriteAttributeString(TypeAttributeNAME, "MPManager.LanraRa.ScriptCommand.CComment");

                var comment = "CComment";
                writer.WriteStartElement(comment);
                writer.WriteStartElement("Comment");
                writer.WriteValue("Unknown command : " + cmdAttribute);
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();
                continueParsing = true;
            }
            return continueParsing;
        }

        #endregion
    }
}
