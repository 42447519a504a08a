/*
 * Hosts a script editor and runner as a plugin: the constructor builds the script model, engine
 * and controllers, while InitPlugin, run lazily from the first project load, plugin callback or
 * connection change, registers WPF resources, the view-model locator, a lazily built main view and
 * messenger handlers. Files reach the editor through ShouldOpenFile and PrepareScriptCommands,
 * which loads the commands and broadcasts them in a LoadExistingScriptMessage; files asked for
 * before the view has loaded wait in a queue for its Loaded event. Remote commands go to
 * ExecuteScript, which blocks until the execution controller signals the end of the run, and to
 * GetResult, which sends the log file and then deletes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using Alphaleonis.Win32.Filesystem;
using GalaSoft.MvvmLight.Messaging;
using MPModel.Enums;
using MPModel.EventsArgs;
using MPModel.EventsArgs.Plugins;
using MPModel.Interfaces.Plugins;
using MPModel.Messages;
using MPModel.Messages.Scope;
using MPModel.Tools;
using MPModel.Tools.Wpf;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;
using LanraRa.Enums;
using LanraRa.EventsArgs;
using LanraRa.Messages;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels;
using Ookii.Dialogs.Wpf;

namespace LanraRa
{
	/// <summary>
	/// The Export attribute lets MEF discover this class as an IWpfPlugin.
	/// </summary>
	[Export(typeof(IWpfPlugin))]
	public class ScriptPlugin : CScriptPlugin
	{
		/// <summary>
		/// Stays null until InitPlugin takes it from the view-model locator; CreateFile, the
		/// connection-lost abort and ExecuteScript all use it.
		/// </summary>
		protected CExecScriptController ExecController;
		protected CFileController FileController;
		private CCommandChoiceController _commandChoiceController;
		private CFileScriptSettings _fileSettings;
		/// <summary>
		/// Stays null until InitPlugin runs, and the Lazy wrapper builds the view only on the first
		/// access to Value.
		/// </summary>
		private Lazy<ScriptPluginView> _mainWindow;
		/// <summary>
		/// File names from LoadExternPluginFile that arrived before the view was loaded; each
		/// Loaded event removes one, in first-in, first-out order.
		/// </summary>
		private readonly Queue<string> _fileName = new Queue<string>();

		private ViewModelLocator _viewModelLocator;
		/// <summary>
		/// Set once LoadLayout has run on a loaded view; it stops a second layout load and tells
		/// LoadProject whether to open scripts now or leave that to LoadLayout.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// Set only at the end of InitPlugin, so an early return there leaves it false and the next
		/// caller tries again.
		/// </summary>
		private bool _pluginHasBeenInit = false;
		/// <summary>
		/// Set once the view has been handed out or the plugin activated; SaveLayout does nothing
		/// before then.
		/// </summary>
		private bool _designHasBeeninit = false;

		public ScriptPlugin()
		{
		    var scriptFile = new CScriptFile("Script1.lanrara");
            var scriptFiles = new List<CScriptFile> {scriptFile};

            var engine = new CNativeEngine(this, null);
            // The recent-files history holds five entries and is seeded from the persisted list
            // when one exists.
            var filesList = CPersistentContext.ScriptRecentFiles != null ? HistoricalList<string>.CreateHistoricalList(CPersistentContext.ScriptRecentFiles, 5) : new HistoricalList<string>(5);
            this.Model = new CScriptModel(scriptFiles, null, engine, filesList);
            // Engine_StateChanged turns the end of a run into a success or failure status message.
            this.Model.Engine.StateChanged += this.Engine_StateChanged;
			_commandChoiceController = new CCommandChoiceController(this.Model);
			FileController = new CFileController(this.Model);
			_fileSettings = new CFileScriptSettings(this.Model);
		}

	    public override bool ProjectSettingsSaved
		{
			get
			{
				// Starts true, so an empty file list counts as saved, and a single unsaved file
				// makes the combined result false.
				bool isSaveProjectSuccess = true;

				foreach (CScriptFile scriptFile in this.Model.FileList)
				{
					isSaveProjectSuccess &= scriptFile.Saved;
				}			

				return isSaveProjectSuccess;
			}
		}

		public override object MPManagerServerModeCallback(object sender, PluginEventArgs args)
		{
			// Matching is by prefix, so any label starting with COMMAND_EXECUTE_ runs a script;
			// labels matching neither prefix get "NO_RESPONSE".
			if (args.StatusLabel.StartsWith("COMMAND_EXECUTE_"))
			{
				return this.ExecuteScript(args.ObjectParameter);
			}
			if (args.StatusLabel.StartsWith("COMMAND_SCRIPT_GET_RESULT"))
			{
				return this.GetResult();
			}
			return "NO_RESPONSE";
		}

		public override void OnExit()
		{
			ViewModelLocator.Instance.CleanUp();
		}

		public override bool AskForCanClose()
		{
            // Prompting needs both the setting and a locator, which exists only after InitPlugin;
            // Cancel stops the close, No skips that script, and Yes asks for a save.
            if(CPersistentContext.PromptForUnsaved && _viewModelLocator != null)
            {
                foreach (var scriptViewModel in _viewModelLocator.Main.OpenedScripts)
                {
                    if (!scriptViewModel.FileSaved)
                    {
                        var messRes = MessageBoxTools.ShowModal(scriptViewModel.ScriptTitle + " has unsaved modifications.\nWould you like to save it ?", "Unsaved modifications", EModalMessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                        switch (messRes)
                        {
                            case MessageBoxResult.Cancel:
                                return false;
                            case MessageBoxResult.No:
                                break;
                            case MessageBoxResult.Yes:
                                // Names ending in .MPScr, in any letter case, set AskFileName so
                                // SaveCurrentScript opens the save dialog, where SelectFilePath
                                // proposes a .lanrara name.
                                var saveScript = (!String.IsNullOrEmpty(scriptViewModel.FileName) && scriptViewModel.FileName.EndsWith(".MPScr", true, CultureInfo.InvariantCulture))
                                                 ? new SaveCurrentScriptMessage(scriptViewModel, "ok") { AskFileName = true }
                                                 : new SaveCurrentScriptMessage(scriptViewModel, "ok");
                                // The messenger passes this to SaveCurrentScript, registered in
                                // InitPlugin.
                                Messenger.Default.Send(saveScript);
                                break;
                        }
                    }
                }
            }
            if (this._fileSettings == null) return true;
            
            CPersistentContext.ScriptRecentFiles = this._fileSettings.RecentFiles.ToStringCollection();
			// The script directory is stored only when the settings' file name points to a file
			// that exists.
			if (File.Exists(this._fileSettings.Filename))
			{
                CPersistentContext.ScriptDirectory = Path.GetDirectoryName(this._fileSettings.Filename);
			}

			return true;
		}

		public override IFileSettings FileSettings
		{
			get { return this._fileSettings; }
		}

		public override bool LoadExternPluginFile(string filename)
		{
			// A blank or missing path, or no coupler, rejects the file with false.
			if(!ShouldOpenFile(filename)) {
				return false;
			}

			// Reading Value builds the view if needed, so InitPlugin must already have run; while
			// the view is not loaded, LoadLayout returns at once and the queued file opens from
			// OnMainWindowLoaded.
			if (!this._mainWindow.Value.IsLoaded)
			{
				this._fileName.Enqueue(filename);
				this._mainWindow.Value.Loaded += this.OnMainWindowLoaded;
				this.LoadLayout();
			}
			else
			{
				this.PrepareScriptCommands(filename, true);
			}

			return true;
		}

		private void OnMainWindowLoaded(object sender, RoutedEventArgs e)
		{
			// One name is taken per Loaded event, and ShouldOpenFile runs again because the file
			// or the coupler may have changed since the request.
			var filename = this._fileName.Dequeue();

			if(ShouldOpenFile(filename)) {
				this.PrepareScriptCommands(filename, true);
			}

            // The handler is detached so a later Loaded event does not call Dequeue on an empty
            // queue, which throws InvalidOperationException.
            this._mainWindow.Value.Loaded -= this.OnMainWindowLoaded;
		}

		public override bool LoadPluginFile(string filename)
		{			
			// Until the view is loaded, LoadLayout returns without doing anything.
			if (!this._initialized)
			{
				this.LoadLayout();
			}

			// The file loads into the active script only when a model and an active file exist and
			// IsVisible holds; otherwise it reports true without loading.
			var loaded = this.Model != null && this.Model.ActiveFile != null && this.IsVisible ? this.FileController.LoadScriptFile(this.Model.ActiveFile, filename) : true;
			return loaded;
		}

		public override bool LoadProject(XmlReader reader, IProjectSettings settings)
		{
			// The order matters: initialize, restore the serialized state, close every script,
			// queue the saved paths, and open them now only if the layout is already loaded.
			if(!this._pluginHasBeenInit) {
				this.InitPlugin();
			}

			this.PluginState.SetSerializedState(reader);

			this._viewModelLocator.Main.CloseAll();

            // The cast assumes PluginState is a ScriptState, as SaveProject does too.
            this._viewModelLocator.Main.OpenedFilesPath.AddRange(((ScriptState)PluginState).OpenedFilesList);

			// If the layout is not yet loaded, LoadLayout calls OpenScripts later and picks up
			// these paths.
			if (this._initialized)
			{
				OpenScripts();
			}

			return true;
		}

		public override bool SaveProject(XmlWriter writer, string projectFilename)
		{
			// Without a view there is nothing to collect, so the save reports false.
			if (this._mainWindow == null)
			{
				return false;
			}

            var returnInvoke = true;

			// The work runs through CrossThreadUtility, and the captured returnInvoke flag records
			// a missing view model for the check after the call.
			CrossThreadUtility.InvokeAction(new Action(() =>
				{
					var mainViewModel = this._mainWindow.Value.DataContext as MainViewModel;
					
					if (mainViewModel == null)
					{
					    returnInvoke = false;
					    return;
					}

                    var scriptState = (ScriptState)PluginState;

					// The list is rebuilt from scratch on each save, so closed scripts drop out of
					// the project.
					scriptState.OpenedFilesList.Clear();

				    var scriptCounter = 0;
					foreach (var scriptViewModel in mainViewModel.OpenedScripts)
					{
                        // An untitled script gets a timestamp-based name with the loop counter
                        // appended, and that name is written back into the view model.
                        if (scriptViewModel.FileName == null)
                            scriptViewModel.FileName = DateTime.Now.ToString("yyyyMMddhhmmss" + scriptCounter) + ".lanrara";
					    // The commands are saved to tempFile rather than to the script's own file,
					    // and the project state records that path.
					    var tempFile = Path.GetTempPath(scriptViewModel.FileName);

						this.FileController.SaveScriptFile(scriptViewModel.Commands.Select(vm => vm.Command), tempFile);
                        scriptState.OpenedFilesList.Add(tempFile);

						// ActiveFile stores the script's FileName, not the temporary path.
						if (mainViewModel.CurrentScriptViewModel.Equals(scriptViewModel))
							scriptState.ActiveFile = scriptViewModel.FileName;
					    scriptCounter++;
					}
				}));

            if(!returnInvoke)
                return false;

		    return this.PluginState.GetSerializedObject(writer, "");
		}

		public override List<KeyValuePair<string, string>> ExportProject(XmlReader reader, string newProjectPath)
		{
			return this.FileController.ExportProject(reader, newProjectPath);
		}

		public override bool SaveAsPluginFile(string filename)
		{
			// When there is no model or active file, this returns true without writing anything.
			var saved = this.Model != null && this.Model.ActiveFile != null ? this.FileController.SaveScriptFile(this.Model.ActiveFile, filename) : true;
			return saved;
		}

		public override void CreateFile()
		{
			this.ExecController.CreateFileFromPlugin();
		}

		public override void OtherPluginCallback(object sender, PluginEventArgs args)
		{
			if (args == null || args.StatusLabel == null)
			{
				return;
			}

			if (!this._pluginHasBeenInit)
			{
				this.InitPlugin();
			}

			// Runs GetPluginView through CrossThreadUtility, which builds the view and marks it as
			// shown before the label is handled.
			CrossThreadUtility.InvokeAction<object>(this.GetPluginView);

			switch (args.StatusLabel)
			{
				// Labels are compared as exact, case-sensitive strings; "Shmoo stoped" resets the
				// flags only while a coupler is set.
				case "Configuration was applied":
					CPersistentContext.ForceClType = true;
					break;
				case "Shmoo started":
					CPersistentContext.FirstCommandInShmoo = true;
					break;
				case "Shmoo stoped":
					if (Coupler == null)
					{
						break;
					}
					CPersistentContext.ForceClType = true;	// force to send flex configuration again after a shmoo
					CPersistentContext.FirstCommandInShmoo = false;
					break;
			}
			// A closed or lost connection aborts any script that is running.
			if (args.StatusLabel == "Connection closed" || args.StatusLabel == "Connection lost")			
			{
			    this.ExecController.Abort(true);
			}
		}

		public override string Name
		{
			get { return "Script"; }
		}

		public FrameworkElement UserInterface
		{
			get
			{
				// Marking the view as shown lets SaveLayout write the layout later.
				this._designHasBeeninit = true;
				return this._mainWindow.Value;
			}
		}

		public void SaveLayout()
		{
			// The layout is saved only after the view exists and has been shown or activated.
			if (this._mainWindow != null && this._designHasBeeninit)
			{
				this._mainWindow.Value.SaveLayout(String.Empty);
			}
		}

		public void LoadLayout()
		{
			// Runs at most once and only on a loaded view; it is reached from
			// LoadExternPluginFile, LoadPluginFile and the OnPluginLoaded callback given to the
			// view.
			if (!this._mainWindow.Value.IsLoaded || this._initialized)
			{
				return;
			}

			CrossThreadUtility.InvokeAction(new Action(() =>
				{
					this._mainWindow.Value.LoadLayout(null);
				}));
			
			// The flag is set before OpenScripts, so a later LoadProject opens its scripts
			// directly.
			this._initialized = true;

			OpenScripts();
		}

		private void OpenScripts()
		{
			var openedFiles = this._viewModelLocator.Main.OpenedFilesPath;
			// With no saved paths, a single empty script is created instead.
			if (openedFiles == null || openedFiles.Count < 1)
			{
				this._viewModelLocator.Main.CreateScriptAction();
				return;
			}

			// The loop runs backwards because Remove shrinks the list: with three paths, removing
			// index 2 leaves indices 0 and 1 unchanged for the next steps.
			for (int i = openedFiles.Count - 1; i >= 0; i--)
			{
				var filePath = openedFiles[i];
				if(!ShouldOpenFile(filePath)) {
					this._viewModelLocator.Main.OpenedFilesPath.Remove(filePath);
					continue;
				}

				var title = this.ExecController.GetFileNameWithoutPathAndExt(openedFiles[i]);
				// Any script window with the same title is asked to close before the file is
				// loaded again.
				Messenger.Default.Send(new LanraRa.Messages.CloseScriptWindow() { Title = title });
				this.PrepareScriptCommands(filePath, true);
			}
		}

		public void ResetLayout()
		{
			CrossThreadUtility.InvokeAction(new Action(() =>
			{
				this._mainWindow.Value.ResetLayout();
			}));
		}

		public override void ActivatePlugin()
		{
			this._designHasBeeninit = true;
			CrossThreadUtility.InvokeAction(new Action(() =>
				{
					this._mainWindow.Value.RefreshDocks();
				}));
			// Scripts are synced after the docks are refreshed on the UI thread.
			this._viewModelLocator.Main.SyncScripts();
		}

		#region Coupler

		public override bool IsVisible
		{
			get
			{
                // A null coupler raises a disable event, but the getter returns true in every
                // case, and the setter discards its value.
                if(Coupler == null)
                {
                    OnPluginEnableChanged(new EnablePluginEventArgs(false));
                }
                return true;
			}

			set
			{
				//No op
			}
		}

		public override void ConnectionChangedCallback(object sender, CouplerEventArgs args)
		{
			// Null arguments stop the handler before any initialization or coupler change.
			if (args == null)
			{
				this.IsVisible = false;
				return;
			}

			if (!this._pluginHasBeenInit)
			{
				this.InitPlugin();
			}

			CrossThreadUtility.InvokeAction<object>(this.GetPluginView);

			Coupler = args.Coupler;
            // Enabling requires connected-device info, a coupler with scripting enabled, and an
            // authenticated device; if any is missing, the plugin is disabled.
            var isEnabled = CPersistentContext.MpConnectedDeviceInfo != null ? Coupler != null && Coupler.IsPluginScriptEnable && CPersistentContext.MpConnectedDeviceInfo != null && CPersistentContext.MpConnectedDeviceInfo.IsAuthenticate : false;
            OnPluginEnableChanged(new EnablePluginEventArgs(isEnabled));
			// The new coupler, or null, is passed on to the engine and the command-choice
			// controller.
			Model.Engine.Coupler = Coupler;
			_commandChoiceController.ChangeCoupler(Coupler);


            foreach (var scriptViewModel in _viewModelLocator.Main.OpenedScripts)
            {
                // Scripts can run only on a real coupler, not on a null or virtual one.
                scriptViewModel.CanRun = Coupler != null && !Coupler.IsVirtual;
            }
		}

		#endregion

		public override object GetPluginView()
		{
			this._designHasBeeninit = true;
			return this._mainWindow.Value;
		}

		private void InitPlugin()
		{
            // Without a WPF application this returns early and leaves _pluginHasBeenInit false, so
            // a later call retries.
            if(Application.Current == null)
                return;
			Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/LanraRa;component/Resources/Dictionaries/LanraRaDictionary.xaml") });
			Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/LanraRa;component/Resources/Dictionaries/CommandsIconsResourceDictionary.xaml") });
			
			// The locator gets the model before it is put into resources and before Main is used
			// by the view.
			ViewModelLocator.Instance.Init(this.Model);
			
			var myResourceDictionary = new ResourceDictionary();
			this._viewModelLocator = ViewModelLocator.Instance;
			// The "ScriptLocator" key exposes the locator to XAML bindings through the merged
			// application resources.
			myResourceDictionary.Add("ScriptLocator", this._viewModelLocator);
			Application.Current.Resources.MergedDictionaries.Add(myResourceDictionary);
			
			// The view is built on the first Value access, bound to the locator's Main view model,
			// and calls OnPluginLoaded, which runs LoadLayout.
			this._mainWindow = new Lazy<ScriptPluginView>(() =>
				{
					var scriptPluginView = new ScriptPluginView(myResourceDictionary, OnPluginLoaded)
					{
						DataContext = this._viewModelLocator.Main
					};
					return scriptPluginView;
				});

			this.ExecController = this._viewModelLocator.ExecController;
			this.ExecController.LoopExecutedChanged += this.ExecControllerLoopExecutedChanged;

			Messenger.Default.Register<SaveCurrentScriptMessage>(this, this.SaveCurrentScript);
			Messenger.Default.Register<LoadScriptMessage>(this, this.LoadExistingScript);
			this._pluginHasBeenInit = true;
		}

		private void OnPluginLoaded(object sender, RoutedEventArgs e)
		{
			this.LoadLayout();
		}

        protected void ExecControllerLoopExecutedChanged(object sender, CLoopEventArgs e)
        {
            if (e != null)
            {
                // Total equal to int.MaxValue is shown as "infinite", and ExecutedNb counts from
                // zero: ExecutedNb 2 of Total 10 gives "Executed loop : 3/10".
                var total = e.Total.ToString(CultureInfo.InvariantCulture);
                if (e.Total == int.MaxValue)
                {
                    total = "infinite";
                }
                var message = String.Format("Executed loop : {0}/{1}", e.ExecutedNb + 1, total);

                // OldMessage feeds the final status in Engine_StateChanged; with StopOnError off,
                // 5 executed and 1 failed of 10 gives "OK:4/10 - NOK:1/10".
                if (this.Model.StopOnError)
                {
                    this.OldMessage = (e.ExecutedNb + 1).ToString(CultureInfo.InvariantCulture) + "/" + total;
                }
                else
                {
                    this.OldMessage = "OK:" + (this.Model.LoopNbExec - this.Model.LoopNbNok).ToString(CultureInfo.InvariantCulture) + "/" + e.Total.ToString(CultureInfo.InvariantCulture) + " - NOK:" + this.Model.LoopNbNok.ToString(CultureInfo.InvariantCulture) + "/" + total;
                }
                
                var ea = new PluginEventArgs(message) { Type = EPluginType.NotAlarm};
                this.OnPluginStateChanged(ea);
            }
        }

        private void Engine_StateChanged(object sender, CEngineStateEventArgs e)
        {
            // Only the change from Running to Idle is reported; a failed single run shows
            // LastScriptError, while a failed loop shows the last loop summary.
            if (this.Model.Engine.State == EEngineState.Idle && e.OldState == EEngineState.Running)
            {
                var message = this.Model.LastScriptError == null
                                  ? String.Format("Script succeeded ({0})", this.OldMessage)
                                  : String.Format("Script failed ({0})", !this.Model.IsLoop ? this.Model.LastScriptError : this.OldMessage);
                this.OnPluginStateChanged(new PluginEventArgs(message));
            }
        }

		private string GetResult()
		{
			string result = String.Empty;
			// The whole log is read and, when not empty, sent to the client; a missing log gives
			// the SCR3000 failure.
			if (File.Exists(CPersistentContext.LogScriptFilename))
			{
				var read = new System.IO.StreamReader(CPersistentContext.LogScriptFilename);
				var content = read.ReadToEnd();
				read.Dispose();

				if(!string.IsNullOrEmpty(content))
					Messenger.Default.Send(new SendToClientMessage(content));

				result += "GET_RESULT" + " " + "DONE";
			}
			else
			{
				result = "GET_RESULT" + " " + "FAIL" + " " + "SCR3000" + " " + "Error while loading the result";
			}

			// The log is deleted after reading, so a second call with no new run fails; delete
			// errors are traced, not thrown.
			if (File.Exists(CPersistentContext.LogScriptFilename))
			{
				try
				{
					File.Delete(CPersistentContext.LogScriptFilename);
				}
				catch (Exception ex)
				{
				    CFileTools.TraceError(ex);
				}
			}
			
			return result;
		}

		private string ExecuteScript(object param)
		{
			// Every reply is built as "EXECUTE", then DONE or FAIL, a code and a message, joined
			// by spaces.
			var invalidParamMess = string.Format("Error invalid parameters for this command - Expected : {0}", "SCRIPT EXECUTE /p:\"[path of the script file]\" ");
			var message = String.Empty;

            // The parameter must be a string dictionary, and the SCRIPT_PARAM_FILENAME key must be
            // present once the dictionary is not empty.
            var debugDictionary = (Dictionary<string, string>)param;

			if (debugDictionary.Count >= 1)
			{
			    var scriptName = debugDictionary["SCRIPT_PARAM_FILENAME"];
				// Defaults to one run; a SCRIPT_PARAM_NB_EXECUTION value that does not parse
				// returns SCR1100, and a valid one is also stored in Model.LoopNb.
				int loopNb = 1;
				var logFile = String.Empty;
				var streaming = false;

				if (debugDictionary.ContainsKey("SCRIPT_PARAM_RESULT_FILENAME"))
				{
					logFile = debugDictionary["SCRIPT_PARAM_RESULT_FILENAME"];
				}

				if (debugDictionary.ContainsKey("SCRIPT_PARAM_STREAMING"))
				{
					streaming = true;
				}

				// For clear-log and streaming, only the presence of the key counts; their values
				// are ignored.
				var clearLog = debugDictionary.ContainsKey("SCRIPT_PARAM_CLEAR_LOG");

				var enableSpy = debugDictionary.ContainsKey("SCRIPT_PARAM_TRACE")
                                    ? debugDictionary["SCRIPT_PARAM_TRACE"] : String.Empty;
				
				if (debugDictionary.ContainsKey("SCRIPT_PARAM_NB_EXECUTION"))
				{
					var result = int.TryParse(debugDictionary["SCRIPT_PARAM_NB_EXECUTION"], out loopNb);

					if (!result)
					{
						return "EXECUTE" + " " + "FAIL" + " " + "SCR1100" + " " + invalidParamMess;
					}
					else
					{
						Model.LoopNb = loopNb;
					}
				}

				// The connection and file checks come before any change to logs or persisted
				// settings, so these failures leave them as they were.
				if (Coupler == null || !Coupler.IsConnected)
				{
                    return "EXECUTE" + " " + "FAIL" + " " + "SCR2200" + " " + "Error no device connected";
				}

                if (!File.Exists(scriptName))
                {
                    return "EXECUTE" + " " + "FAIL" + " " + "SCR2100" + " " + String.Format("Error {0} file {1} not found", "script", "lanrara");                    
                }

				if (clearLog)
				{
					if (File.Exists(CPersistentContext.LogScriptFilename))
					{
						try
						{
							File.Delete(CPersistentContext.LogScriptFilename);
						}
						catch (Exception ex)
						{
						    CFileTools.TraceError(ex);
						}
					}

					// The on-screen logs are cleared on the UI thread, as well as the log file.
					CrossThreadUtility.InvokeAction(() => this._viewModelLocator.ScriptLogs.EraseLogs());
				}

				CPersistentContext.EnabledLogScript = true;

				// The current log file name is kept so it can be put back after the run; a
				// requested result file replaces it during the run.
				var tmpLogFile = CPersistentContext.LogScriptFilename;

				if (!String.IsNullOrEmpty(logFile)) CPersistentContext.LogScriptFilename = logFile;
				var ok = false;

				// The script is loaded into the editor on the UI thread, and ok is set inside the
				// lambda.
				CrossThreadUtility.InvokeAction(() => ok = this.LoadPluginFile(scriptName));

                if (!String.IsNullOrEmpty(enableSpy))
                {
                    // A trace name without the extension gets it added: "run1" becomes
                    // "run1.mplog".
                    if (!enableSpy.EndsWith(".mplog")) enableSpy += ".mplog";
                    Messenger.Default.Send(new ChangeFilenameSpyMessage(enableSpy));
                }

				CPersistentContext.IsLogStreamingRemote = streaming;

				if (ok)
				{
				    // The event is reset before starting, so WaitOne blocks this thread until the
				    // controller signals that this run has finished.
				    ExecController.ExecutionFinishReset.Reset();
					// The commands for execution are loaded separately from the file, without the
					// commented ones.
					List<IScriptCommand> commands = this.GetCommandsFromFile(scriptName);
					
					// A count of 1 runs the list once from index 0; any other count goes through
					// ExecuteLoop.
					if (loopNb == 1)
					{
						this.ExecController.ExecuteScript(commands, 0);
					}
					else
					{
						this.ExecController.ExecuteLoop(commands, loopNb);
					}
					ExecController.ExecutionFinishReset.WaitOne();
					CPersistentContext.LogScriptFilename = tmpLogFile;
					CPersistentContext.EnabledLogScript = false;

                    // An empty LastScriptError means success; otherwise that error text follows
                    // FAIL.
                    if (String.IsNullOrEmpty(this.Model.LastScriptError))
					    return "EXECUTE" + " " + "DONE";
				    return "EXECUTE" + " " + "FAIL" + " " + this.Model.LastScriptError;			    
				}
				message = "EXECUTE" + " " + "FAIL" + " " + "SCR2000" + " " + "Error while loading the script file ";
			}
			else
			{
				message = "EXECUTE" + " " + "FAIL" + " " + "SCR1100" + " " + invalidParamMess;
			}

			return message;
		}

        private List<IScriptCommand> GetCommandsFromFile(string filename)
        {
            CFileController fileController = null;
            // Uses its own controller from GetFileControllerForMpTest instead of FileController,
            // and drops commented commands.
            fileController = CFileController.GetFileControllerForMpTest();
            return fileController.LoadScriptFile(filename).Where(c => !c.Commented).ToList();
        }

		private void LoadExistingScript(LoadScriptMessage loadScriptMessage)
		{
			// Each file picked in the dialog is checked before it is loaded and shown.
			var openedFilesPath = OpenFile();
			foreach (var filePath in openedFilesPath)
			{
				if(ShouldOpenFile(filePath)){
					this.PrepareScriptCommands(filePath, true);
				}
			}
		}
		
		private bool CheckFileExists(string file) {
			// Null, empty or whitespace paths are rejected before the file system is checked.
			if(string.IsNullOrWhiteSpace(file)) {
				return false;
			}
			if(File.Exists(file)) {
				return true;
			}
			return false;
		}

		private bool ShouldOpenFile(string file) {
			if(!CheckFileExists(file)) {
				return false;
			}
			// Files are not opened while no coupler is set, even if they exist.
			if(Coupler == null) {
				return false;
			}
			return true;
		}

		private void PrepareScriptCommands(string fileName, bool displayScript)
		{
			// Each call reflects over this assembly and registers every concrete CAbstractCommand
			// subclass with FileController before the file is loaded.
			Type[] types = Assembly.GetExecutingAssembly().GetTypes();
			var scriptCommands = types.Where(t => t.IsSubclassOf(typeof(CAbstractCommand)) && t.IsClass).ToList();

			this.FileController.LoadAvailableScriptCommands(scriptCommands);

			var loadedCommands = this.FileController.LoadScriptFile(fileName);

		    // A null result sends nothing; otherwise the commands and the path are broadcast, with
		    // displayScript deciding whether they are shown.
		    if (loadedCommands != null)
		        Messenger.Default.Send(new LoadExistingScriptMessage(loadedCommands.ToList(), fileName) { DisplayScript = displayScript });
		}

		private void SaveCurrentScript(SaveCurrentScriptMessage obj)
		{
			if(obj != null && obj.Content != null)
			{
				// AskFileName always opens the dialog; otherwise the dialog opens only for a blank
				// or missing path, and null means the user cancelled, so nothing is saved.
				var filePath = obj.AskFileName ? SelectFilePath(obj.Content.FileName) : SelectFilePathIfDontExist(obj.Content.FileName);
				if (filePath != null)
				{
					// A new path renames the script: the locator is told the old and new paths
					// first, and the title drops the extension, so "run.lanrara" becomes "run".
					if (!filePath.Equals(obj.Content.FileName))
					{
						this._viewModelLocator.Main.UpdateFilePath(obj.Content.FileName, filePath);
						obj.Content.FileName = filePath;
						try
						{
                            FileInfo fileInfo = new FileInfo(filePath);
                            obj.Content.ScriptTitle = String.IsNullOrWhiteSpace(fileInfo.Extension) ? fileInfo.Name : fileInfo.Name.Replace(fileInfo.Extension, String.Empty) ;
						}catch(UnauthorizedAccessException) {
							// When the file information cannot be read because of access rights,
							// the title falls back to "Script".
							obj.Content.ScriptTitle = "Script";
						}
                        
					}

                    // A failed write is traced and shown in a dialog, and the method returns with
                    // FileSaved left unchanged.
                    try
                    {
                        this.FileController.SaveScriptFile(obj.Content.Commands.Select(vm => vm.Command), obj.Content.FileName);
                    }
                    catch (Exception ex)
                    {
                        CFileTools.TraceError(ex);
                        MessageBoxTools.ShowModal(ex.Message, LanraRa.Resources.ScriptStringResources.SaveFileErrorCaption, EModalMessageBoxButton.Ok, MessageBoxImage.Error);
                        return;
                    }

					obj.Content.FileSaved = true;
                    // Paths ending in .tmp are marked saved but kept out of the recent-files list.
                    if (!filePath.EndsWith(".tmp"))
                    {
                        _fileSettings.RecentFiles.AddRecentItem(obj.Content.FileName);
                    }
				}
			}
		}

		private string SelectFilePathIfDontExist(string filePath) {
			// An existing file keeps its path without a dialog.
			if(String.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath)) {
				return SelectFilePath(filePath);
			}
			return filePath;
		}

		private static string SelectFilePath(string initialFilePath)
		{
			// A blank name becomes "Script", and a name ending in "MPScr" (case-sensitive) gets
			// that suffix replaced: "a.MPScr" becomes "a.lanrara".
			if (String.IsNullOrWhiteSpace(initialFilePath))
			{
				initialFilePath = "Script";
			}
			else if (initialFilePath.EndsWith("MPScr"))
			{
                initialFilePath = initialFilePath.Remove(initialFilePath.LastIndexOf("MPScr", StringComparison.Ordinal));
                initialFilePath += "lanrara";
			}

			string filePath = null;
			var saveFileDialog = new VistaSaveFileDialog
			{
                InitialDirectory = CPersistentContext.ScriptDirectory,
                FileName = initialFilePath,
                DefaultExt = "lanrara",
                AddExtension = true,
                Filter = "MPM3 script file (*.lanrara)|*.lanrara"
            };
            
            var retVal = saveFileDialog.ShowDialog();

            // ShowDialog returns a nullable bool, and only true counts as accepted; the chosen
            // folder is then remembered as the script directory.
            if (retVal == true)
			{
				filePath = saveFileDialog.FileName;
			}
		    
            if (filePath != null)
			{
                CPersistentContext.ScriptDirectory = Path.GetDirectoryName(filePath);
			}

		    return filePath;
		}

		private List<string> OpenFile()
		{
			var openedFiles = new List<string>();

            string directory = CPersistentContext.ScriptDirectory;
            // If the stored script directory no longer exists, the dialog starts in the
            // application's base directory.
            if (!Directory.Exists(directory))
                directory = AppDomain.CurrentDomain.BaseDirectory;

			// The dialog allows several files to be selected and offers both script extensions.
			var openFileDialog = new VistaOpenFileDialog
			{
				InitialDirectory = directory,
                Filter = "MPManager script file (*.MPScr, *.lanrara)|*.MPScr;*.lanrara|MPM3 script file (*.lanrara)|*.lanrara|MPM2 script file (*.MPScr)|*.MPScr",
                FileName = directory,
				Multiselect = true
			};
            var retVal = openFileDialog.ShowDialog();

            if (retVal == true)
			{
				foreach (var fileName in openFileDialog.FileNames)
				{
					openedFiles.Add(fileName);
				}
			}

            if (openedFiles.Count > 0)
            {
                // The folder of the first selected file becomes the next starting directory.
                CPersistentContext.ScriptDirectory = Path.GetDirectoryName(openedFiles.First());
            }

		    return openedFiles;
		}
	}
}
