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
    /// Script files run as one step (the macro command's job), legacy .stim import and the command
    /// palette. Opening and saving a file go through AlphaFS, which needs Windows, and the loader's
    /// per-command fixes name a command class that holds a WPF view model, which Mono cannot load;
    /// so the WPF-free code that runs a file's commands is driven on the file's text, one Command
    /// element after another.
    /// </summary>
    public class ScriptFileTests
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// The text of a script file: the LanraRa root and one Command element a command, each
        /// holding the command's XML form.
        /// </summary>
        private static string ScriptText(params IScriptCommand[] commands)
        {
            var text = new StringBuilder("<LanraRa Version=\"3.0\" NbLoop=\"1\" StopOnError=\"False\">");
            foreach (var command in commands)
            {
                var xml = new StringWriter();
                using (var writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    new XmlSerializer(command.GetType()).Serialize(writer, command);
                text.Append("<Command Type=\"" + command.GetType().AssemblyQualifiedName + "\">" + xml + "</Command>");
            }
            return text.Append("</LanraRa>").ToString();
        }

        /// <summary>
        /// Runs the commands of a script file's text on the instrument one after another, as the
        /// macro command does with the file it names.
        /// </summary>
        private static List<string> RunScriptText(string scriptText, CCoupler coupler)
        {
            var engine = new CNativeEngine(null, coupler);
            var executeCommand = typeof(CFileController).GetMethod("ExecuteCommandNative", Private);
            var reader = XmlReader.Create(new StringReader(scriptText));
            reader.ReadToFollowing("LanraRa");
            if (reader.ReadToDescendant("Command"))
            {
                do
                {
                    executeCommand.Invoke(null, new object[] { reader, coupler, new ScriptCommandArgs(), engine });
                }
                while (reader.ReadToNextSibling("Command"));
            }
            return engine.LogText.ToList();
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

            Assert.Equal(new[] { "SendFrame(00A40400023F0000)", "SendFrame(00C0000002)" },
                         coupler.Journal.Where(c => c.Member == "SendFrame").Select(c => c.ToString()));
            Assert.Contains(log, line => line.Contains("from MPM2"));
        }

        [Fact]
        public void UnreadableEntriesAreSkippedAndTheRestRuns()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.R7816);
            Instrument.Connect(coupler);
            var text = ScriptText(new CR7816SendApdu { Cla = "00", Ins = "84", P1 = "00", P2 = "00", Le = 8 })
                .Replace("StopOnError=\"False\">", "StopOnError=\"False\">" +
                         "<Command Type=\"LanraRa.ScriptCommand.CUnknownThing\"><CUnknownThing/></Command>" +
                         "<Command><CComment><Comment>no type</Comment></CComment></Command>" +
                         "<Command Type=\"System.String\"><string>not a command</string></Command>");

            var log = RunScriptText(text, coupler);

            Assert.Equal("SendFrame(0084000008)", coupler.Journal.Single(c => c.Member == "SendFrame").ToString());
            Assert.DoesNotContain(log, line => line.Contains("no type") || line.Contains("not a command"));
        }

        /// <summary>
        /// The text of a converted file: each legacy line (a LINE of a .stim file, or a SEQU of a
        /// .seq file) written as a Command element by the converter's step for it. Reading and
        /// writing the files goes through AlphaFS, so the lines are driven one by one.
        /// </summary>
        private static string ConvertLines(string legacy, string line, string convertStep, params object[] more)
        {
            var converter = typeof(CScriptConverter).GetProperty("Instance", Private).GetValue(null);
            typeof(CScriptConverter).GetField("_logBuilder", Private).SetValue(converter, new StringBuilder());
            var output = new StringBuilder();
            using (var writer = XmlWriter.Create(output, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
            {
                writer.WriteStartElement("LanraRa");
                var reader = XmlReader.Create(new StringReader(legacy));
                reader.ReadToFollowing(line);
                do
                {
                    typeof(CScriptConverter).GetMethod(convertStep, Private).Invoke(converter, new object[] { reader, writer, null, null }.Concat(more).ToArray());
                }
                while (reader.ReadToNextSibling(line));
                writer.WriteEndElement();
            }
            return output.ToString();
        }

        [Fact]
        public void ConvertedStimRunsAsTheProjectsCommandsAndUnknownLinesAsComments()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.R7816, EProtocolInterface.R14443_TypeA) { CouplerNumber = 7 };
            Instrument.Connect(coupler);
            const string stim = "<MPSCOPE><LINE_ORDERS>" +
                                "<LINE CMD=\"Apdu\" HEADER=\"00A40400h\" LC=\"02h\" LCDATA=\"3F00h\" SW=\"9000h\" RETCODE=\"0\"/>" +
                                "<LINE CMD=\"RCMD\" REMOTECMD=\"RESET CPL\" CPL=\"7\" REPREMOTE=\"0 RESET 7\"/>" +
                                "<LINE CMD=\"ExchangeCommand\" COMMAND=\"5000\" LNG=\"4\"/>" +
                                "<LINE CMD=\"Teleport\"/>" +
                                "</LINE_ORDERS></MPSCOPE>";

            var log = RunScriptText(ConvertLines(stim, "LINE", "ConvertCommand"), coupler);

            Assert.Equal(new[] { "SendFrame(00A40400023F0000)", "SendCommand(RESET 7)", "ExchangeCommand(16, 5000)" },
                         coupler.Journal.Where(c => c.Member == "SendFrame" || c.Member == "SendCommand" || c.Member == "ExchangeCommand").Select(c => c.ToString()));
            Assert.DoesNotContain(log, line => line.Contains("Mismatch") || line.Contains("WrongStatusWord"));
            Assert.Contains(log, line => line.Contains("Unknown command : Teleport"));
            Assert.Contains("Warning : unknown command \"Teleport\" while loading file", CScriptConverter.GetLog());
            Assert.Contains("Unknown parameter \"CPL\" in command \"RCMD\"", CScriptConverter.GetLog());
        }

        [Fact]
        public void ConvertedSeqFillsTheOpenSequenceWithItsActions()
        {
            var coupler = new CCoupler("TC3", EProtocolInterface.Sequencer);
            foreach (var action in new[] { ESeqAction.ActivationCold, ESeqAction.PARAM_VCC, ESeqAction.ExchgSendIsoData, ESeqAction.MEASURE_BURST, ESeqAction.DecativationAction })
                ((CContactSequencer)coupler.GetProtocolInterface(EProtocolInterface.Sequencer)).AvailableCommands.Add(action);
            Instrument.Connect(coupler);
            CPersistentContext.NativeSequenceId = null;
            const string seq = "<MPSCOPE><SEQU_ORDERS>" +
                               "<SEQU VALUE=\"ACTIVATION COLD 500 2\"/><SEQU VALUE=\"PARAMETER VCC 3000\"/>" +
                               "<SEQU VALUE=\"EXCHG SEND 00A4040000\"/><SEQU VALUE=\"MEASURE BURST\"/>" +
                               "<SEQU VALUE=\"DEACTIVATION 100 200 300\"/><SEQU VALUE=\"TELEPORT 1\"/>" +
                               "</SEQU_ORDERS></MPSCOPE>";
            Instrument.Run(new COpenSequence(), coupler, out _);

            var log = RunScriptText(ConvertLines(seq, "SEQU", "ConvertSequencerCommand", 0), coupler);

            Assert.Equal(new[] { "ACTIVATION_COLD Tb=500 NbAdditionalClockCycle=2", "VCC ParameterValue=3000", "EXCHG_SEND Characters=00A4040000",
                                 "MEASURE_BURST Pin=VCC Range=CURRENT_RANGE_1A PinVoltage=VCC EnablePeriod=False Period=20 EnableSampleCount=False SampleCount=BURST_256K_SAMPLES",
                                 "DEACTIVATION RstToClk=100 ClkToVpp=200 IoToVcc=300" },
                         coupler.Journal.Where(c => c.Member == "AddToSequence").Select(c => c.Arguments[1]));
            Assert.Contains(log, line => line.Contains("Unknown command : TELEPORT"));
            Assert.Contains("Warning : unknown command \"TELEPORT\" while loading file", CScriptConverter.GetLog());
        }

        [Fact]
        public void MacroWithoutAScriptFileFailsTheStep()
        {
            var coupler = new CCoupler("TC3");
            Instrument.Connect(coupler);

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
            typeof(CCommandChoiceController).GetField("_allCommands", Private).SetValue(palette, made);

            palette.ChangeCoupler(new CCoupler("TC3", EProtocolInterface.R7816));
            var iso7816 = model.AvailableCommandList.Select(c => c.CommandType).ToList();
            palette.ChangeCoupler(new CCoupler("TC3", EProtocolInterface.RLlc));
            var llc = model.AvailableCommandList.Select(c => c.CommandType).ToList();
            palette.ChangeCoupler(null);

            // In the palette's order: ISO7816 or LLC before Miscellaneous.
            Assert.Equal(new[] { typeof(CR7816SendApdu), typeof(CComment), typeof(CRTempo) }, iso7816);
            Assert.Equal(new[] { typeof(CRLlcActivate), typeof(CComment), typeof(CRTempo) }, llc);
            Assert.Empty(model.AvailableCommandList);
        }
    }
}
