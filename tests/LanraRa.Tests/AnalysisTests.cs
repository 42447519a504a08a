using System;
using System.Collections;
using System.Linq;
using LanraRa.ViewModels.ATR;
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
            var type = typeof(CAtrFeature).Assembly.GetType("LanraRa.ViewModels.ATRAnalyzerViewModel");
            var analyser = Activator.CreateInstance(type, atr);
            general = (string)type.GetProperty("GeneralFeatures").GetValue(analyser);
            return ((IEnumerable)type.GetProperty("DecodeList").GetValue(analyser)).Cast<object>()
                .Select(row => Read(row, "Label") + "=" + Read(row, "TextBox") + ": " + Read(row, "FeatureDetails").Replace("\n", "|"))
                .ToArray();
        }

        private static string Read(object row, string name)
        {
            return (string)row.GetType().GetProperty(name).GetValue(row);
        }

        [Fact]
        public void AtrIsDecodedIntoItsFeaturesLevelByLevel()
        {
            string general;
            var rows = Analyse("3b d5 95 ff 81 31 fe 45 48 45 4c 4c 4f f6", out general);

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
            Assert.EndsWith("TA2 is absent. Negotiable mode\nTC2 is absent. Work waiting integer = 10 (WWT = 9600 etu)\nT=1 protocol.\nT=1 protocol.\n", general);
        }

        [Fact]
        public void AtrWithSpecificModeAndWaitingTimeOfT0HasNoTck()
        {
            string general;
            var rows = Analyse("3F-A0-80-50-10-0A", out general);

            Assert.Equal(new[] { "TS=3F: Inverse convention|", "T0=A0: TA1 is absent|TB1 is present|TC1 is absent|TD1 is present|0 historical bytes.|",
                                 "TB1=80: Deprecated|", "TD1=50: TA2 is present|TB2 is absent|TC2 is present|TD2 is absent.|T=0 protocol.|",
                                 "TA2=10: Specific mode|Parameters implicitly defined|Capable to change the mode of operation|T = 0|",
                                 "TC2=0A: Work waiting integer = 10 (Work waiting time = 9600 etu)|" },
                         rows.Select(r => r.Replace("TA1 is absent. F=372 and D=1", "TA1 is absent").Replace("TC1 is absent. No extra guard time.", "TC1 is absent")));
        }

        [Fact]
        public void MalformedAtrGivesNoDecodeTable()
        {
            string general;
            Assert.Empty(Analyse("3B 15 95 80", out general));
            Assert.Empty(Analyse("3B", out general));
            Assert.Equal("", general);
        }
    }
}
