/*
 * Hosts the script editor's docking area. Each open script becomes an AvalonDock document, kept in
 * _scriptWrapper with its title in _titles, and messages from the MVVM Light Messenger open,
 * close, focus or resync these documents. The layout is read from Script.config when present, else
 * from ScriptDefault.config; a missing or unreadable file is replaced by saving the current layout
 * and then loading the default. Closing goes through AskForClosing, which may prompt to save, then
 * closes the document itself, updates both collections and sends CloseScriptMessage through the
 * document's Closed handler. _currentScript is refreshed from the dock manager's active content
 * after closes and activation changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MPModel.Tools;
using MPModel.Tools.Wpf;
using LanraRa.Messages;
using LanraRa.ViewModels;
using LanraRa.Views;
using Path = Alphaleonis.Win32.Filesystem.Path;
using File = Alphaleonis.Win32.Filesystem.File;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using System.ComponentModel;
using System.Globalization;
using WPFControls.logs.Views;

namespace LanraRa
{
    public partial class ScriptPluginView
    {
        /// <summary>
        /// Fallback layout. The constructor creates it from the XAML layout when the file is
        /// missing, so LoadLayout has a file to fall back to.
        /// </summary>
        private readonly string _defaultLayoutConfig = Path.Combine(MPModel.Resources.CPersistentContext.DocPanelsDirectory, "ScriptDefault.config");
        /// <summary>
        /// User layout. SaveLayout writes it when no file is given, and ResetLayout deletes it.
        /// </summary>
        private readonly string _layoutConfig = Path.Combine(MPModel.Resources.CPersistentContext.DocPanelsDirectory, "Script.config");

        /// <summary>
        /// Maps each open script view to the document hosting it. AskForClosing uses it to find the
        /// document to close, and uses its count to skip the prompt or to create a new script when
        /// the last one closes.
        /// </summary>
        private readonly Dictionary<Views.ScriptView, LayoutContent> _scriptWrapper = new Dictionary<Views.ScriptView, LayoutContent>();
        /// <summary>
        /// Titles currently in use, checked by CreateWindow to make unnamed scripts unique; entries
        /// are stored without the " *" unsaved marker.
        /// </summary>
        private readonly List<string> _titles = new List<string>();
        /// <summary>
        /// Script targeted by CloseCurrentScript; it is taken again from the active document after
        /// each close.
        /// </summary>
        private LanraRa.Views.ScriptView _currentScript;
        /// <summary>
        /// Last view model opened through OpenScriptWindow. ResetLayout recreates its window, and
        /// it is cleared whenever AskForClosing closes a document.
        /// </summary>
        private ScriptViewModel _scriptviewmodel;

        /// <summary>
        ///     ctor
        /// </summary>
        public ScriptPluginView(ResourceDictionary dictionary, RoutedEventHandler onloaded)
        {
            InitializeComponent();

            if (dictionary != null)
            {
                Resources.MergedDictionaries.Add(dictionary);
            }

            if (onloaded != null)
            {
                Loaded += onloaded;
            }

            // The default layout must exist before any layout load; saving the layout built from
            // the XAML into it gives a fallback file.
            if (!File.Exists(_defaultLayoutConfig))
            {
                CreateAndLoadDefaultLayout(_defaultLayoutConfig);
            }

            RegisterToMessages();

            Initialized += OnInitialized;
            DockManager.DocumentClosing += DockManager_DocumentClosing;

            // The log panel's content is created in code and bound to the script logs from the
            // locator.
            ScriptExecutionLogView.Content = new VirtualizedLogView { DataContext = Locator.ScriptLogs };
        }

        private void RegisterToMessages()
        {
            Messenger.Default.Register<OpenScriptWindow>(this, CreateScriptWindow);
            Messenger.Default.Register<CloseCurrentScript>(this, CloseCurrentScriptAction);
            Messenger.Default.Register<CloseScriptWindow>(this, CloseScriptWindow);
            Messenger.Default.Register<CurrentScriptList>(this, SyncScriptWindows);
            Messenger.Default.Register<FocusLayoutAnchorable>(this, OnFocusLayoutAnchorable);
        }

        private void OnInitialized(object sender, EventArgs eventArgs)
        {
            LoadLayout();
        }

        public void LoadLayout(string file = null)
        {
            // A null or blank argument means the user's layout if it exists, else the default.
            if (string.IsNullOrWhiteSpace(file))
            {
                file = File.Exists(_layoutConfig) ? _layoutConfig : _defaultLayoutConfig;
            }

            // The manager stays hidden while its layout is replaced. Only a successful load
            // reaches the line that shows it again, and the fallback paths rely on the nested
            // LoadLayout call to do so.
            DockManager.Visibility = Visibility.Collapsed;

            var layoutSerializer = new XmlLayoutSerializer(DockManager);

            if (File.Exists(file))
            {
                bool layoutisCorrect = true;

                try
                {
                    // Forward slashes are turned into the platform separator before the file is
                    // opened.
                    using (var stream = File.Open(file.Replace('/', Path.DirectorySeparatorChar), FileMode.Open))
                    {
                        using (var streamReader = new StreamReader(stream))
                        {
                            layoutSerializer.Deserialize(streamReader);
                        }
                    }
                }
                catch (Exception)
                {
                    // en cas d'erreur avec le fichier => on cr√©e un fichier par defaut
                    layoutisCorrect = false;
                }

                // A corrupt or unreadable file is overwritten with the current layout, and the
                // default is then loaded.
                if (!layoutisCorrect)
                {
                    CreateAndLoadDefaultLayout(file);
                    return;
                }
            }
            else
            {
                CreateAndLoadDefaultLayout(file);
                return;
            }

            DockManager.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Overwrites file with the layout the manager currently holds, then loads the default
        /// layout. When file is the default itself, as in the constructor, this seeds the default
        /// from the XAML layout; an empty default file is created first so the final load finds a
        /// file.
        /// </summary>
        private void CreateAndLoadDefaultLayout(string file)
        {
            if (File.Exists(file))
            {
                File.Delete(file);
            }

            if (!File.Exists(_defaultLayoutConfig))
            {
                using (File.Create(_defaultLayoutConfig)) ;
            }

            SaveLayout(file);
            LoadLayout(_defaultLayoutConfig);
        }

        public LayoutAnchorable FindLayoutAnchorable(string contentId)
        {
            // A loaded layout may lack the anchorable, which gives null; several sharing the id
            // still throw.
            if (DockManager != null)
                return
                    DockManager.Layout.Descendents()
                                      .OfType<LayoutAnchorable>()
                                      .SingleOrDefault(a => a.ContentId == contentId);
            return null;
        }

        /// <summary>
        /// Write errors are traced through CFileTools and not rethrown, so callers get no failure
        /// signal; FileMode.Create truncates an existing file.
        /// </summary>
        public void SaveLayout(string file = "")
        {
            try
            {
                var layoutSerializer = new XmlLayoutSerializer(DockManager);
                string filename = !string.IsNullOrEmpty(file) ? file : _layoutConfig;
                using (var stream = File.Open(filename.Replace('/', Path.DirectorySeparatorChar), FileMode.Create))
                {
                    using (var streamWriter = new StreamWriter(stream))
                    {
                        layoutSerializer.Serialize(streamWriter);
                    }
                }
            }
            catch (Exception e)
            {
                CFileTools.TraceError(e);
            }
        }

        /// <summary>
        /// Returns to the default layout and forgets every tracked document, since loading the
        /// default replaces the layout they lived in. It then reopens the last view model opened by
        /// message, with isReset set so its stored title is kept.
        /// </summary>
        public void ResetLayout()
        {
            File.Delete(_layoutConfig);
            LoadLayout(_defaultLayoutConfig);
            _scriptWrapper.Clear();
            _titles.Clear();
            _currentScript = null;
            InvalidateVisual();
            if (_scriptviewmodel != null)
            {
                CreateWindow(_scriptviewmodel, true);
            }
        }

        private void OnFocusLayoutAnchorable(FocusLayoutAnchorable focusLayout)
        {
            // Messages without a layout id, unknown ids, and anchorables that are hidden or
            // auto-hidden are ignored.
            if ((focusLayout == null) || string.IsNullOrWhiteSpace(focusLayout.LayoutId))
            {
                return;
            }

            LayoutAnchorable layoutAnchorable = FindLayoutAnchorable(focusLayout.LayoutId);
            if (layoutAnchorable == null)
            {
                return;
            }

            if(layoutAnchorable.IsAutoHidden || layoutAnchorable.IsHidden)
            {
                return;
            }

            // IsActive brings the panel forward; FocusOnLayoutContent then lets its inner control
            // take keyboard focus.
            layoutAnchorable.IsVisible = true;
            layoutAnchorable.IsActive = true;
            FocusOnLayoutContent(layoutAnchorable);
        }

        private void FocusOnLayoutContent(LayoutAnchorable layoutAnchorable)
        {
            // Only the Properties and ScriptExecutionLog panels have controls made focusable;
            // other ids do nothing.
            switch (layoutAnchorable.ContentId)
            {
                case "Properties":
                    PropertiesView.Focusable = true;
                    PropertiesView.ExpectedRetCode.Focusable = true;
                    break;
                case "ScriptExecutionLog":
                    ScriptExecutionLogView.Focusable = true;
                    break;
            }
        }

        /// <summary>
        /// Returns the active document's script view, or null when the active content is not a
        /// ScriptView. As a side effect it makes that script the main view model's current script,
        /// which CloseCurrentScriptAction matches against later.
        /// </summary>
        private ScriptView GetCurrentScript()
        {
            ScriptView script = null;
            if (DockManager.ActiveContent is ScriptView)
            {
                var s = (ScriptView)DockManager.ActiveContent;
                Locator.Main.CurrentScriptViewModel = s.ScriptViewModel;
                script = s;
            }
            return script;
        }

        private void CreateScriptWindow(OpenScriptWindow obj)
        {
            var scriptViewModel = obj.Content;
            _scriptviewmodel = scriptViewModel;
            CreateWindow(scriptViewModel);
            scriptViewModel.IsFileNew = true;
        }

        private void CreateWindow(ScriptViewModel scriptViewModel,bool isReset = false)
        {
            // Unnamed scripts get a unique title unless the call is a reset, which keeps the
            // stored title. Example: with "Script" and "Script (0)" in _titles, the loop tries
            // "Script (0)" (taken, nbFile becomes 1), then "Script (1)", which is used.
            if (string.IsNullOrWhiteSpace(scriptViewModel.FileName) && !isReset)
            {
                var nbFile = 0;
                string scriptTitle = scriptViewModel.ScriptTitle;
                while (_titles.Contains(scriptTitle))
                {
                    scriptTitle = string.Format("{0} ({1})", scriptViewModel.ScriptTitle, nbFile);
                    nbFile++;
                }
                scriptViewModel.ScriptTitle = scriptTitle;
            }

            var scriptview = new ScriptView { DataContext = Locator.Main, ScriptViewModel = scriptViewModel };

            // Each document gets a new GUID as its content id, independent of its title.
            var document = new LayoutDocument
                               {
                                   Content = scriptview,
                                   ContentId = Guid.NewGuid().ToString(),
                                   Title = scriptview.ScriptViewModel.ScriptTitle
                               };

            _titles.Add(scriptview.ScriptViewModel.ScriptTitle);

            // The lambda captures this document, so title updates reach the tab of this view model
            // only.
            scriptViewModel.PropertyChanged += (s, e) => ScriptViewModelOnPropertyChanged(e, document, scriptViewModel);
            document.Closed += LayoutDocumentOnClosed;

            var documentPane = ScriptPanel;
            // The pane is looked up by name because a loaded layout replaces the pane objects
            // created from the XAML; the XAML pane is kept if no pane has this name.
            var panel = DockManager.Layout.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault(lc => "ScriptPanel".Equals(lc.PaneName));
            if (panel != null)
            {
                documentPane = panel;
            }
            documentPane.Children.Add(document);

            // Each call creates a new view, so the key added here is new.
            _scriptWrapper.Add(scriptview, document);

            // Activating the new view makes it the script that later close and active-content
            // updates start from.
            DockManager.ActiveContent = scriptview;
        }

        /// <summary>
        /// Returns true without closing when the close is skipped: either this is the only document
        /// and it has no commands, or the user cancels. Otherwise the document is closed here and
        /// false is returned, whether the user chose No (discard) or Yes (the save message is sent
        /// first).
        /// </summary>
        private bool AskForClosing(ScriptView scriptView)
        {
            if (_scriptWrapper.Count < 2 && scriptView.ScriptViewModel.Commands.Count < 1)
            {
                return true;
            }

            ScriptViewModel viewModel = scriptView.ScriptViewModel;

            if (viewModel.FileSaved == false)
            {
                MessageBoxResult messageBox = MessageBoxTools.ShowModal("This script has unsaved modifications.\nWould you like to save it ?", "Unsaved modifications",
                    EModalMessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);

                switch (messageBox)
                {
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        return true;
                    case MessageBoxResult.Yes:
                        // Files whose name ends in .MPScr, in any letter case, are saved with
                        // AskFileName set.
                        Messenger.Default.Send(viewModel.FileName != null && viewModel.FileName.EndsWith(".MPScr", true, CultureInfo.InvariantCulture)
                            ? new SaveCurrentScriptMessage(viewModel, "ok") { AskFileName = true }
                            : new SaveCurrentScriptMessage(viewModel, "ok"));
                        break;
                }
            }

            string docuTitle = _scriptWrapper[scriptView].Title;
            // The tab title may carry the " *" marker added by ScriptViewModelOnPropertyChanged;
            // removing its two characters turns "Test *" back into the "Test" stored in _titles.
            if (docuTitle.EndsWith("*"))
            {
                docuTitle = docuTitle.Remove(docuTitle.Length - 2, 2);
            }
            _titles.Remove(docuTitle);
            // Close raises the document's Closed event, so LayoutDocumentOnClosed sends
            // CloseScriptMessage before the view leaves the map.
            _scriptWrapper[scriptView].Close();
            _scriptWrapper.Remove(scriptView);
            _scriptviewmodel = null;
            // Closing the last script opens a new empty one through the main view model, so the
            // editor keeps one document open.
            if (_scriptWrapper.Count < 1)
            {
                ((MainViewModel)DataContext).CreateScriptAction();
            }

            // Returning false means the document was closed above.
            return false;
        }

        private void DockManager_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            var scriptview = ((LayoutDocument)e.Document).Content as ScriptView;
            if (scriptview == null)
            {
                return;
            }

            // AskForClosing either closes the document itself or refuses the close, so the dock
            // manager must not close it again.
            AskForClosing(scriptview);
            e.Cancel = true;
        }

        /// <summary>
        /// Closes the remembered current script. If none is remembered, it looks for an open view
        /// whose title matches the main view model's current script; when that also fails, it only
        /// refreshes _currentScript from the active document and closes nothing.
        /// </summary>
        private void CloseCurrentScriptAction(CloseCurrentScript obj)
        {
            if (_currentScript == null)
            {
                foreach (var kvp in _scriptWrapper)
                {
                    if (kvp.Key.ScriptViewModel.ScriptTitle == ((MainViewModel)DataContext).CurrentScriptViewModel.ScriptTitle)
                    {
                        _currentScript = kvp.Key;
                        break;
                    }
                }

                if (_currentScript == null)
                {
                    _currentScript = GetCurrentScript();
                    return;
                }
            }

            AskForClosing(_currentScript);
            _currentScript = GetCurrentScript();
        }

        /// <summary>
        /// Closes the document whose tab title equals the message title exactly. Tab titles may
        /// include the " *" marker, and zero or several matches close nothing.
        /// </summary>
        private void CloseScriptWindow(CloseScriptWindow scriptMessage)
        {
            if (scriptMessage == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(scriptMessage.Title))
            {
                return;
            }

            List<ScriptView> scriptView = _scriptWrapper.Where(kvp => kvp.Value.Title.Equals(scriptMessage.Title)).Select(kvp => kvp.Key).ToList();
            if (scriptView.Count < 1 || scriptView.Count > 1)
            {
                return;
            }

            AskForClosing(scriptView[0]);

            _currentScript = GetCurrentScript();
        }

        private void ScriptViewModelOnPropertyChanged(PropertyChangedEventArgs propertyChangedEventArgs, LayoutDocument document, ScriptViewModel viewModel)
        {
            // Only these three properties affect the tab title: "Test" becomes "Test *" while
            // FileSaved is false.
            if (propertyChangedEventArgs.PropertyName == "Commands" || propertyChangedEventArgs.PropertyName == "FileSaved" || propertyChangedEventArgs.PropertyName == "ScriptTitle")
            {
                document.Title = viewModel.ScriptTitle + (viewModel.FileSaved ? "" : " *");
            }
        }

        /// <summary>
        /// Opens one window per script in the message only when no document is open yet; once any
        /// script is shown, the message is ignored.
        /// </summary>
        private void SyncScriptWindows(CurrentScriptList msg)
        {
            if (_scriptWrapper != null && _scriptWrapper.Count > 0)
            {
                return;
            }

            foreach (var script in msg.Content)
            {
                CreateWindow(script);
            }
        }

        /// <summary>
        /// Runs when a document closes, including through AskForClosing. The content is cast to
        /// ScriptView because CreateWindow attaches this handler only to documents it builds around
        /// a ScriptView.
        /// </summary>
        private void LayoutDocumentOnClosed(object sender, EventArgs eventArgs)
        {
            var document = (LayoutDocument)sender;
            ScriptViewModel vm = ((ScriptView)document.Content).ScriptViewModel;
            Messenger.Default.Send(new CloseScriptMessage(vm));
        }

        /// <summary>
        /// Rebinds the command and properties panels to the main view model and writes the root
        /// panel's child count to the console.
        /// </summary>
        public void RefreshDocks()
        {
            AvailableCommands.DataContext = Locator.Main;
            PropertiesView.DataContext = Locator.Main;

            int childrenNb = DockManager.Layout.RootPanel.ChildrenCount;
            Console.WriteLine(childrenNb);
        }

        /// <summary>
        /// Looks up the ScriptLocator resource from the running application, and gives null when
        /// there is no application.
        /// </summary>
        private static ViewModelLocator Locator
        {
            get
            {
                if (Application.Current == null)
                {
                    return null;
                }
                return (ViewModelLocator)Application.Current.TryFindResource("ScriptLocator");
            }
        }

        /// <summary>
        /// Keeps _currentScript in step with the active document, so CloseCurrentScript targets the
        /// script the user is looking at.
        /// </summary>
        private void ActiveContentChanged(object sender, EventArgs e)
        {
            _currentScript = GetCurrentScript();
        }

        /// <summary>
        /// After a document closes, the remembered script is taken again from what is now active,
        /// or becomes null.
        /// </summary>
        private void DocumentClosed(object sender, DocumentClosedEventArgs e)
        {
            _currentScript = GetCurrentScript();
        }
    }
}
