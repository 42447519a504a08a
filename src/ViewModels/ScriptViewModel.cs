/*
 * Backs the editor for one script: an ordered, observable list of command view models that the
 * user can add to, paste into, delete from, reorder, comment and step through. Every structural
 * edit is recorded in an undo history and marks the script unsaved. Adds, deletes and moves go
 * through AddCommandInScriptNextTo, DeleteCurrentCommand and MoveCommandNextTo, which change
 * Commands, push a memento, then call SetCommandLines so each Line equals its index plus one;
 * deletion and moves read Line back as an index, so that renumbering must follow every change.
 * Copy and paste use a clipboard collection handed in at construction, and pasted commands are
 * rebuilt with Command.Copy(). Running is delegated to the controller: the run commands pick a
 * start command and attach to its CommandExecuted and ScriptExecutionFinished events, so the
 * selection advances one command per executed command until the finish handler detaches them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using MPModel.Tools.UndoRedo.Memento;
using LanraRa.Controllers;
using LanraRa.EventsArgs;
using LanraRa.Messages;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels.Mementos;
using LanraRa.Views.Tools;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;

namespace LanraRa.ViewModels
{
    public class ScriptViewModel : ViewModelBase
    {
        #region fields
        
        /// <summary>
        /// Runs commands and reports progress through events; it is also the store behind
        /// StopOnError and the file name helper.
        /// </summary>
        private readonly CExecScriptController _execController;
        /// <summary>
        /// Collection supplied by the caller; copy replaces its contents and paste reads it, so any
        /// other holder of the same collection sees the same clipboard.
        /// </summary>
        private readonly ObservableCollection<ScriptCommandViewModel> _clipBoard;
        private string _fileName;
        private bool _fileSaved;
        private ScriptLogViewModel _scriptLogViewModel ;

        /// <summary>
        /// Static, so every instance reads the same value; it is set from ExecutionStateMessage and
        /// feeds CanRun.
        /// </summary>
        private static bool _isRunning = false;
        /// <summary>
        /// True only between SubscribeExecutionEvents and UnSubscribeExecutionEvents on this
        /// instance, that is while its handlers are attached to the controller.
        /// </summary>
        private bool _isRunningCurrent = false;
        /// <summary>
        /// Changed only through the CanRun setter and false by default, so CanRun stays false until
        /// something sets it.
        /// </summary>
        private bool _canRun;

        /// <summary>
        /// Loop count handed to ExecuteLoop.
        /// </summary>
        private int _nbLoop = 10;
        /// <summary>
        /// Shown loop position; step and run reset it to 1, and LoopExecutedChanged sets it during
        /// loops.
        /// </summary>
        private int _loopPosition = 1;
        /// <summary>
        /// True for the duration of AddCommandInScriptNextTo; while set, SaveCommands without force
        /// returns early.
        /// </summary>
        private bool _addingCommand;
        /// <summary>
        /// Cached tab title; once computed from FileName it is reused until it is set to null or
        /// whitespace.
        /// </summary>
        private string _scriptTitle;

        #endregion

        #region Properties

        public bool IsFileNew { get; set; }

        /// <summary>
        /// Requires at least one command, the _canRun flag and no run in progress in any instance:
        /// two commands with _canRun true while another script runs still gives false.
        /// </summary>
        public bool CanRun
        {
            get
            {
                return Commands.Count > 0 && _canRun && !IsRunning;
            }
            set
            {
                _canRun = value;
                RaisePropertyChanged("CanRun");
            }
        }
        /// <summary>
        /// Indicate if a script has a run task and flag is shared by all script viewmodel
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }

            set
            {
                _isRunning = value; 
                RaisePropertyChanged("IsRunning");
                // CanRun depends on IsRunning, so its binding is refreshed as well.
                RaisePropertyChanged("CanRun");
            }
        }

        /// <summary>
        /// Indicate if it's current script which is running 
        /// </summary>
        public bool IsRunningCurrent
        {
            get
            {
                return _isRunningCurrent;
            }

            set
            {
                _isRunningCurrent = value;
                RaisePropertyChanged("IsRunningCurrent");
            }
        }

        //
        // Command
        //

        public RelayCommand PasteCommand { get; private set; }

        public RelayCommand CopyCommand { get; private set; }

        public RelayCommand CutCommand { get; private set; }

        //
        // UndoRedoCommand
        public RelayCommand UndoCommand { get; private set; }

        public RelayCommand RedoCommand { get; private set; }

        public RelayCommand DeleteCommand { get; private set; }

        public RelayCommand CommentCommand { get; private set; }

        public RelayCommand BreakpointCommand { get; private set; }

        public RelayCommand ExecuteStepCommand { get; private set; }

        public RelayCommand ExecuteScriptCommand { get; private set; }

        public RelayCommand ExecuteScriptLoopCommand { get; private set; }

        public RelayCommand PauseResumeCommand { get; private set; }

        public RelayCommand StopCommand { get; private set; }

        public RelayCommand StopOnErrorCommand { get; private set; }

        public RelayCommand SelectNextScriptCommand { get; private set; }

        public RelayCommand SelectPreviousScriptCommand { get; private set; }

        public RelayCommand MoveUpCommand { get; private set; }

        public RelayCommand MoveDownCommand { get; private set; }

        public ObservableCollection<ScriptCommandViewModel> SelectedItems { get; private set; } 

        public event EventHandler<ScriptCommandViewModelEventArgs> RequestBringIntoViewAfterPaste;

        /// <summary>
        /// withSynchroThreadUI only travels in the event args to the handler; paste passes true,
        /// while SetCurrentCommandOnUI passes false because it already runs on the UI dispatcher.
        /// </summary>
        protected virtual void OnRequestBringIntoViewAfterPaste(ScriptCommandViewModel script, bool withSynchroThreadUI = true)
        {
            var handler = RequestBringIntoViewAfterPaste;
            if (handler != null) handler(this, new ScriptCommandViewModelEventArgs(script, withSynchroThreadUI));
        }
        #endregion

        #region Constructor

        public ScriptViewModel(CExecScriptController controller, ObservableCollection<ScriptCommandViewModel> clipBoard)

        {
            // Commands must exist before the history is built, because the history is created
            // around this same collection instance.
            Commands = new ObservableCollection<ScriptCommandViewModel>();
            SelectedItems = new ObservableCollection<ScriptCommandViewModel>();
            _undoRedoHistory = new UndoRedoHistory<ObservableCollection<ScriptCommandViewModel>>(Commands, 100);

            // Edition command
            CommentCommand = new RelayCommand(OnComment);
            BreakpointCommand = new RelayCommand(OnBreakpoint);
            ExecuteStepCommand = new RelayCommand(OnExecuteStep);
            DeleteCommand = new RelayCommand(DeleteCurrentCommand);

            CutCommand = new RelayCommand(CutCurrentSelection);
            CopyCommand = new RelayCommand(CopyCurrentSelection);
            PasteCommand = new RelayCommand(PasteAfterCurrentSelection);
            MoveDownCommand = new RelayCommand(MoveDown);
            MoveUpCommand = new RelayCommand(MoveUp); 

            // execution command
            ExecuteScriptCommand = new RelayCommand(OnExecuteScript);
            ExecuteScriptLoopCommand = new RelayCommand(OnExecuteLoop);
            PauseResumeCommand = new RelayCommand(OnPauseResume);
            // The can-execute callbacks also refresh CanBeUndo and CanBeRedo each time the command
            // state is queried.
            UndoCommand = new RelayCommand(Undo, CanUndo);
            RedoCommand = new RelayCommand(Redo, CanRedo);
            StopCommand = new RelayCommand(StopScript);
            // Toggles through the StopOnError property so both change notifications fire.
            StopOnErrorCommand = new RelayCommand(() => StopOnError = !StopOnError);

            // Navigation command
            SelectPreviousScriptCommand = new RelayCommand(SelectPreviousCommand);
            SelectNextScriptCommand = new RelayCommand(SelectNextCommand);

            _execController = controller;
            // Only this progress handler is attached here; Cleanup removes it again.
            if (_execController != null)
            {
                _execController.LoopExecutedChanged += OnLoopExecutedChanged;
            }
            // A new view model counts as saved; the SaveCommands call below passes hasModification
            // false, so it does not clear this.
            _fileSaved = true;

            _clipBoard = clipBoard;

            // Each instance registers, so one broadcast execution state updates the shared static
            // flag and raises CanRun in every open script.
            Messenger.Default.Register<ExecutionStateMessage>(this, OnExecutionStateChanged);

            // Only raises CanRun: _addingCommand is still false and no modification is reported.
            SaveCommands(false, false);

        }


        public override void Cleanup()
        {
            // Releases the child view models, then detaches from the messenger and the
            // controller's loop event.
            base.Cleanup();

            foreach (var scriptCommandViewModel in Commands)
            {
                scriptCommandViewModel.Cleanup();
            }

            Messenger.Default.Unregister<ExecutionStateMessage>(this, OnExecutionStateChanged);

            if (_execController != null)
            {
                _execController.LoopExecutedChanged -= OnLoopExecutedChanged;
            }
        }

        #endregion

        private void OnExecutionStateChanged(ExecutionStateMessage obj)
        {
            // Null messages are ignored; otherwise the value goes through the IsRunning setter so
            // CanRun is re-raised.
            if (obj == null)
            { return; }
            IsRunning = obj.IsRunning;
        }

        private void OnLoopExecutedChanged(object sender, CLoopEventArgs e)
        {
            // The shown position is the controller's ExecutedNb plus one, so ExecutedNb 2 shows 3.
            LoopPosition = e.ExecutedNb + 1;
        }

        public string FileNameWithoutPathAndExt
        {
            get
            {
                return _execController.GetFileNameWithoutPathAndExt(_fileName);
            }
        }

        /// <summary>
        /// Get the name to Display on documentTabItem
        /// </summary>
        public string ScriptTitle
        {
            get
            {
                // Computed only while the cache is empty; later FileName changes do not alter the
                // title unless it is reset to null or whitespace first.
                if (string.IsNullOrWhiteSpace(_scriptTitle))
                {
                    if (string.IsNullOrWhiteSpace(FileName))
                    {
                        _scriptTitle = "Script";
                    }
                    else
                    {
                        try
                        {
                            // Drops the extension from the file name, so a FileName ending in
                            // run.lrs gives run; a name without an extension is used as it is.
                            FileInfo file = new FileInfo(FileName);
                            _scriptTitle = string.IsNullOrWhiteSpace(file.Extension) ? file.Name : file.Name.Replace(file.Extension, string.Empty);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // An access failure while reading the file info falls back to the same
                            // default title as a missing name.
                            _scriptTitle = "Script";
                        }
                    }
                }
                return _scriptTitle;
            }
            set
            {
                Set(() => ScriptTitle, ref _scriptTitle, value);
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                Set(() => FileName, ref _fileName, value);
            }
        }


        public bool FileSaved
        {
            get
            {
                return _fileSaved;
            }
            set
            {
                Set(() => FileSaved, ref _fileSaved, value);
            }
        }

        public bool StopOnError
        {
            get
            {
                // No backing field: the value lives on the controller, so toggling it changes that
                // controller's behaviour directly.
                return _execController.StopOnError;
            }
            set
            {
                _execController.StopOnError = value;
                RaisePropertyChanged("StopOnError");
                RaisePropertyChanged("StopOnErrorToolTip");
            }
        }

        public string StopOnErrorToolTip
        {
            get
            {
                // The text depends on StopOnError and always ends with the F12 key label.
                return (StopOnError ? "Skip script command when an error occurs" : "Stop on script command when an error occurs") + " (F12)";
            }
        }

        public ObservableCollection<ScriptCommandViewModel> Commands { get; set; }

        public ScriptCommandViewModel CurrentCommand
        {
            get
            {
                return _currentCommand;
            }
            set
            {
                Set(() => CurrentCommand, ref _currentCommand, value);
            }
        }

        public int LoopPosition
        {
            get
            {
                return _loopPosition;
            }
            set
            {
                Set(() => LoopPosition, ref _loopPosition, value);
            }
        }

        /// <summary>
        /// number of times to loop (from user input)
        /// </summary>
        public int NbLoop
        {
            get
            {
                return _nbLoop;
            }
            set
            {
                Set(() => NbLoop, ref _nbLoop, value);
            }
        }


        /// <summary>
        /// Notify that the script name changed
        /// </summary>
        public void UpdateScriptName()
        {
            // Only raises the notification; the getter still returns the cached _scriptTitle
            // unless it was cleared first.
            RaisePropertyChanged("ScriptTitle");
        }

        public bool IsUserSelecting { get; set; }

        /// <summary>
        /// Mark the script as modified if needed and refresh the run state
        /// </summary>
        public void SaveCommands(bool force=false, bool hasModification = true)
        {
            // Suppressed while a command is being added unless forced; the add path clears
            // FileSaved and raises CanRun itself.
            if (_addingCommand && !force)
            {
                return;
            }
            // With hasModification false the call only refreshes CanRun, as in the constructor.
            if (hasModification)
            {
                FileSaved = false;
            }

            RaisePropertyChanged("CanRun");
        }

        private static ObservableCollection<ScriptCommandViewModel> CopyCommands(IEnumerable<ScriptCommandViewModel> commandsToCopy)
        {
            // The result holds the same view model instances in the given order; nothing is cloned
            // here, so paste relies on Command.Copy() for new commands.
            ObservableCollection<ScriptCommandViewModel> clone = new ObservableCollection<ScriptCommandViewModel>();
            foreach (var scriptCommandViewModel in commandsToCopy)
            {
                clone.Add(scriptCommandViewModel);
            }
            return clone;
        }

        #region Undo/Redo Implementation

        /// <summary>
        /// Gets a value indicating whether the current instance/object can redo.
        /// </summary>
        public bool CanBeRedo
        {
            get
            {
                return _canBeRedo;
            }
            set
            {
                _canBeRedo = value;
                RaisePropertyChanged("CanBeRedo");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current instance/object can undo.
        /// </summary>
        /// <value><c>true</c> if this instance can undo; otherwise, <c>false</c>.</value>
        public bool CanBeUndo
        {
            get
            {
                return _canBeUndo;
            }
            set
            {
                _canBeUndo = value;
                RaisePropertyChanged("CanBeUndo");
            }
        }

        private readonly UndoRedoHistory<ObservableCollection<ScriptCommandViewModel>> _undoRedoHistory;
        private ScriptCommandViewModel _currentCommand;
        private bool _canBeUndo;
        private bool _canBeRedo;

        /// <summary>
        /// Undoes this instance.
        /// </summary>
        private void Undo()
        {
            // An empty history is a no-op, yet the lines are still renumbered and the script still
            // marked unsaved.
            if (_undoRedoHistory.CanUndo)
            {
                _undoRedoHistory.Undo();
            }
            SetCommandLines();
            FileSaved = false;
        }

        /// <summary>
        /// Redoes this instance.
        /// </summary>
        private void Redo()
        {
            // Same pattern as Undo: renumbering and the unsaved flag happen whether or not a step
            // was redone.
            if (_undoRedoHistory.CanRedo)
            {
                _undoRedoHistory.Redo();
            }
            SetCommandLines();
            FileSaved = false;
        }

        private bool CanUndo()
        {
            // Evaluated on every can-execute query, which is what keeps CanBeUndo current for
            // bindings.
            CanBeUndo = _undoRedoHistory != null && _undoRedoHistory.CanUndo;
            return CanBeUndo;
        }

        private bool CanRedo()
        {
            CanBeRedo = _undoRedoHistory != null && _undoRedoHistory.CanRedo;
            return CanBeRedo;
        }



        private void PasteAfterCurrentSelection()
        {
            if (_clipBoard.Count == 0)
            {
                return;
            }
            // Starting anchor; each pasted item becomes the anchor for the next, so clipboard
            // order is kept: with A,B,C, CurrentCommand B and clipboard X,Y the result is
            // A,B,X,Y,C.
            ScriptCommandViewModel selectedScript = CurrentCommand;

            foreach (var copy in _clipBoard)
            {
                // With no selection each copy is appended at the end with brush and icon
                // recomputed from the command; otherwise it goes after the anchor and reuses the
                // copied item's brush and icon, and a null anchor also appends. No compound group
                // is opened, so each pasted item is its own history entry.
                if (SelectedItems == null || SelectedItems.Count == 0)
                    selectedScript = AddScriptCommand(copy.Command.Copy(), false);
                else
                    selectedScript = AddCommandInScriptNextTo(copy.Command.Copy(), selectedScript, true, copy.CommandBrush,copy.Icon,false);
            }
            // _addingCommand is false again here, so this marks the script unsaved and refreshes
            // CanRun.
            SaveCommands(false, true);
            SetCommandLines();
            // Brings the last pasted command into view.
            OnRequestBringIntoViewAfterPaste(selectedScript, true);
        }

        private void CopyCurrentSelection()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }
            IEnumerable<ScriptCommandViewModel> itemsOrderByIndex = SelectedItems.OrderBy(t => t.Line);
            ObservableCollection<ScriptCommandViewModel> temp = CopyCommands(itemsOrderByIndex);
            // The clipboard is replaced wholesale, only after the new contents are built.
            _clipBoard.Clear();

            foreach (var cvm in temp)
            {
                _clipBoard.Add(cvm);
            }
        }

        private void CutCurrentSelection()
        {
            // Order matters: the copy reads the selection before the delete removes those
            // commands.
            CopyCurrentSelection();
            DeleteCurrentCommand();
        }

        public void DeleteCurrentCommand()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }
            // One compound entry, so a multi-item delete undoes as a single step.
            _undoRedoHistory.BeginCompoundDo();
            // Line is 1-based and kept in sync by SetCommandLines, so Line - 1 is the index;
            // descending order means a removal never shifts an index still to be removed: Line
            // values 2 and 5 remove index 4, then 1. ToList fixes the indices before Commands
            // changes.
            List<int> indexOrdered = SelectedItems.Select(item => (item.Line - 1)).OrderByDescending(idx => idx).ToList();

            foreach (int index in indexOrdered)
            {
                ScriptCommandViewModel itemToRemove = Commands[index];

                // The memento gets the index and the item before removal, so undo can restore it
                // at the same place.
                _undoRedoHistory.Do(new RemoveCommandMemento(index, itemToRemove));
                // Detached so edits to a removed command no longer mark this script unsaved.
                RemoveCommandEvents(itemToRemove);
                Commands.RemoveAt(index);
                // Selects whatever now sits at the removed index; SelectCommand wraps an index
                // past the end, so deleting the last of five commands selects the first of the
                // remaining four.
                if (Commands.Any())
                {
                    SelectCommand(index);
                }
            }
            _undoRedoHistory.EndCompoundDo();
            // Renumbered once at the end; the indices used above were all computed before any
            // removal.
            SetCommandLines();
        }

        private void SetCommandLines()
        {
            foreach (var command in Commands.Select((c, i) => new { Command = c, Index = i + 1 }))
            {
                command.Command.Line = command.Index;
            }
        }

        /// <summary>
        /// Add scriptCommand in the pipeline
        /// </summary>
        public ScriptCommandViewModel AddScriptCommand(IScriptCommand command, bool isLoadedFile = false)
        {
            // Without a running WPF application there is no resource lookup, so nothing is added
            // and null is returned.
            if (Application.Current == null)
            { return null; }

            // The icon key comes from the second-to-last path entry, trimmed: with three entries
            // it is the middle one. With fewer than two entries no IconFinder lookup is made.
            var icons = command.Arborescence != null && command.Arborescence.Length>1 ? IconFinder.FindIcon(command.Arborescence[(command.Arborescence.Length) - 2].Trim()) : String.Empty;

            // Always appends after the last command; isLoadedFile true adds it without recording
            // an undo entry.
            ScriptCommandViewModel scriptCommandViewModel =
                AddCommandInScriptNextTo(command, Commands.LastOrDefault(), true, ColorTools.GetCommandGroupBrush(command.Name), (Brush)Application.Current.TryFindResource(icons), isLoadedFile);
            return scriptCommandViewModel;
        }

        public ScriptCommandViewModel AddScriptCommand(AvailableCommandViewModel command)
        {
            // Inserted after the current command when there is one, otherwise appended after the
            // last.
            return AddCommandInScriptNextTo(command, CurrentCommand ?? Commands.LastOrDefault(), true);
        }

        public ScriptCommandViewModel AddCommandInScriptNextTo(AvailableCommandViewModel commandViewModel, ScriptCommandViewModel script, bool after)
        {
            // Creates a fresh command instance, colors it by its parent group name and records an
            // undo entry, because isLoadedFile keeps its default of false.
            IScriptCommand instanciatedCommand = commandViewModel.InstanciateCommand();
            Brush commandParentBrush = ColorTools.GetCommandGroupBrush(commandViewModel.ParentName);
            ScriptCommandViewModel sc = AddCommandInScriptNextTo(instanciatedCommand, script, after, commandParentBrush, commandViewModel.Icon);
            return sc;
        }

        private ScriptCommandViewModel AddCommandInScriptNextTo(IScriptCommand instanciatedCommand, ScriptCommandViewModel script, bool after, Brush commandParentBrush, Brush commandParentIcon, bool isLoadedFile = false)
        {
            // Set for the whole add, so SaveCommands calls without force are ignored until the
            // flag is cleared below.
            _addingCommand = true;
            ScriptCommandViewModel scriptCommandViewModel = new ScriptCommandViewModel(instanciatedCommand) { CommandBrush = commandParentBrush, Icon = commandParentIcon };
            // Target index: 0 without an anchor, else the anchor's index plus one when inserting
            // after it. With A,B,C and anchor B after, idx is 2, giving A,B,new,C; anchor C after
            // gives idx 3, equal to Count, so it appends. The anchor is expected to be in
            // Commands, as IndexOf returns -1 otherwise.
            int idx = script == null ? 0 : Commands.IndexOf(script);
            if (after && script != null) idx += 1;

            // A null anchor always appends, whatever after says.
            if (script == null || idx == Commands.Count)
            {
                Commands.Add(scriptCommandViewModel);
                if (!isLoadedFile)
                {
                    // Appends and inserts use different mementos; the insert memento keeps the
                    // index so undo can remove from that slot.
                    _undoRedoHistory.Do(new AddCommandMemento());
                }
            }
            else
            {
                Commands.Insert(idx, scriptCommandViewModel);
                if (!isLoadedFile)
                {
                    _undoRedoHistory.Do(new InsertCommandMemento(idx));
                }
            }
            // Renumbered before the notifications, so bound views see correct Line values.
            SetCommandLines();
            RaisePropertyChanged("Commands");
            RaisePropertyChanged("CanRun");
            // Cleared even when the command comes from a loaded file.
            FileSaved = false;

            // Subscribed after insertion, so later edits of this command mark the script unsaved.
            SubscribeCommandEvents(scriptCommandViewModel);
            _addingCommand = false;

            return scriptCommandViewModel;
        }

        #endregion

        private void SubscribeCommandEvents(ScriptCommandViewModel scriptCommandViewModel)
        {
            scriptCommandViewModel.CommandChanged += ScriptCommandViewModelOnCommandChanged;
        }

        private void RemoveCommandEvents(ScriptCommandViewModel scriptCommandViewModel)
        {
            scriptCommandViewModel.CommandChanged -= ScriptCommandViewModelOnCommandChanged;
        }

        private void ScriptCommandViewModelOnCommandChanged(object sender, EventArgs args)
        {
            // SaveCommands returns early during an add, so FileSaved is also cleared explicitly
            // here.
            SaveCommands(false, true);
            FileSaved = false;
        }


        #region Navigation on Commands

        private void SelectNextCommand()
        {
            // With nothing selected, both directions start at the first command.
            if (CurrentCommand == null)
            {
                SetCurrentCommandOnUI(Commands.FirstOrDefault());
                return;

            }
            int currentCommandIndex = Commands.IndexOf(CurrentCommand);
            // SelectCommand wraps, so next from the last command selects the first.
            SelectCommand(currentCommandIndex + 1);
        }

        private void SelectPreviousCommand()
        {
            if (CurrentCommand == null)
            {
                SetCurrentCommandOnUI(Commands.FirstOrDefault());
                return;
            }
            int currentCommandIndex = Commands.IndexOf(CurrentCommand);
            // Previous from the first command wraps to the last.
            SelectCommand(currentCommandIndex - 1);
        }

        /// <summary>
        /// Set currentCommand and notify UI if necessary
        /// </summary>
        private void SetCurrentCommandOnUI(ScriptCommandViewModel value)
        {
            // Writes the backing field directly, so the new value is readable as soon as this
            // returns. The notification is then raised through a synchronous UI dispatcher Invoke,
            // so the method can be called from any thread, and it fires even when the value did
            // not change.
            if (_currentCommand != value)
            {
                _currentCommand = value;
            }

            DispatcherHelper.UIDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                RaisePropertyChanged<ScriptCommandViewModel>(() => CurrentCommand);
                if (_currentCommand != null)
                {
                    // Passes false because this code already runs on the UI dispatcher.
                    OnRequestBringIntoViewAfterPaste(_currentCommand, false);
                }
            }));
        }

        private void SelectCommand(int index)
        {
            // An empty list clears the selection.
            if (Commands.Count == 0)
            {
                SetCurrentCommandOnUI(null);
                return;
            }
            // Out-of-range indices wrap around: 5 with 4 commands becomes 1, and -1 with 4
            // commands stays -1 after the modulo and then becomes 3.
            if (index < 0 || index >= Commands.Count)
            {
                index = index % Commands.Count;
                if (index < 0)
                {
                    index += Commands.Count;
                }
            }
            SetCurrentCommandOnUI(Commands[index]);
        }

        #endregion

        public ScriptLogViewModel ScriptLogViewModel
        {
            get
            {
                if (Application.Current == null)
                {
                    return null;
                }
                // Resolved once from the ScriptLocator resource and cached; returns null without
                // an application.
                return _scriptLogViewModel ?? (_scriptLogViewModel = ((ViewModelLocator)Application.Current.TryFindResource("ScriptLocator")).ScriptLogs);
            }
        }

        #region Execution command

        private void OnExecuteStep()
        {
            // An empty script does nothing, and a step always resets the loop position to 1.
            if (Commands.Count == 0) { return; }
            if (LoopPosition> 1)
            {
                LoopPosition = 1;
            }
            // SetCurrentCommandOnUI sets the backing field before its dispatcher call, so
            // CurrentCommand is non-null on the execute line below.
            if (CurrentCommand == null)
            {
                SetCurrentCommandOnUI(Commands.FirstOrDefault());
            }
            // Attached before execution starts, so the first CommandExecuted event already moves
            // the selection.
            SubscribeExecutionEvents();
            _execController.ExecuteCommand(CurrentCommand.Command);
        }

        private void OnExecuteScript()
        {
            if (Commands.Count == 0) { return; }
            if (LoopPosition > 1)
            {
                LoopPosition = 1;
            }
            if (CurrentCommand == null)
            {
                SetCurrentCommandOnUI(Commands.FirstOrDefault());
            }
            
            // The run starts at the selected command: with the third command selected, startIndex
            // is 2, while the full command list is still passed.
            int startIndex = Commands.IndexOf(CurrentCommand);
            var scriptCommands = Commands.Select(vm => vm.Command).ToList();
            SubscribeExecutionEvents();

            _execController.ExecuteScript(scriptCommands, startIndex);
        }

        private void OnExecuteLoop()
        {
            if (Commands.Count == 0) { return; }
            // A loop always restarts at the first command whatever the selection, with NbLoop as
            // the count; LoopPosition is then driven by LoopExecutedChanged.
            SetCurrentCommandOnUI(Commands.FirstOrDefault());
            var scriptCommands = Commands.Select(vm => vm.Command).ToList();
            SubscribeExecutionEvents();
            _execController.ExecuteLoop(scriptCommands, NbLoop);
        }

        private void SubscribeExecutionEvents()
        {
            // Marks this instance as the one whose handlers are attached to the controller.
            IsRunningCurrent = true;

            // Asks the layout to bring the execution log panel into focus.
            Messenger.Default.Send(new FocusLayoutAnchorable
            {
                LayoutId = "ScriptExecutionLog"
            });
            // Each subscription must be matched by one UnSubscribeExecutionEvents; subscribing
            // twice would attach the handlers twice and advance the selection twice per executed
            // command.
            _execController.CommandExecuted += execScriptController_OnCommandExecuted;
            _execController.ScriptExecutionFinished += execController_ScriptExecutionFinished;
        }

        private void UnSubscribeExecutionEvents()
        {
            // Reverses SubscribeExecutionEvents; it is reached through ScriptExecutionFinished.
            IsRunningCurrent = false;
            _execController.CommandExecuted -= execScriptController_OnCommandExecuted;
            _execController.ScriptExecutionFinished -= execController_ScriptExecutionFinished;
        }

        private void OnPauseResume()
        {
            // Delegated entirely to the controller.
            _execController.Pause();
        }

        public void StopScript()
        {
            // Aborts through the controller; the handlers stay attached until the controller
            // raises ScriptExecutionFinished.
            _execController.Abort();
        }

        #endregion

        #region edition command
        private void OnComment()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }

            // The new state is the inverse of the first selected item's, applied to all, so a
            // mixed selection becomes uniform: first commented and second not gives both
            // uncommented. SelectedItems[0] follows selection order, not Line order.
            bool newState = !(SelectedItems[0].IsCommented);
            foreach (ScriptCommandViewModel command in SelectedItems)
            {
                command.IsCommented = newState;
            }
        }

        private void OnBreakpoint()
        {
            if (CurrentCommand == null)
            { return; }

            // Affects only CurrentCommand, not the other selected items.
            CurrentCommand.HasBreakpoint = !CurrentCommand.HasBreakpoint;
        }

        #endregion

        #region Move Commands

        public void MoveCommandNextTo(ScriptCommandViewModel movedCommand, ScriptCommandViewModel destination, bool after=false)
        {
            // With after false the moved command lands at the destination's current index, with
            // after true one past it, and a null destination sends it to the end. Moving A of
            // A,B,C,D to C with after false goes from 0 to 2, and Move removes then inserts,
            // giving B,C,A,D.
            int addIndex = after ? 0 : 1;
            int to = destination == null ? Commands.Count - 1 : destination.Line - addIndex;
            Commands.Move(movedCommand.Line - 1, to);
            // Read before SetCommandLines, so movedCommand.Line still holds the pre-move position
            // and the memento records the original from and to indices.
            _undoRedoHistory.Do(new MoveCommandMemento(movedCommand.Line - 1, to));
            SetCommandLines();
            SaveCommands(false, true);
        }

        private void MoveDown()
        {
            if (CurrentCommand == null || Commands.Count == 0)
            {
                return;
            }
            // Swaps with the next command: with A,B,C and A current, the selection goes to B, A
            // moves to B's index giving B,A,C, and the second SelectNextCommand goes from B at
            // index 0 to A at index 1, so the selection follows the moved command.
            if (!CurrentCommand.Equals( Commands.Last()))
            {
                // Overwrites FocusedCommand, which also changes the target that
                // MoveCurrentToFocusedCommand will use.
                FocusedCommand = CurrentCommand;
                SelectNextCommand();
                MoveCommandNextTo(FocusedCommand, CurrentCommand);
                SelectNextCommand();
            }
            else
            {
                MoveCommandNextTo(CurrentCommand, Commands.First());
            }
        }

        private void MoveUp()
        {
            if (CurrentCommand == null || Commands.Count == 0)
            {
                return;
            }
            // Mirror of MoveDown: with A,B,C and C current, the selection goes to B, C moves to
            // index 1 giving A,C,B, then previous from B at index 2 selects C.
            if (!CurrentCommand.Equals(Commands.First()))
            {
                FocusedCommand = CurrentCommand;
                SelectPreviousCommand();
                MoveCommandNextTo(FocusedCommand, CurrentCommand);
                SelectPreviousCommand();
            }
            else
            {
                // The first command wraps to the bottom: the destination is the last command, so
                // A,B,C with A current becomes B,C,A.
                MoveCommandNextTo(CurrentCommand, Commands.Last());
            }
        }

        /// <summary>
        /// Target for MoveCurrentToFocusedCommand; MoveUp and MoveDown also use it to hold the
        /// command being moved.
        /// </summary>
        public ScriptCommandViewModel FocusedCommand { get; set; }

        private void execScriptController_OnCommandExecuted(object sender, CommandExecutedArgs commandExecutedArgs)
        {
            if (commandExecutedArgs == null)
            { return; }

            // The selection advances one command per executed command and wraps to the first after
            // the last.
            SelectNextCommand();

        }

        private void execController_ScriptExecutionFinished(object sender, CommandExecutedArgs e)
        {
            // Brings the final selection into view, then detaches the handlers and clears
            // IsRunningCurrent.
            OnRequestBringIntoViewAfterPaste(_currentCommand, true);
            UnSubscribeExecutionEvents();
        }

        #endregion

        public void MoveCurrentToFocusedCommand()
        {
            // Both commands are required; the current command is moved to the focused command's
            // index, using MoveCommandNextTo with after false.
            if (CurrentCommand == null || FocusedCommand == null)
            {
                return;
            }

            MoveCommandNextTo(CurrentCommand, FocusedCommand);
        }
    }
}
