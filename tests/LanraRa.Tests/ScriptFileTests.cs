/*
 * Tests for script files: opening them, running them as one step, converting legacy .stim and .seq
 * files, and filtering the command palette. Each test works on XML text held in memory and reaches
 * private steps of CFileController and CScriptConverter through reflection. ScriptText serializes
 * commands into LanraRa/Command elements, and ForEachCommand hands the reader to a step at each
 * Command. OpenScriptText and RunScriptText use that walk to call the loader's ReadCommand or
 * ExecuteCommandNative. ConvertLines writes legacy lines as a LanraRa fragment that OpenScriptText
 * can then read. Each test connects a CCoupler with Instrument.Connect, and the interfaces it is
 * given decide the results the test expects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;
using LanraRa.Converter;
using LanraRa.ScriptCommand;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.R14443;
using LanraRa.ScriptCommand.R14443.TypeB;
using LanraRa.ScriptCommand.R7816;
using LanraRa.ScriptCommand.RLlc;
using LanraRa.ScriptCommand.RSWP;
using LanraRa.ScriptCommand.Sequencer.Contact;
using MPSDK.Coupler;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// Script files opened (the loader's per-command step), run as one step (the macro command's
    /// job), legacy .stim and .seq import and the command palette. Reading and writing the files
    /// go through AlphaFS, which needs Windows, so the steps are driven on the file's text, one
    /// Command element after another.
    /// </summary>
    public class ScriptFileTests
    {
        /// <summary>
        /// Static and instance flags are combined, so one constant finds the static
        /// ExecuteCommandNative (invoked with a null target), the instance ReadCommand and the
        /// static Instance property.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// The text of a script file: the LanraRa root and one Command element a command, each
        /// holding the command's XML form.
        /// </summary>
        private static string ScriptText(params IScriptCommand[] commands)
        {
            // The root's attributes are fixed; only the Command children vary between tests.
            var text = new StringBuilder("<LanraRa Version=\"3.0\" NbLoop=\"1\" StopOnError=\"False\">");
            foreach (var command in commands)
            {
                // Each command is serialized into its own writer, so its element can be placed
                // inside a Command wrapper.
                var xml = new StringWriter();
                // The XML declaration is omitted because a declaration in the middle of the
                // document would make the combined text unreadable by XmlReader.
                using (var writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    new XmlSerializer(command.GetType()).Serialize(writer, command);
                // The Type attribute carries the assembly-qualified name of the command's type.
                // Tests that need old type names, or names that don't resolve, add Command
                // elements by text replacement instead.
                text.Append("<Command Type=\"" + command.GetType().AssemblyQualifiedName + "\">" + xml + "</Command>");
            }
            return text.Append("</LanraRa>").ToString();
        }

        /// <summary>
        /// The step gets the reader placed on a Command element. After the step returns,
        /// ReadToNextSibling searches from wherever the step left the reader.
        /// </summary>
        private static void ForEachCommand(string scriptText, Action<XmlReader> step)
        {
            var reader = XmlReader.Create(new StringReader(scriptText));
            reader.ReadToFollowing("LanraRa");
            // ReadToDescendant returns false when the root has no Command child, so an empty
            // script never calls the step.
            if (reader.ReadToDescendant("Command"))
            {
                do
                {
                    step(reader);
                }
                while (reader.ReadToNextSibling("Command"));
            }
        }

        /// <summary>
        /// Runs the commands of a script file's text on the instrument one after another, as the
        /// macro command does with the file it names.
        /// </summary>
        private static List<string> RunScriptText(string scriptText, CCoupler coupler)
        {
            // One engine serves every command, so its LogText collects the lines of the whole
            // script in order.
            var engine = new CNativeEngine(null, coupler);
            var executeCommand = typeof(CFileController).GetMethod("ExecuteCommandNative", Private);
            // The target is null because ExecuteCommandNative is static. Each command gets a fresh
            // ScriptCommandArgs.
            ForEachCommand(scriptText, reader => executeCommand.Invoke(null, new object[] { reader, coupler, new ScriptCommandArgs(), engine }));
            return engine.LogText.ToList();
        }

        /// <summary>
        /// Opens a script file's text as the loader does, with the palette's commands as those a
        /// type name it can't load is looked up among.
        /// </summary>
        private static List<IScriptCommand> OpenScriptText(string scriptText, params Type[] palette)
        {
            var loader = new CFileController(new CScriptModel());
            // The palette types are the only commands the loader can map a type name to when that
            // name fails to load.
            loader.LoadAvailableScriptCommands(palette);
            var readCommand = typeof(CFileController).GetMethod("ReadCommand", Private);
            var commands = new List<IScriptCommand>();
            // ReadCommand appends what it reads to the commands list. That may be the command
            // itself or a CComment standing in for it.
            ForEachCommand(scriptText, reader => readCommand.Invoke(loader, new object[] { reader, commands, null, null }));
            return commands;
        }

        /// <summary>
        /// Each opened command as its type and the values it shows in the script.
        /// </summary>
        private static IEnumerable<string> Shown(IEnumerable<IScriptCommand> commands)
        {
            // A CComment shows its Comment text; every other command shows its InParameter.
            return commands.Select(c => c.GetType().Name + ": " + (c is CComment comment ? comment.Comment : c.InParameter));
        }

        [Fact]
        public void OpenedScriptTakesMpm2NamesAndCommentsOutWhatTheInstrumentLacks()
        {
            // The coupler offers only the R7816 interface, so the LLC command cannot stay in the
            // opened script.
            Instrument.Connect(new CCoupler("TC3", EProtocolInterface.R7816));
            // Two more commands are added by text: one under an old MPManager-prefixed type name
            // and one whose type doesn't exist.
            var text = ScriptText(new CR7816SendApdu { Cla = "00", Ins = "B0", P1 = "00", P2 = "00", Le = 8 }, new CRLlcActivate())
                .Replace("</LanraRa>", "<Command Type=\"MPManager.LanraRa.ScriptCommand.Miscellaneous.CRTempo, MPManager.LanraRa\"><CRTempo><Timeout>5</Timeout></CRTempo></Command>" +
                         "<Command Type=\"LanraRa.ScriptCommand.CUnknownThing\"><CUnknownThing/></Command></LanraRa>");

            var opened = OpenScriptText(text, typeof(CRTempo), typeof(CR7816SendApdu));

            // The LLC command is replaced by a comment, the old name resolves to CRTempo through
            // the palette, and the unknown type becomes a comment.
            Assert.Equal(new[] { "CR7816SendApdu: Custom : 00B00000-08", "CComment: Command LLC:Activate not valid for the TC3 coupler. Please verify if the firmware version is compatible with the command, or if a license is required.",
                                 "CRTempo: 5 ms", "CComment: Unable to load command : LanraRa.ScriptCommand.CUnknownThing" }, Shown(opened));
            // The comment keeps the command it replaced, so the original is not lost.
            Assert.IsType<CRLlcActivate>(((CComment)opened[1]).CurrentReplacedCommand);
            // The legacy Timeout element of 5 is read into Tempo.
            Assert.Equal(5, ((CRTempo)opened[2]).Tempo);
        }

        [Fact]
        public void SavedScriptRunsAsOneStepWithItsLegacyEntries()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.R7816);
            Instrument.Connect(coupler);
            var text = ScriptText(
                    new CR7816SendApdu { Cla = "00", Ins = "A4", P1 = "04", P2 = "00", HexDataIn = "3F00", SW = "9000" },
                    new CR7816SendApdu { Cla = "00", Ins = "B0", P1 = "00", P2 = "00", Commented = true },
                    new CR7816SendApdu { Cla = "00", Ins = "C0", P1 = "00", P2 = "00", Le = 2 })
                .Replace("</LanraRa>", "<Command Type=\"MPManager.LanraRa.ScriptCommand.CComment\"><CComment><Comment>from MPM2</Comment></CComment></Command></LanraRa>");

            var log = RunScriptText(text, coupler);

            // Only two frames are sent because the commented command is skipped. The first frame
            // traces as 00 A4 04 00, then Lc 02, data 3F00 and a trailing 00. The last frame ends
            // with Le 02.
            Assert.Equal(new[] { "SendFrame(00A40400023F0000)", "SendFrame(00C0000002)" },
                         coupler.Journal.Where(c => c.Member == "SendFrame").Select(c => c.ToString()));
            Assert.Contains(log, line => line.Contains("from MPM2"));
        }

        /// <summary>
        /// The text of a converted file: each legacy line (a LINE of a .stim file, or a SEQU of a
        /// .seq file) written as a Command element by the converter's step for it. Reading and
        /// writing the files goes through AlphaFS, so the lines are driven one by one.
        /// </summary>
        private static string ConvertLines(string legacy, string line, string convertStep, params object[] more)
        {
            // The converter is a singleton reached through its private static Instance property.
            var converter = typeof(CScriptConverter).GetProperty("Instance", Private).GetValue(null);
            // The converter gets an empty log builder before conversion, and the later GetLog
            // assertions check the messages this conversion produced.
            typeof(CScriptConverter).GetField("_logBuilder", Private).SetValue(converter, new StringBuilder());
            var output = new StringBuilder();
            // Fragment conformance lets the output start directly with the LanraRa element and
            // write no declaration.
            using (var writer = XmlWriter.Create(output, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                writer.WriteStartElement("LanraRa");
                var reader = XmlReader.Create(new StringReader(legacy));
                // The do-while loop calls the step once even if no line element was found, so the
                // legacy text must hold at least one.
                reader.ReadToFollowing(line);
                do
                {
                    // Each convert step takes the reader, the writer and two nulls. Any extra
                    // arguments are appended after them.
                    typeof(CScriptConverter).GetMethod(convertStep, Private).Invoke(converter, new object[] { reader, writer, null, null }.Concat(more).ToArray());
                }
                while (reader.ReadToNextSibling(line));
                writer.WriteEndElement();
            }
            return output.ToString();
        }

        [Fact]
        public void ConvertedStimOpensAsTheProjectsCommandsAndUnknownLinesAsComments()
        {
            // The coupler offers the 7816, 14443 Type A and Type B interfaces, so each converted
            // command is valid on it.
            Instrument.Connect(new CCoupler("TC3", EProtocolInterface.R7816, EProtocolInterface.R14443_TypeA, EProtocolInterface.R14443_TypeB));
            const string stim = "<MPSCOPE><LINE_ORDERS>" +
                                "<LINE CMD=\"Apdu\" HEADER=\"00A40400h\" LC=\"02h\" LCDATA=\"3F00h\" SW=\"9000h\" RETCODE=\"0\"/>" +
                                "<LINE CMD=\"PPS\" T=\"x\" F=\"372\" D=\"1\"/>" +
                                "<LINE CMD=\"RCMD\" REMOTECMD=\"RESET CPL\" CPL=\"7\" REPREMOTE=\"0 RESET 7\"/>" +
                                "<LINE CMD=\"ExchangeCommand\" COMMAND=\"5000\" LNG=\"4\"/>" +
                                "<LINE CMD=\"RequestB\" SLOT=\"4\"/>" +
                                "<LINE CMD=\"Teleport\"/>" +
                                "</LINE_ORDERS></MPSCOPE>";

            // The legacy lines are converted first, then the result is opened with the project's
            // command types as the palette.
            var opened = OpenScriptText(ConvertLines(stim, "LINE", "ConvertCommand"), typeof(CR7816SendApdu), typeof(CRemoteCommand), typeof(CR14443_ExchangeCommand), typeof(CR14443_B_Request), typeof(CComment));

            // The PPS line has a non-numeric T and produces no command, only a format error in the
            // log. RCMD keeps its command, but the unknown CPL parameter is logged.
            Assert.Equal(new[] { "CR7816SendApdu: Custom : 00A40400-02-3F00- 00", "CRemoteCommand: RESET CPL", "CR14443_ExchangeCommand: Bits Nb: 16 - Command: 5000",
                                 "CR14443_B_Request: Slot number: 2 - AFI: 00", "CComment: Unknown command : Teleport" }, Shown(opened));
            Assert.Equal("9000", ((CR7816SendApdu)opened[0]).SW);
            Assert.Equal(MPSDK.SmartCard.P14443_3.TypeB.ESlotNumber.N_4, ((CR14443_B_Request)opened[3]).SlotNumberValue);
            Assert.Contains("Warning : unknown command \"Teleport\" while loading file", CScriptConverter.GetLog());
            Assert.Contains("Unknown parameter \"CPL\" in command \"RCMD\"", CScriptConverter.GetLog());
            Assert.Contains("Input string was not in a correct format", CScriptConverter.GetLog());
        }

        [Fact]
        public void ConvertedSeqOpensAsTheSequencersActions()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.Sequencer);
            // The sequencer lists its actions in AvailableCommands, which is filled here before
            // the coupler is connected.
            foreach (var action in new[] { ESeqAction.ActivationCold, ESeqAction.PARAM_VCC, ESeqAction.ExchgSendIsoData, ESeqAction.MEASURE_BURST, ESeqAction.DecativationAction })
                ((CContactSequencer)coupler.GetProtocolInterface(EProtocolInterface.Sequencer)).AvailableCommands.Add(action);
            Instrument.Connect(coupler);
            const string seq = "<MPSCOPE><SEQU_ORDERS>" +
                               "<SEQU VALUE=\"ACTIVATION COLD 500 2\"/><SEQU VALUE=\"WAIT TIME 100\"/><SEQU VALUE=\"PARAMETER VCC 3000\"/>" +
                               "<SEQU VALUE=\"EXCHG SEND 00A4040000\"/><SEQU VALUE=\"MEASURE BURST\"/>" +
                               "<SEQU VALUE=\"DEACTIVATION 100 200 300\"/><SEQU VALUE=\"TELEPORT 1\"/>" +
                               "</SEQU_ORDERS></MPSCOPE>";

            // The sequencer step takes one more argument, passed here as 0.
            var opened = OpenScriptText(ConvertLines(seq, "SEQU", "ConvertSequencerCommand", 0), typeof(CSeqActivationCold), typeof(CSeqVcc), typeof(CSeqExchgSend), typeof(CSeqMeasureBurst), typeof(CSeqDeactivation), typeof(CComment));

            // Seven SEQU lines open as six entries: WAIT TIME produces none, and TELEPORT becomes
            // a comment.
            Assert.Equal(new[] { "CSeqActivationCold: Activation Cold: 500 Additional: 2", "CSeqVcc: 3000 mV", "CSeqExchgSend: 00-A4-04-00-00",
                                 "CSeqMeasureBurst: Current Measure on VCC - Current Range: 1A - Voltage Measure on VCC",
                                 "CSeqDeactivation: Reset low to clock off: 100 ns  Clock off to IO Low: 200 ns I/O Off to Vcc Off: 300 ns", "CComment: Unknown command : TELEPORT" },
                         Shown(opened));
            Assert.Contains("Warning : unknown command \"TELEPORT\" while loading file", CScriptConverter.GetLog());
        }

        [Fact]
        public void MacroWithoutAScriptFileFailsTheStep()
        {
            var coupler = new CCoupler("TC3");
            Instrument.Connect(coupler);

            // A file name made only of a space counts as empty and fails the step.
            var result = Instrument.Run(new CScriptMacro { ScriptFilename = " " }, coupler, out _);

            Assert.True(result.Failed);
            Assert.Contains("File name is empty", result.Result);
        }

        [Fact]
        public void PaletteListsTheCommandsTheInstrumentOffers()
        {
            var model = new CScriptModel();
            var palette = new CCommandChoiceController(model);
            // The palette made once from every command of the plug-in (a scan of the assembly, which
            // Mono cannot load whole) is filtered again for each instrument connected.
            var made = new List<IScriptCommand> { new CRTempo(), new CR14443_PowerOn(), new CR7816SendApdu(), new CComment(), new CRLlcActivate(), new CRSwpActivate() };
            // The palette's full list is set directly, so ChangeCoupler filters this fixed set of
            // six commands.
            typeof(CCommandChoiceController).GetField("_allCommands", Private).SetValue(palette, made);

            palette.ChangeCoupler(new CCoupler("TC3", EProtocolInterface.R7816));
            var iso7816 = model.AvailableCommandList.Select(c => c.CommandType).ToList();
            palette.ChangeCoupler(new CCoupler("TC3", EProtocolInterface.RLlc));
            var llc = model.AvailableCommandList.Select(c => c.CommandType).ToList();
            // With no coupler the palette offers nothing, which the final assertion checks.
            palette.ChangeCoupler(null);

            // In the palette's order: ISO7816 or LLC before Miscellaneous.
            Assert.Equal(new[] { typeof(CR7816SendApdu), typeof(CComment), typeof(CRTempo) }, iso7816);
            Assert.Equal(new[] { typeof(CRLlcActivate), typeof(CComment), typeof(CRTempo) }, llc);
            Assert.Empty(model.AvailableCommandList);
        }
    }
}
