using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows;
using MPModel.EventsArgs;
using MPModel.Interfaces.Plugins;
using MPModel.Resources;
using MPSDK.Coupler;
using MPSDK.Protocol;

namespace ScriptHost
{
    /// <summary>
    /// Finds the Script plug-in among the assemblies next to the program, connects an instrument
    /// stand-in (an ISO 7816 and ISO 14443 reader) and shows the plug-in's view in a window.
    /// </summary>
    public partial class App : Application
    {
        [Import(typeof(IWpfPlugin))]
        private IWpfPlugin _plugin;

        private void OnStartup(object sender, StartupEventArgs e)
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            CPersistentContext.DocPanelsDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ScriptHost")).FullName;
            CPersistentContext.ScriptDirectory = folder;
            CPersistentContext.LibraryDirectory = CPersistentContext.DocPanelsDirectory;

            var container = new CompositionContainer(new DirectoryCatalog(folder, "LanraRa.dll"));
            container.ComposeParts(this);

            var window = new Window { Title = "ScriptHost", Width = 1200, Height = 800 };
            var plugin = (IBasePlugin)_plugin;
            var enabled = false;
            plugin.PluginEnableChanged += (s, args) =>
            {
                enabled = args.Enable;
                window.Title = enabled ? "ScriptHost" : "ScriptHost - Script plug-in not enabled for this instrument (licence/authentication)";
            };
            plugin.PluginStateChanged += (s, args) => window.Title = "ScriptHost - " + args.StatusLabel;

            // The host hands the instrument in; its licence answer is left as the stand-in gives it.
            var coupler = new CCoupler("TC3", EProtocolInterface.R7816, EProtocolInterface.R14443_TypeA) { IsConnected = true };
            plugin.ConnectionChangedCallback(this, new CouplerEventArgs(coupler));
            var view = (UIElement)_plugin.GetPluginView();
            view.IsEnabled = enabled;
            window.Content = view;
            window.Show();
        }
    }
}
