/*
 * Checks three parts of the program against fixed inputs. The first is the ATR analyser view
 * model, reached by reflection and read back as one text line per decoded byte. The second is the
 * modulation strategies picked from figures the waveform estimator measures on synthetic field
 * envelopes. The third is the APDU and HCP libraries after an XML round trip. Envelope builds a
 * sampled signal, Capture measures it at the rate Envelope samples at, and Rows flattens a
 * strategy's figures into strings the asserts can compare. Each test builds its own input, so none
 * depends on another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.Libraries.ApduLibrary;
using LanraRa.Libraries.HcpLibrary;
using LanraRa.Utils.ModulationStrategy;
using LanraRa.ViewModels.ATR;
using MPModel.Exceptions;
using MPModel.Tools.MpatFormat;
using MPSDK.SmartCard.P7816_4;
using MPSDK.SmartCard.PHcp;
using SignalProcessing.EstimatorFunctions;
using SignalProcessing.EstimatorFunctions.ObjectModel;
using SignalProcessing.ObjectModel;
using SignalProcessing.ObjectModel.SpectralAnalysis;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The ATR analyser, the libraries and the modulation figures of a recorded signal.
    /// </summary>
    public class AnalysisTests
    {
        /// <summary>
        /// Opens the ATR analyser on the text a user pastes and returns its rows as "label=value"
        /// with their feature lines, and the general features it sums up.
        /// </summary>
        private static string[] Analyse(string atr, out string general)
        {
            // The view model type is looked up by its full name in the assembly that holds
            // CAtrFeature, then built through the constructor that takes the pasted text. If the
            // type is renamed or that constructor changes, GetType returns null or CreateInstance
            // throws, rather than an assert failing.
            var type = typeof(CAtrFeature).Assembly.GetType("LanraRa.ViewModels.ATRAnalyzerViewModel");
            var analyser = Activator.CreateInstance(type, atr);
            general = (string)type.GetProperty("GeneralFeatures").GetValue(analyser);
            // Each row becomes "Label=TextBox: details", with the details' newlines turned into
            // '|'. A detail text that ends in a newline therefore shows as a trailing '|' in the
            // expected strings.
            return ((IEnumerable)type.GetProperty("DecodeList").GetValue(analyser)).Cast<object>()
                .Select(row => Read(row, "Label") + "=" + Read(row, "TextBox") + ": " + Read(row, "FeatureDetails").Replace("\n", "|"))
                .ToArray();
        }

        /// <summary>
        /// Reads a named string property by reflection; a property that does not exist throws
        /// instead of giving null.
        /// </summary>
        private static string Read(object row, string name)
        {
            return (string)row.GetType().GetProperty(name).GetValue(row);
        }

        [Fact]
        public void AtrIsDecodedIntoItsFeaturesLevelByLevel()
        {
            string general;
            // By ISO 7816-3 the bytes chain as follows. T0 = D5 announces TA1, TC1 and TD1 plus
            // five historical bytes. TD1 = 81 announces only TD2 and T=1. TD2 = 31 announces TA3
            // and TB3 and T=1. Then come the five historical bytes and, since a protocol other
            // than T=0 is named, TCK.
            var rows = Analyse("3b d5 95 ff 81 31 fe 45 48 45 4c 4c 4f f6", out general);

            // TB1 has no row, so only the bytes the chain announces get a row, in the order they
            // appear.
            Assert.Equal(new[] { "TS", "T0", "TA1", "TC1", "TD1", "TD2", "TA3", "TB3", "Hist", "TCK" },
                         rows.Select(r => r.Substring(0, r.IndexOf('='))));
            Assert.Equal("T0=D5: TA1 is present|TB1 is absent|TC1 is present|TD1 is present|5 historical bytes.|", rows[1]);
            Assert.Equal("TA1=95: Fi = 512 ; Max frequency = 5 MHz|Di = 16|", rows[2]);
            Assert.StartsWith("TC1=FF: N=255 : the minimum delay", rows[3]);
            Assert.Equal("TD2=31: TA3 is present|TB3 is present|TC3 is absent|TD3 is absent|T=1 protocol.|", rows[5]);
            Assert.Equal("TB3=45: No decoding|", rows[7]);
            Assert.Equal("Hist=48454C4C4F: ASCII : HELLO|", rows[8]);
            Assert.StartsWith("TCK=F6: TCK = 0xF6.", rows[9]);
            Assert.StartsWith("Direct convention\nFi = 512 ; Max frequency = 5 MHz\nDi = 16\nN=255", general);
            // The two "T=1 protocol." lines match the two TD bytes that name T=1. TA2 and TC2,
            // absent from this ATR, are reported with their default meaning.
            Assert.EndsWith("TA2 is absent. Negotiable mode\nTC2 is absent. Work waiting integer = 10 (WWT = 9600 etu)\nT=1 protocol.\nT=1 protocol.\n", general);
        }

        [Fact]
        public void AtrWithSpecificModeAndWaitingTimeOfT0HasNoTck()
        {
            string general;
            // Dashes separate the bytes here instead of spaces. TS = 3F is the inverse convention,
            // T0 = A0 announces TB1 and TD1 with no historical bytes, and TD1 = 50 announces TA2
            // and TC2 with T=0. Since only T=0 is named, no TCK follows and the list ends at TC2.
            var rows = Analyse("3F-A0-80-50-10-0A", out general);

            Assert.Equal(new[] { "TS=3F: Inverse convention|",
                                 "T0=A0: TA1 is absent. F=372 and D=1|TB1 is present|TC1 is absent. No extra guard time.|TD1 is present|0 historical bytes.|",
                                 "TB1=80: Deprecated|", "TD1=50: TA2 is present|TB2 is absent|TC2 is present|TD2 is absent.|T=0 protocol.|",
                                 "TA2=10: Specific mode|Parameters implicitly defined|Capable to change the mode of operation|T = 0|",
                                 "TC2=0A: Work waiting integer = 10 (Work waiting time = 9600 etu)|" }, rows);
        }

        [Fact]
        public void MalformedAtrGivesNoDecodeTable()
        {
            string general;
            // T0 = 15 announces TA1 and five historical bytes, but only two bytes follow; a lone
            // TS has no T0 at all. Both give an empty decode list, not an exception.
            Assert.Empty(Analyse("3B 15 95 80", out general));
            Assert.Empty(Analyse("3B", out general));
            // general holds the value from the second call, the single-byte ATR.
            Assert.Equal("", general);
        }

        /// <summary>
        /// A field envelope recorded every 10 ns, straight between the corners given as µs and V.
        /// </summary>
        private static List<Point> Envelope(params double[] corners)
        {
            var points = new List<Point>();
            // Samples are taken every 0.01 µs, from 0 up to and including the last corner's time.
            // The 1e-9 slack keeps that last sample despite the rounding error in n * 0.01.
            for (int n = 0, c = 0; n * 0.01 <= corners[corners.Length - 2] + 1e-9; n++)
            {
                double t = n * 0.01;
                while (t > corners[c + 2] + 1e-9) c += 2;
                // Straight-line interpolation inside the current segment, once c has moved past
                // every corner earlier than t. For PauseA at t = 1.1 µs the segment runs from (1,
                // 1) to (1.2, 0), so y = 1 + 0.1 / 0.2 × (0 − 1) = 0.5 V.
                double y = corners[c + 1] + (t - corners[c]) / (corners[c + 2] - corners[c]) * (corners[c + 3] - corners[c + 1]);
                // X is stored in seconds, so 1.1 µs becomes 1.1e-6.
                points.Add(new Point { X = t * 1e-6, Y = y });
            }
            return points;
        }

        /// <summary>
        /// The figures the waveform editor measures on the signal.
        /// </summary>
        private static IModulation Capture(List<Point> signal, EDataRate dataRate)
        {
            // 100,000,000 samples per second matches Envelope's 10 ns step, so the estimator's
            // time scale fits the µs corners.
            return WaveformEstimator.AnalyzeSignal(signal, new SignalAnalyzerTransformation
            {
                SamplingRate = 100000000, CardType = EModulationType.Unknown, DataRate = dataRate
            });
        }

        private static string[] Rows(AModulationStrategy strategy)
        {
            // Each figure is rounded to three decimals and joined with its title and unit, for
            // example "t1 = 2.003 µs".
            return strategy.GetSignalListItem().Select(i => i.Title + " = " + Math.Round(i.Value, 3) + " " + i.Unit).ToArray();
        }

        // A Type A pause: 1 V, down to nothing in 0.2 µs, back after 2 µs with a 10 % overshoot.
        private static readonly double[] PauseA = { 0, 1, 1, 1, 1.2, 0, 3, 0, 3.5, 1.1, 3.7, 1, 5, 1 };

        [Fact]
        public void TypeAFiguresOfAPauseTheSignalHolds()
        {
            // At 106 kbit/s the factory turns this pause into a Type A strategy.
            var strategy = ModulationStrategyFactory.GetModulationStrategy(Capture(Envelope(PauseA), EDataRate.dr106kbps));

            Assert.Equal(EModulationType.A, strategy.GetModulationType());
            Assert.Equal(new[] { "V1 = 1000 mV", "t1 = 2.003 µs", "t2 = 1.833 µs", "t3 = 0.386 µs", "t4 = 0.25 µs", "Ringing Level = 0 %", "Overshoot = 0 %" },
                         Rows(strategy));
            Assert.Equal("T1: 2.003 µs", strategy.GetModulationCharacteristicsString()[1]);
            Assert.Empty(strategy.GetSignalCursorsPairs());
            // The same envelope, measured again, passes the check against the strategy's own
            // figures.
            Assert.True(strategy.CheckModulation(Capture(Envelope(PauseA), EDataRate.dr106kbps)));
            // The field back 0.2 µs later: t1 and t2 are out of the 0.1 µs tolerance.
            Assert.False(strategy.CheckModulation(Capture(Envelope(0, 1, 1, 1, 1.2, 0, 3.2, 0, 3.7, 1.1, 3.9, 1, 5, 1), EDataRate.dr106kbps)));
        }

        [Fact]
        public void HighDataRateAndTypeBFiguresOfTheirSignals()
        {
            // The same pause at 848 kbit/s gives a Type0 strategy whose times are in ns. Its t1
            // reads 2002.727 ns, against 2.003 µs at 106 kbit/s.
            var highRate = ModulationStrategyFactory.GetModulationStrategy(Capture(Envelope(PauseA), EDataRate.dr848kbps));
            // A 10 % step: 1 V down to 0.82 V with an 0.02 V overshoot, back after 4 µs.
            var typeB = ModulationStrategyFactory.GetModulationStrategy(Capture(Envelope(0, 1, 1, 1, 1.2, 0.8, 1.3, 0.82, 5, 0.82, 5.3, 1, 7, 1), EDataRate.dr106kbps));

            Assert.Equal(EModulationType.Type0, highRate.GetModulationType());
            // Only the first four figures are compared.
            Assert.Equal(new[] { "t1 = 2002.727 ns", "t5 = 170 ns", "t6 = 386.364 ns", "Ringing Duration = NaN %" }, Rows(highRate).Take(4));
            Assert.Equal(EModulationType.B, typeB.GetModulationType());
            Assert.Equal(new[] { "V1 = 1000 mV", "Tf = 0.144 µs", "Tr = 0.24 µs", "Overshoot after falling = 11.111 %", "undershoot after falling = 0 %",
                                 "Overshoot after rising = 0 %", "undershoot after rising = 0 %", "Undershootafter rising = 0 %" }, Rows(typeB));
        }

        /// <summary>
        /// Writes the library in the form SaveApduLibrary/SaveHcpLibrary gives a file and reads it
        /// back as CreateApduLibrary/CreateHcpLibrary do (the file calls themselves go through
        /// AlphaFS, which needs Windows).
        /// </summary>
        private static T ReadBack<T>(T library)
        {
            // Serialises into memory, rewinds, and deserialises a new object of the same type.
            var serializer = new XmlSerializer(typeof(T));
            var file = new MemoryStream();
            serializer.Serialize(file, library);
            // Without resetting Position the reader would start at the end of the stream and fail.
            file.Position = 0;
            return (T)serializer.Deserialize(file);
        }

        [Fact]
        public void ApduLibraryEntriesReadBackSortedByName()
        {
            var library = new CApduLibrary("my.apdu");
            library.ApduList.Add(new CExtApdu(new CCApdu(0x00, 0xB0, 0x00, 0x00, null, 16), new CExpRApdu(true, false, new CRApdu(new byte[0], 0, 0x90, 0x00)), "Read binary"));
            library.ApduList.Add(new CExtApdu(new CCApdu(0x00, 0xA4, 0x04, 0x00, new byte[] { 0xA0, 0x00, 0x00, 0x00, 0x03 }, 0), new CExpRApdu(), "Select AID"));

            var read = ReadBack(library);
            // The two entries were added already in name order, so sorting keeps that order.
            read.Sort();

            Assert.Equal(new[] { "Read binary", "Select AID" }, read.ApduList.Select(a => a.Name));
            Assert.True(read.Equals(library));
            Assert.True(read.Contains("Select AID"));
            Assert.False(read.Contains("Verify"));
            // A null name is refused with CMPException rather than answered with false.
            Assert.Throws<CMPException>(() => read.Contains(null));
        }

        [Fact]
        public void HcpLibraryEntriesReadBackInFileOrder()
        {
            var library = new CHcpLibrary("my.hcp");
            library.HcpList.Add(new CHcp(1, 0x01, CHcp.EType.COMMAND, 0x02, new byte[] { 0x01 }) { Name = "Get parameter" });
            library.HcpList.Add(new CHcp(1, 0x01, CHcp.EType.EVENT, 0x10, new byte[0]) { Name = "Event hot plug" });

            // Nothing is sorted here: the entries come back in the order they were added.
            var read = ReadBack(library);

            Assert.Equal(new[] { "Get parameter", "Event hot plug" }, read.HcpList.Select(h => h.Name));
            Assert.True(read.Equals(library));
            // read is a separate object built by the serializer, so changing its Ins alone makes
            // Equals false. This shows that Ins takes part in the comparison.
            read.HcpList[0].Ins = 0x01;
            Assert.False(read.Equals(library));
        }
    }
}
