using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;
using LanraRa.Converter;
using LanraRa.EventsArgs;
using LanraRa.Enums;
using MPSDK;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK.Tools;
using LanraRa.Properties;
using LanraRa;
using MPModel.Config;
using MPModel.Enums;
using MPModel.Exceptions;
using GalaSoft.MvvmLight.Messaging;
using MPModel.EventsArgs.Plugins;

namespace LanraRa.BusinessObjects
{
	/// <summary>
	/// Implement the class of the c# script to execute
	/// </summary>
	public class CSharpEngine : IScriptEngine, ILogTextChanged
	{
		/// <summary>
		/// Markers in the command template; ExecuteWithImports replaces every occurrence of each
		/// with the generated using lines and the user code respectively.
		/// </summary>
		private const string UsingDirectivesAreaName = "//USING DIRECTIVES//";
		private const string CodeAreaName = "//CODE_OF_THE_COMMAND//";

		/// <summary>
		/// Capacity of the log text queue
		/// </summary>
		private const int DefaultQueueCapacity = 500;

		/// <summary>
		/// The instance of the coupler communicating with the hardware device
		/// </summary>
		private ICoupler _coupler;

		/// <summary>
		/// The plugin owning this engine
		/// </summary>
		private readonly CScriptPlugin _plugin;

		/// <summary>
		/// Gets or sets the instance of the coupler communicating with the debitter hardware
		/// </summary>
		public ICoupler Coupler
		{
			get { return _coupler; }
			set
			{
				// Assigning the same non-null coupler is a no-op, but assigning null always
				// re-derives the state.
				if (value != null && value == _coupler)
				{
					return;
				}
				_coupler = value;
				// State follows coupler presence: non-null means Initialized, null means
				// NotInitialized; the State setter raises StateChanged only on a real change.
				State = _coupler != null ? EEngineState.Initialized : EEngineState.NotInitialized;
			}
		}

		/// <summary>
		/// Queue containing last logs of execution (the older log information are deleted when the queue is full)
		/// </summary>
		private readonly Queue<string> _log;

		/// <summary>
		/// Gets the queue containing last logs of execution (the older log information are deleted when the queue is full)
		/// </summary>
		public Queue<string> LogText
		{
			get { return _log; }
		}

		#region State

		/// <summary>
		/// Current state of the Engine
		/// </summary>
		private EEngineState _state;

		/// <summary>
		/// Gets or sets the state of the engine
		/// </summary>
		public EEngineState State
		{
			get { return _state; }
			set
			{
				// Suppresses StateChanged when the value is unchanged, so handlers see only real
				// transitions with the previous state.
				if (_state == value)
				{
					return;
				}
				EEngineState oldState = _state;
				_state = value;
				OnStateChanged(new CEngineStateEventArgs(oldState));
			}
		}

		#endregion

		#region Error

		/// <summary>
		/// Contains the last error
		/// </summary>
		private string _lastError;

		public string LastError
		{
			get { return _lastError; }
			set { _lastError = value; }
		}
		#endregion

		public event EventHandler<CStringEventArgs> LogTextChanged;
		public event EventHandler LogClear;
		public event EventHandler<CEngineStateEventArgs> StateChanged;

		public CSharpEngine(CScriptPlugin plugin, ICoupler coupler)
		{
			_plugin = plugin;
			_coupler = coupler;
			// The capacity is only an initial size; Queue grows past it, so nothing here drops
			// older entries.
			_log = new Queue<string>(DefaultQueueCapacity);
			_state = _coupler == null ? EEngineState.NotInitialized : EEngineState.Initialized;
		}

		protected virtual void OnLogTextChanged(CStringEventArgs e)
		{
			var handler = LogTextChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnLogCleared(EventArgs e)
		{
			var handler = LogClear;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnStateChanged(CEngineStateEventArgs e)
		{
			var handler = StateChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		public void ResetEngine()
		{
			/* CS-SCript API */
			CSScriptLibrary.CSScript.Evaluator.Reset(true);
			CSScriptLibrary.CSScript.Rethrow = true;
			CSScriptLibrary.CSScript.AssemblyResolvingEnabled = true;
			CSScriptLibrary.CSScript.ShareHostRefAssemblies = true;

			/* Load assemblies required by the compiler */
			LoadAssemblies();
		}


		/// <summary>
		/// Exceute the given command
		/// </summary>
		///	<param name="command"> The command being executed </param>
		/// <returns>true if successful</returns>
		public CScriptResult ExecuteCommand(string command, ScriptCommandArgs args)
		{
			return ExecuteCommand(command);
		}

		/// <summary>
		/// Exceute the given command
		/// </summary>
		///	<param name="command"> The command being executed </param>
		/// <returns>true if successful</returns>
		public CScriptResult ExecuteCommand(IScriptCommand command, ScriptCommandArgs args)
		{
			// The command text is looked up by the current language; on a miss the commands are
			// rebuilt once, and a second miss returns a result built with (true, false) without
			// running anything.
			string scriptCommand;
			// if command not found in the list of commands of the command, try to update it
			if (!command.Command.TryGetValue(CPersistentContext.Language, out scriptCommand))
			{
				command.UpdateCommands();
				if (!command.Command.TryGetValue(CPersistentContext.Language, out scriptCommand))
				{
					return new CScriptResult(true, false);
				}
			}
			return ExecuteCommand(scriptCommand, args);
		}

		/// <summary>
		/// Exceute the given command
		/// </summary>
		///	<param name="command"> The command being executed </param>
		/// <returns>true if successful</returns>
		public CScriptResult ExecuteCommand(string command)
		{
			var result = new CScriptResult();
			// The raw user command is appended to the script log before compiling, so failing
			// commands are logged too.
			if (MPModel.Resources.CPersistentContext.LogScriptEnabledSetting)
			{                            
				if(!MPModel.Resources.CPersistentContext.MaxLogSizeEnabledSetting)
					CScriptConverter.AppendLog(MPModel.Resources.CPersistentContext.LogScriptFileNameSetting, command, null);
				else 
					CScriptConverter.AppendLog(MPModel.Resources.CPersistentContext.LogScriptFileNameSetting, command, MPModel.Resources.CPersistentContext.MaxLogSizeSetting);				
			}

			try
			{
				ExecuteWithImports(command);
				FillQueue();
			}
			catch (Exception ex)
			{
				result.Failed = true;
				_lastError = ex.Message;
				FillQueue();
				// Message starts with "ERR: "; for CMP300Exception the numeric code is appended,
				// e.g. "ERR: msg (error 3901)".
				var errorMessage = new StringBuilder(@"ERR: " + ex.Message);
				var ex2 = ex as CMP300Exception;
				if (ex2 != null)
				{
					errorMessage.AppendFormat(" {0}{1})", "(error ", ((CMPException)ex2).ErrorCode);
				}
				errorMessage.AppendLine();

				var convertException = ex as CMPException;
				if (convertException != null)
				{
					CMPException exception = convertException;
					// Try to reconnect if the mpcom was unable to communicate with the Mifare stack
					if (exception.DescriptionCode == EErrorCode.CardPresence.ToString()
						|| exception.DescriptionCode == EErrorCode.WStackInit.ToString()
						|| exception.DescriptionCode == EErrorCode.LibraryError.ToString())
					{
						try
						{
							_plugin.OnPluginStateChanged(new PluginEventArgs("Retry connection"));
							Coupler.ResetCommunication();
							Messenger.Default.Send(new ApplyCurrentConfigMessage());
						}
						catch (Exception)
						{
							result.CriticalFailed = true;
							_plugin.OnPluginStateChanged(new PluginEventArgs("Connection lost"));
						}
					}
					// Try to apply configuration again
					if(exception.ErrorCode == 219)
					{
						Messenger.Default.Send(new ApplyCurrentConfigMessage());
					}
				}
				// Special behavior when exact error is unknown
				{
					// Reached for every exception; a CMP300Exception with code 3901 resets
					// communication with any failure ignored.
					var convertToErrorCodeException = ex as CMP300Exception;
					if (convertToErrorCodeException != null)
					{
						CMP300Exception cmp300Exception = convertToErrorCodeException;
						if (((CMPException)cmp300Exception).ErrorCode == 3901) // We reset the communication
						{
							try
							{
								Coupler.ResetCommunication();
								Messenger.Default.Send(new ApplyCurrentConfigMessage());
							}catch{}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Update the log textbox
		/// </summary>
		public void UpdateLog()
		{
			UpdateLog(true, false);
		}

		/// <summary>
		/// Update the log textbox
		/// </summary>
		/// <param name="updateLog"> if true, the log is updated </param>
		/// <param name="clearLog"> if true, the log is reseted </param>
		public void UpdateLog(bool updateLog, bool clearLog)
		{
			// Clearing is raised before the update so listeners rebuild from an empty view.
			if (_log == null)
			{
				return;
			}

			if (clearLog)
			{
				OnLogCleared(EventArgs.Empty);
			}
			if (updateLog)
			{
				OnLogTextChanged(new CStringEventArgs(String.Empty));
			}
		}

		/// <summary>
		/// Namespaces emitted as using directives into the template; the array size must match the
		/// item count.
		/// </summary>
		private static readonly string[] UsingAssemblies = new string[13]
                                                                {
                                                                    "System", 
                                                                    "MPSDK.Tools", 
                                                                    "MPSDK.SmartCard",
                                                                    "MPSDK.MPCom",
                                                                    "MPSDK.MPCom.Enumeration.ContactLess",
                                                                    "MPSDK.MPCom.Enumeration.ContactLess.NFC",
                                                                    "MPModel.Enums",
                                                                    "MPSDK.Protocol",
                                                                    "MPSDK.Protocol.Sequencer.Contactless",
                                                                    "MPSDK.Protocol.Simulator.Contactless",
                                                                    "GalaSoft.MvvmLight.Messaging",
                                                                    "MPModel.Messages.Scope",
                                                                    "MPModel.Exceptions"
                                                                };

		/// <summary>
		/// Paths are relative to the application base directory; LoadAssemblies drops the leading
		/// backslash before combining them.
		/// </summary>
		private static readonly string[] AssemblyNames = new string[7] 
																	{
																		@"\bin\MPSDK.dll",
																		@"\bin\MPSDK.Tools.dll",
																		@"\bin\MPSDK.SmartCard.dll",
																		@"\bin\MPSDK.MPCom.dll",
																		@"\bin\MPModel.dll",
																		@"\bin\LanraRa.dll",
																		@"\bin\external\GalaSoft.MvvmLight.WPF4.dll",
																	};

		/// <summary>
		/// Pre-Load needed assemblies in the engine compiler
		/// </summary>
		public void LoadAssemblies()
		{
			/* CS-SCript package */
			foreach (string assemblyName in AssemblyNames)
			{
				// Each file is loaded into the current AppDomain and referenced for compilation; a
				// missing file throws and stops the remaining loads.
				CSScriptLibrary.CSScript.Evaluator.ReferenceAssembly(Assembly.LoadFrom(Path.Combine(
					AppDomain.CurrentDomain.BaseDirectory,
					assemblyName.TrimStart('\\'))));
			}
		}

		/// <summary>
		/// Execute source code
		/// </summary>
		/// <param name="scriptText">source code to execute</param>
		/// <returns>result of the code execution (if any)</returns>
		public object ExecuteWithImports(string scriptText)
		{
			// Template expansion: usings first, then the command code, so the user code can use
			// those namespaces.
			var source = new StringBuilder(Properties.Resources.TPL_CommandScript);

			var using_buffer = new StringBuilder();
			foreach (var usingAssemblyName in UsingAssemblies)
			{
				using_buffer.AppendLine(string.Format(@"using {0};", usingAssemblyName));
			}
			source.Replace(UsingDirectivesAreaName, using_buffer.ToString());
			source.Replace(CodeAreaName, scriptText);

			try
			{
				// A copy of the expanded source is written to Script.cs on the desktop,
				// overwritten on every run, before compiling.
				var fi = new FileInfo(Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
					"Script.cs"));

				using (var fos = fi.Open(FileMode.Create, FileAccess.Write))
				using (var dos = new StreamWriter(fos, Encoding.UTF8))
				{
					dos.WriteLine(source.ToString());
				}

				var asm = CSScriptLibrary.CSScript.LoadCode(source.ToString(), null, true, null);

				// The template must declare this exact type name deriving from
				// CSharpExecutorBase<object>; otherwise the cast throws.
				var command = (CSharpExecutorBase<object>)asm.CreateInstance("LanraRa.Resources.Scripts.CSharp.Common.CommandExecutor");
				if (command != null)
				{
					command.MessageAvailable += instance_MessageAvailable;
					// Runs once with rethrow on, so script errors reach ExecuteCommand's catch
					// instead of being logged only as messages.
					command.ExecuteCommand(Coupler, true, 1);
				}
			}
			catch (Exception ex)
			{
				// The error is queued and rethrown, so the caller may also record the same
				// message.
				_log.Enqueue(string.Format("ERR: {0}", ex.Message));
				throw;
			}

			return null;
		}

		void instance_MessageAvailable(object sender, ExecutorMessageEventArgs e)
		{
			_log.Enqueue(e.Message);
		}

		/// <summary>
		/// fill the queue logging information
		/// </summary>
		public void FillQueue()
		{
		}
	}
}
