/*
 * Listens on the default MvvmLight messenger for spy filename and start/stop messages, runs two
 * CStartSpy commands and checks the messages in the order they arrive. The user-defined name mode
 * sends a filename message before its start message, while the default command sends only a start
 * message. That gives three messages in all.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using LanraRa.ScriptCommand.Miscellaneous;
using MPModel.Messages.Scope;
using MPSDK.Coupler;
using MPSDK.Scope;
using Xunit;

namespace LanraRa.Tests
{
    /// <summary>
    /// The start spy command, which can name the capture after the script open in the plug-in.
    /// </summary>
    public class StartSpyTests
    {
        [Fact]
        public void StartSpyNamesTheCaptureFileOnlyWhenAskedTo()
        {
            var coupler = new CCoupler("TC3", EScopeInterface.Spy);
            var sent = new List<object>();
            // One recipient object registers both handlers, so a single Unregister removes them
            // both.
            var recipient = new object();
            Messenger.Default.Register<ChangeFilenameSpyMessage>(recipient, m => sent.Add(m));
            Messenger.Default.Register<StartStopSpyMessage>(recipient, m => sent.Add(m));

            var named = Instrument.Run(new CStartSpy { SpyNameMode = CStartSpy.ESpyNameMode.UserDefined, SpyPath = "run1.mplog", ShowInViewer = false }, coupler, out _);
            Instrument.Run(new CStartSpy(), coupler, out _);
            // The default messenger is shared across the process, so the handlers are removed
            // before further messages could add to this list.
            Messenger.Default.Unregister(recipient);

            Assert.False(named.Failed, named.Result);
            // Two messages come from the named command and one from the default command.
            Assert.Equal(3, sent.Count);
            Assert.Equal("run1.mplog", ((ChangeFilenameSpyMessage)sent[0]).Path);
            // The named command asked not to show the capture in the viewer.
            Assert.False(((StartStopSpyMessage)sent[1]).ShowInViewer);
            // The default command starts the spy and shows the capture in the viewer.
            Assert.True(((StartStopSpyMessage)sent[2]).Start && ((StartStopSpyMessage)sent[2]).ShowInViewer);
        }
    }
}
