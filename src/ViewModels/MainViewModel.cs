/*
 * Coordinates the script editor's opened scripts, the tree of available commands, and the engine
 * log. The constructor subscribes to the execution controller's loop events, the model's
 * command-list change and the engine's log queue, and registers messenger handlers for closing and
 * loading scripts. Most user actions only send a messenger message, and other receivers do the
 * actual work. Loaded scripts enter _openedScripts and _openedScriptsPath, two separate lists that
 * are updated by hand. UpdateCommandList rebuilds the command tree from each command's path and
 * filters it by TextFilter. GetListCommand then prunes the groups that are left empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using MPModel;
using MPModel.Tools;
using MPModel.Tools.ExtensionMethods;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;
using LanraRa.Messages;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels.Interfaces;
using MPSDK.Tools;

namespace LanraRa.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        #region Private Attributes

        /// <summary>
        /// Passed to every ScriptViewModel built by CreateNewScript; its loop start and finish
        /// events drive IsExecutingLoop.
        /// </summary>
        private readonly CExecScriptController _execController;
        private readonly CScriptModel _model;
        /// <summary>
        /// Holds the open ScriptViewModel instances; it changes independently of
        /// _openedScriptsPath, which only receives file names from LoadExistingScript and
        /// UpdateFilePath.
        /// </summary>
        private readonly ObservableCollection<ScriptViewModel> _openedScripts;
        /// <summary>
        /// Holds FileName values, not scripts; CreateScriptAction adds nothing here, so new unsaved
        /// scripts have no entry until UpdateFilePath is called.
        /// </summary>
        private readonly List<string> _openedScriptsPath;

        /// <summary>
        /// script courant
        /// </summary>
        private ScriptViewModel _currentScriptViewModel;
        private ScriptLogViewModel _scriptLogViewModel;
        private string _textFilter;
        /// <summary>
        /// A single instance handed to every ScriptViewModel created by CreateNewScript, so all
        /// scripts share the same collection.
        /// </summary>
        private readonly ObservableCollection<ScriptCommandViewModel> _clipBoard = new ObservableCollection<ScriptCommandViewModel>();

        #endregion

        public MainViewModel(CScriptModel model, CExecScriptController execController)
        {
            _model = model;
            _execController = execController;

            // The handlers below are never detached in this class.
            _execController.StartedLoopExecution += ControllerStartedLoopExecution;
            _execController.FinishedLoopExecution += ControllerFinishedLoopExecution;

            _model.AvailableCommandListChanged += ModelOnAvailableCommandListChanged;
            _model.Engine.LogTextChanged += EngineLogTextChanged;

            _openedScripts = new ObservableCollection<ScriptViewModel>();
            _openedScriptsPath = new List<string>();
            AvailableCommands = new ObservableCollection<ICommandItemViewModel>();

            AddCommandToScriptCommand = new RelayCommand<object>(OnAddCommandToScriptCommand);
            // CreateScript and OpenScript are enabled only while CScriptPlugin.Coupler is set; the
            // other commands have no CanExecute and are always enabled.
            CreateScript = new RelayCommand(CreateScriptAction, CanInteractWithScriptPlugin);
            CloseScript = new RelayCommand(CloseScriptAction);
            SaveScript = new RelayCommand(SaveScriptAction);
            SaveScriptAs = new RelayCommand(SaveScriptAsAction);
            OpenScript = new RelayCommand(LoadScriptAction, CanInteractWithScriptPlugin);

            // Closing and loading arrive as messages, so any component holding the messenger can
            // trigger them.
            MessengerInstance.Register<CloseScriptMessage>(this, CloseSelectedScript);
            MessengerInstance.Register<LoadExistingScriptMessage>(this, LoadExistingScript);
        }

        /// <summary>
        /// A plain auto-property: it is true between StartedLoopExecution and FinishedLoopExecution
        /// and raises no change notification.
        /// </summary>
        public bool IsExecutingLoop { get; set; }
        private void ControllerStartedLoopExecution(object sender, EventArgs e)
        {
            IsExecutingLoop = true;
        }

        private void ControllerFinishedLoopExecution(object sender, EventArgs e)
        {
            IsExecutingLoop = false;
        }

        #region Command

        /// <summary>
        /// vérifie si on peut interagir avec le plugin MP
        /// </summary>
        private bool CanInteractWithScriptPlugin()
        {
            // Serves as the CanExecute for CreateScript and OpenScript.
            return CScriptPlugin.Coupler != null;
        }

        /// <summary>
        /// Ajoute une commande dans le script
        /// </summary>
        public RelayCommand<object> AddCommandToScriptCommand { get; set; }

        /// <summary>
        /// Commande qui permet d'ouvrir un nouveau script
        /// </summary>
        public RelayCommand CreateScript { get; private set; }

        /// <summary>
        /// Commande qui permet de fermer un script courant
        /// </summary>
        public RelayCommand CloseScript { get; private set; }

        /// <summary>
        /// Commande qui permet de sauvegarder un script courant
        /// </summary>
        public RelayCommand SaveScript { get; private set; }

        /// <summary>
        /// Commande qui permet de sauvegarder un script courant en exportant avec un nom de fichier différent
        /// </summary>
        public RelayCommand SaveScriptAs { get; private set; }

        /// <summary>
        /// Commande qui permet de charger un script
        /// </summary>
        public RelayCommand OpenScript { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Contient la liste des scripts ouverts
        /// </summary>
        public ObservableCollection<ScriptViewModel> OpenedScripts
        {
            get { return _openedScripts; }
        }

        /// <summary>
        /// Contient la liste des chemins des fichiers ouverts
        /// </summary>
        public List<string> OpenedFilesPath
        {
            get { return _openedScriptsPath; }
        }

        /// <summary>
        /// Liste des commandes disponibles
        /// </summary>
        public ObservableCollection<ICommandItemViewModel> AvailableCommands { get; set; }

        public string TextFilter
        {
            get { return _textFilter; }
            set
            {
                _textFilter = value;
                RaisePropertyChanged("TextFilter");
                // Each change rebuilds the whole command tree synchronously, on the caller's
                // thread.
                UpdateCommandList();
            }
        }

        /// <summary>
        /// Script ouvert
        /// </summary>
        public ScriptViewModel CurrentScriptViewModel
        {
            get
            {
                // Lazy fallback: when nothing is selected, the first opened script becomes current
                // without a change notification. After CloseScriptViewModel nulls the field, the
                // next read therefore picks the first remaining script.
                if (_currentScriptViewModel == null && OpenedScripts.Any())
                {
                    _currentScriptViewModel = OpenedScripts.First();
                }
                return _currentScriptViewModel;
            }
            // Set raises PropertyChanged only when the new value differs from the stored one.
            set { Set(() => CurrentScriptViewModel, ref _currentScriptViewModel, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// ouvre un script comme existant en réinitialisant les paramètres des bios
        /// </summary>
        private void LoadExistingScript(LoadExistingScriptMessage obj)
        {
            // A null or empty command list opens nothing and sends no message.
            if (obj.Commands == null || obj.Commands.Count < 1)
            {
                return;
            }

            ScriptViewModel newScriptViewModel = CreateNewScript();
            newScriptViewModel.FileName = obj.FileName;

            // Commands are added in the order of the message's list.
            foreach (IScriptCommand scriptCommand in obj.Commands)
            {
                newScriptViewModel.AddScriptCommand(scriptCommand, true);
            }
            newScriptViewModel.SaveCommands(true, false);

            // test si le dernier model est vide et du fermer (pour ne pas avoir de fichier vide)
            if (CurrentScriptViewModel != null && CurrentScriptViewModel.Commands.Count < 1)
            {
                CloseScriptAction();
            }
            newScriptViewModel.FileSaved = true;
            OpenedScripts.Add(newScriptViewModel);

            // Selectionne la premiere commande (affichage des propriétés le cas échéant)
            if (newScriptViewModel.Commands.Count > 0)
            {
                newScriptViewModel.Commands.First().IsSelected = true;
            }

            // Recorded so that CloseScriptViewModel and UpdateFilePath can later remove or replace
            // it.
            OpenedFilesPath.Add(obj.FileName);
            CurrentScriptViewModel = newScriptViewModel;
            // Without DisplayScript the script is still loaded and made current, but no window is
            // requested.
            if (obj.DisplayScript)
            {
                MessengerInstance.Send(new OpenScriptWindow(newScriptViewModel));
            }
        }

        private ScriptViewModel CreateNewScript()
        {
            var newScriptViewModel = new ScriptViewModel(_execController, _clipBoard)
            {
                // désactivation du bouton Run si le dtd est virtuel
                CanRun = _model.Engine.Coupler != null && !_model.Engine.Coupler.IsVirtual
            };
            return newScriptViewModel;
        }

        /// <summary>
        /// appelle le controller pour l'ouverture d'un nouveau script
        /// </summary>
        private void LoadScriptAction()
        {
            // Only requests a load; choosing and reading the file happen in the message's
            // receiver.
            MessengerInstance.Send(new LoadScriptMessage());
        }

        /// <summary>
        /// fonction appelée pour fermer le script sélectionné
        /// </summary>
        private void CloseSelectedScript(CloseScriptMessage message)
        {
            // The message's Content is the ScriptViewModel to close.
            CloseScriptViewModel(message.Content);
        }

        /// <summary>
        /// Ferme le fenetre de script
        /// </summary>
        /// <param name="scriptViewModel"></param>
        /// <param name="removeFromList">true if need to be removed from this list, false if already done</param>
        public void CloseScriptViewModel(ScriptViewModel scriptViewModel, bool removeFromList = true)
        {
            scriptViewModel.Cleanup();
            if (removeFromList)
            {
                OpenedScripts.Remove(scriptViewModel);
            }
            // List.Remove drops only the first matching entry and does nothing when the name is
            // absent.
            OpenedFilesPath.Remove(scriptViewModel.FileName);
            if (scriptViewModel.IsRunningCurrent)
            {
                scriptViewModel.StopScript();
            }
            // Setting the field to null lets the CurrentScriptViewModel getter fall back to the
            // first remaining script.
            if (CurrentScriptViewModel == scriptViewModel)
            {
                CurrentScriptViewModel = null;
            }
        }

        /// <summary>
        /// Closes windows by title and then empties both lists directly. It does not itself call
        /// Cleanup or StopScript on the scripts.
        /// </summary>
        public void CloseAll()
        {
            if (OpenedScripts.Count == 0)
            {
                OpenedFilesPath.Clear();
                return;
            }
            // Iterating from the end keeps the remaining indices valid if a receiver removes the
            // script being closed.
            for (int i = OpenedScripts.Count - 1; i >= 0; i--)
            {
                MessengerInstance.Send(new CloseScriptWindow {Title = OpenedScripts[i].ScriptTitle});
            }
            OpenedScripts.Clear();
            OpenedFilesPath.Clear();
        }

        /// <summary>
        /// Ferme le script courant
        /// </summary>
        private void CloseScriptAction()
        {
            // Only sends the request; the receiver of CloseCurrentScript does the close.
            MessengerInstance.Send(new CloseCurrentScript());
        }

        /// <summary>
        /// Appelle le controller pour sauvegarder un script
        /// </summary>
        private void SaveScriptAction()
        {
            if (CurrentScriptViewModel == null)
            {
                return;
            }
            // A FileName ending in ".MPScr", with case ignored, forces a file-name prompt. For
            // example, "a.mpscr" asks for a name, while "a.xml" or a null name saves under the
            // current name.
            MessengerInstance.Send(
                CurrentScriptViewModel.FileName != null &&
                CurrentScriptViewModel.FileName.EndsWith(".MPScr", true, CultureInfo.InvariantCulture)
                    ? new SaveCurrentScriptMessage(CurrentScriptViewModel, "ok") {AskFileName = true}
                    : new SaveCurrentScriptMessage(CurrentScriptViewModel, "ok"));
        }

        private void SaveScriptAsAction()
        {
            if (CurrentScriptViewModel == null)
            {
                return;
            }
            // MvvmLight's Send is synchronous, so UpdateScriptName runs after the save handler has
            // finished.
            MessengerInstance.Send(new SaveCurrentScriptMessage(CurrentScriptViewModel, "ok") { AskFileName = true });
            CurrentScriptViewModel.UpdateScriptName();
        }

        /// <summary>
        /// Crée un nouveau script et l'ajoute dans la liste des scripts ouverts/affiche la fenetre de script
        /// </summary>
        public void CreateScriptAction()
        {
            // The new script is empty and gets no OpenedFilesPath entry, and a window is always
            // requested.
            ScriptViewModel newScriptViewModel = CreateNewScript();

            OpenedScripts.Add(newScriptViewModel);
            CurrentScriptViewModel = newScriptViewModel;
            MessengerInstance.Send(new OpenScriptWindow(newScriptViewModel));
        }

        void EngineLogTextChanged(object sender, CStringEventArgs e)
        {
            // Drains the entire log queue on each event and ignores the event arguments, so a
            // single event may deliver several lines.
            while (_model.Engine.LogText.Any())
            {
                var line = _model.Engine.LogText.Dequeue();
                if (!string.IsNullOrWhiteSpace(line))
                {
                    ScriptLogViewModel.AddLogLine(line);
                    
                    // A line is forwarded to a client only when both the log-streaming flag and
                    // the server-mode flag are set.
                    if (CPersistentContext.IsLogStreamingRemote && MPModel.Resources.CPersistentContext.IsConnectServerMode)
                    {
                                MessengerInstance.Send(new MPModel.Messages.SendToClientMessage(line));
                    }
                }
                
            }
        }

        public ScriptLogViewModel ScriptLogViewModel
        {
            get
            {
                // Resolved once from the "ScriptLocator" application resource and cached; it
                // returns null when no WPF Application exists.
                return Application.Current != null ? _scriptLogViewModel ?? (_scriptLogViewModel = ((ViewModelLocator)Application.Current.TryFindResource("ScriptLocator")).ScriptLogs) : null;
            }
        }

        /// <summary>
        /// Démarre l'ajout d'une commande au script actif
        /// </summary>
        private void OnAddCommandToScriptCommand(object obj)
        {
            // Parameters that are not AvailableCommandViewModel are ignored, but
            // ItemsChangedMessage is still sent below.
            var command = obj as AvailableCommandViewModel;

            if (CurrentScriptViewModel != null && command != null)
            {
                if (CurrentScriptViewModel.CurrentCommand != null)
                {
                    // With a command selected, the new one is inserted right after it; otherwise
                    // AddCommandInScript decides where it goes.
                    AddCommandNextTo(command, CurrentScriptViewModel.CurrentCommand, true);
                }
                else
                {
                    AddCommandInScript(command);
                }
            }

            MessengerInstance.Send(new ItemsChangedMessage());
        }

        /// <summary>
        /// Met à jour le liste des commandes disponibles dans l'EC
        /// </summary>
        private void ModelOnAvailableCommandListChanged(object sender, EventArgs eventArgs)
        {
            // The rebuild is queued asynchronously on the WPF dispatcher; without
            // Application.Current the change is dropped.
            Application.Current?.Dispatcher.BeginInvoke(new Action(UpdateCommandList));
        }

        /// <summary>
        /// Each CCommandID.Arborescence is a path: every element except the last names a nested
        /// group, and the last names the command. For example, ["Power","Supply","Set"] gives root
        /// → Power (level 0) → Supply (level 1) → command "Set", whose group name is "Supply".
        /// </summary>
        private void UpdateCommandList()
        {
                AvailableCommands.Clear();

                List<CCommandID> availableCommands = _model.AvailableCommandList;
                var rootPanel = new CommandsGroupViewModel("root", -1, "");
                // When NeedCheckChildrenFilter is false, the whole subtree is kept; when it is
                // true, each child must match the filter itself. The root starts as true.
                rootPanel.NeedCheckChildrenFilter = true;
                foreach (CCommandID commandId in availableCommands)
                {
                    CommandsGroupViewModel lastPanel = rootPanel;
                    string lastIconName = "";
                    for (int level = 0; level < commandId.Arborescence.Length - 1; level++)
                    {
                        string currentPanelName = commandId.Arborescence[level].Trim();
                        bool found = false;
                        foreach (ICommandItemViewModel child in lastPanel.Children)
                        {
                            // Existing groups are matched by trimmed name, so commands that share
                            // a prefix merge into the same branch.
                            if (child is CommandsGroupViewModel && ((CommandsGroupViewModel)child).Name == currentPanelName)
                            {
                                lastPanel = (CommandsGroupViewModel)child;
                                // A reused group passes on its stored icon, so the icon is
                                // inherited from the nearest ancestor that has one.
                                lastIconName = lastPanel.IconName;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            continue;
                        }

                        var iconPath = IconFinder.FindIcon(currentPanelName);
                        if (!string.IsNullOrEmpty(iconPath))
                        {
                            lastIconName = iconPath;
                        }

                        var newPanel = new CommandsGroupViewModel(currentPanelName, level, lastIconName);

                        // A group matching the filter, or lying under a kept subtree, keeps all
                        // its descendants. For example, with filter "vol", group "Voltage" keeps
                        // every command, while under "Power" only commands whose own names match
                        // are added.
                        if (string.IsNullOrEmpty(_textFilter) || !lastPanel.NeedCheckChildrenFilter || StringFilterComparison.IsFilterCorresponded(newPanel.Name, _textFilter))
                        {
                            newPanel.NeedCheckChildrenFilter = false;
                        }
                        else
                        {
                            newPanel.NeedCheckChildrenFilter = true;
                        }
                        // Groups are added even when nothing under them matches; GetListCommand
                        // later drops the empty ones.
                        lastPanel.AddChild(newPanel);

                        lastPanel = newPanel;
                    }
                    // A path with one element puts the command directly under root with no icon;
                    // an empty path adds nothing.
                    if (commandId.Arborescence.Length > 0)
                    {
                        var newCommand = new AvailableCommandViewModel(commandId.Arborescence[commandId.Arborescence.Length - 1], commandId, lastIconName, lastPanel.Name);
                        if (string.IsNullOrEmpty(_textFilter) || !lastPanel.NeedCheckChildrenFilter || StringFilterComparison.IsFilterCorresponded(newCommand.Name, _textFilter))
                        {
                            lastPanel.AddChild(newCommand);
                        }
                        
                    }
                }
                if (string.IsNullOrEmpty(_textFilter))
                {
                    foreach (ICommandItemViewModel child in rootPanel.Children)
                    {
                        AvailableCommands.Add(child);
                    }
                }
                else
                {
                    // Matching groups are expanded only once the filter has at least two
                    // characters. For example, "v" leaves them collapsed, while "vo" expands them.
                    bool expand = _textFilter.Length >= 2;
                    AvailableCommands.AddRange(GetListCommand(rootPanel.Children,expand));
                }
                // Raised in addition to the collection's own events, after the in-place refill.
                RaisePropertyChanged("AvailableCommands");
        }

        /// <summary>
        /// Ajoute une commande dans le script courant
        /// </summary>
        /// <param name="commandViewModel"></param>
        public void AddCommandInScript(AvailableCommandViewModel commandViewModel)
        {
            // Does nothing when no script is current or the current one is running.
            if (CurrentScriptViewModel == null)
            {
                return;
            }
            // Empeche de modifier le script en cours de run
            if (CurrentScriptViewModel.IsRunningCurrent)
            {
                return;
            }
            ScriptCommandViewModel newCommand = CurrentScriptViewModel.AddScriptCommand(commandViewModel);

            // sélectionne la nouvelle commande pour faire apparaître ses propriétés
            CurrentScriptViewModel.CurrentCommand = newCommand;
            // "Properties" identifies the layout pane to bring forward.
            MessengerInstance.Send(new FocusLayoutAnchorable { LayoutId = "Properties" });
        }
        /// <summary>
        /// Ajoute une commande dans le script après ou avant une commande script
        /// </summary>
        /// <param name="commandViewModel"></param>
        /// <param name="script">la commande autour de laquelle on ajoute la commande</param>
        /// <param name="after">détermine si la commande est rajouté avant ou après la commande script</param>
        public void AddCommandNextTo(AvailableCommandViewModel commandViewModel, ScriptCommandViewModel script, bool after)
        {
            // Same guards as AddCommandInScript; the `after` argument chooses whether the new
            // command goes before or after `script`.
            if (CurrentScriptViewModel == null)
            {
                return;
            }
            // Empeche de modifier le script en cours de run
            if (CurrentScriptViewModel.IsRunningCurrent)
            {
                return;
            }
            ScriptCommandViewModel newCommand = CurrentScriptViewModel.AddCommandInScriptNextTo(commandViewModel, script, after);

            // sélectionne la nouvelle commande pour faire apparaître ses propriétés
            CurrentScriptViewModel.CurrentCommand = newCommand;
            MessengerInstance.Send(new FocusLayoutAnchorable { LayoutId = "Properties" });
        }

        /// <summary>
        /// Envoie la liste des scripts ouverts
        /// </summary>
        public void SyncScripts()
        {
            // Sends a snapshot copy, so later opens and closes do not change the list the
            // receivers got.
            MessengerInstance.Send(new CurrentScriptList(new List<ScriptViewModel>(_openedScripts)));
        }

        /// <summary>
        /// Mise-à-jour du path
        /// </summary>
        /// <param name="oldFilePath"></param>
        /// <param name="newFilePath"></param>
        public void UpdateFilePath(string oldFilePath, string newFilePath)
        {
            // newFilePath is appended even when oldFilePath was absent or newFilePath is already
            // listed, so duplicates can occur.
            if(OpenedFilesPath.Contains(oldFilePath))
            {
                OpenedFilesPath.Remove(oldFilePath);
            }
            OpenedFilesPath.Add(newFilePath);
        }

        /// <summary>
        /// Recursive pruning of the filtered tree. A childless node survives only if its
        /// IsNodeExpanded is already true. A group survives only if at least one descendant
        /// survives: its Children are replaced in place by the surviving items, and it is expanded
        /// or collapsed according to `expand`. The tree is rebuilt on every update, so this
        /// in-place mutation does not accumulate.
        /// </summary>
        private ObservableCollection<ICommandItemViewModel> GetListCommand(ObservableCollection<ICommandItemViewModel> test, bool expand)
        {
            var newList = new ObservableCollection<ICommandItemViewModel>();
            foreach (ICommandItemViewModel commandItemViewModel in test)
            {
                ObservableCollection<ICommandItemViewModel> listCommandListRes;
                if (commandItemViewModel.Children.Count == 0)
                {
                    if (commandItemViewModel.IsNodeExpanded)
                    {
                        newList.Add(commandItemViewModel); // sert juste à ajouter les classes une au dessus des commandes
                    }
                }
                else
                {
                    listCommandListRes = GetListCommand(commandItemViewModel.Children, expand);
                    if (listCommandListRes.Count > 0)
                    {
                        commandItemViewModel.Children.Clear();
                        foreach (ICommandItemViewModel commandItemViewModelRes in listCommandListRes)
                        {
                            commandItemViewModel.Children.Add(commandItemViewModelRes);
                        }
                        commandItemViewModel.IsNodeExpanded = expand;
                        newList.Add(commandItemViewModel);
                    }
                }
            }
            return newList;
        }

        #endregion
    }
}
