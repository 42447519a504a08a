/*
 * Provides the shared base for script plugins hosted through IBasePlugin: it builds a ScriptState
 * at construction, reports fixed capabilities (open, new, save and panel reload allowed, print
 * not), and raises progress, spy, enable and state events to subscribers. Project saving copies
 * the current Model into the PluginState and then serializes that state to the given XmlWriter, so
 * Model must be set by a derived class before SaveProject runs. The coupler is held in a static
 * property, so every instance reads the same value through CouplerCurrent. Derived classes supply
 * exit handling, close confirmation and the coupler connection callback.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MPModel.EventsArgs;
using MPModel.EventsArgs.Plugins;
using MPModel.Interfaces.Plugins;
using LanraRa.BusinessObjects;
using MPSDK;
namespace LanraRa
{
    /// <summary>
    ///   Base class for all script plugins ("standard" and "simplified")
    /// </summary>
    public abstract class CScriptPlugin : IBasePlugin
    {
        public const int RECENT_FILES_CAPACITY = 5;
        /// <summary>
        /// Returned by the default Name; because Name is virtual, a derived class can report
        /// another value.
        /// </summary>
        private const string NAME = "Script";

        private bool m_isVisible;
        protected  string OldMessage = string.Empty;


        
        #region Constructors

		public CScriptPlugin()
		{
			InitializePlugin();
		}
		private void InitializePlugin()
		{
			// A new plugin starts active but hidden.
			IsActive = true;
			m_isVisible = false;
			// PluginState has a private setter, so this is the only place it is assigned; every
			// later SaveProject reuses this one ScriptState instance.
			PluginState = new ScriptState();
		}
		#endregion

		#region Delegates

        //To execute popup messages on the form thread.
		protected delegate string SetValueCallback(object param);
		private delegate string SetValueCallbackWithoutParam();
		#endregion

        #region Events
		public event EventHandler<ProgressBarEventArgs> ProgressBarStateChange;
		public event EventHandler<PluginEventArgs> PluginStateSpyChanged;
		#endregion

        #region Properties

        /// <summary>
        /// Only derived classes can assign Model; SaveProject hands it to PluginState.Set, so it
        /// has to hold the data to persist before a save.
        /// </summary>
        public CScriptModel Model
        {
            get; protected set;
        }
        public virtual object GetPluginView()
        {
            return null;
        }
        public PluginState PluginState
        {
            get; private set;
        }
        public virtual string Name
        {
            get
            {
                return NAME;
            }
        }

        public virtual bool ProjectSettingsSaved
	    {
	        get
	        {
	            throw new NotImplementedException();
	        }
	    }

	    public virtual IFileSettings FileSettings
	    {
	        get
	        {
	            throw new NotImplementedException();
	        }
	    }

	    public static int SCRIPT_COUNTER = 2;

        public virtual bool IsVisible
        {
            get
            {
                return m_isVisible;
            }

            set
            {
                m_isVisible = value;
            }
        }

        /// <summary>
        /// Static, so one coupler is shared by all plugin instances; only this class and derived
        /// classes can assign it.
        /// </summary>
        public static MPSDK.ICoupler Coupler
        {
            get; protected set;
        }
        /// <summary>
        /// Instance-level view of the shared static Coupler, for callers that reach it through a
        /// plugin object.
        /// </summary>
        public MPSDK.ICoupler CouplerCurrent
        {
            get
            {
                return Coupler;
            }
        }
        public bool CanOpen
        {
            get
            {
                return true;
            }
        }
        public bool CanNew
        {
            get
            {
                return true;
            }
        }
        public bool CanSave
        {
            get
            {
                return true;
            }
        }
        public bool CanPrint
        {
            get
            {
                return false;
            }
        }
        public bool CanReloadPanels
        {
            get
            {
                return true;
            }
        }
        public bool IsActive { get; set; }
        #endregion

        #region Methods

        public virtual void CreateFile()
        {
        	throw new NotImplementedException();
        }

        public void Print()
		{
		}
		public void StateSpyChanged(PluginEventArgs e)
		{
		}
		public void ReloadPanels()
		{

		}

		public void ReinitDockPanels()
		{

		}

        public virtual void ActivatePlugin()
		{

		}
		public bool CloseProject()
		{
			return true;
		}

        public virtual List<KeyValuePair<string, string>> ExportProject(XmlReader reader, string newProjectPath)
        {

            throw new NotImplementedException();
          
        }

        /// <summary>
        /// The base load accepts any project without reading from the reader; it is virtual so a
        /// derived class can restore its own state.
        /// </summary>
        public virtual bool LoadProject(XmlReader reader, IProjectSettings settings)
        {
            return true;
        }

        public virtual bool SaveProject(XmlWriter writer, string projectFilename)
        {
 
            // Model is copied into the state first so the serialized output reflects the current
            // model; the result is whatever the state's serializer reports as success.
            PluginState.Set(Model);

            return PluginState.GetSerializedObject(writer);
        }

	    public virtual bool SaveAsPluginFile(string filename)
	    {
	        throw new NotImplementedException();
	    }

        /// <summary>
        /// Abstract members every concrete plugin must supply: exit handling, a can-close check,
        /// and the handler for coupler connection changes.
        /// </summary>
        public abstract void OnExit();
        public abstract bool AskForCanClose();
        public abstract void ConnectionChangedCallback(object sender, CouplerEventArgs args);
        #endregion

        #region Events

        public event EventHandler<EnablePluginEventArgs> PluginEnableChanged;

        public void OnPluginEnableChanged(EnablePluginEventArgs enable)
        {
            // The delegate is copied to a local before the null check, so a handler removed on
            // another thread between the check and the call cannot cause a null invocation.
            EventHandler<EnablePluginEventArgs> handler = PluginEnableChanged;
            if (handler != null)
                handler(this, enable);
        }

        #endregion

        #region Protected methods

        protected virtual void OnProgressBarStateChange(ProgressBarEventArgs e)
		{
			// Same local-copy pattern as the other raisers; virtual so a derived class can add
			// work around raising the event.
			EventHandler<ProgressBarEventArgs> handler = ProgressBarStateChange;
			if(handler != null)
				handler(this,e);
		}
		
		protected virtual void OnPluginStateSpyChanged(PluginEventArgs e)
		{
			EventHandler<PluginEventArgs> handler = PluginStateSpyChanged;
			if(handler != null)
				handler(this,e);
		}




		/// <summary>
		/// Manage the <paramref name="behavior"/> on the form thread.
		/// </summary>
		/// <param name="behavior">The behavior to execute, under no parameter and no return.</param>
		private void InvokeOnFormThread(Action behavior)
		{
			// invoke display behavior
			behavior.Invoke();
		}
		#endregion

        #region Implementation of IPlugin
        public event EventHandler<PluginEventArgs> PluginStateChanged;
        /// <summary>
        /// Public and virtual, so outside code can raise PluginStateChanged on this plugin and
        /// derived classes can extend it.
        /// </summary>
        public virtual void OnPluginStateChanged(PluginEventArgs e)
        {
            EventHandler<PluginEventArgs> handler = PluginStateChanged;
            if (handler != null)
                handler(this, e);
        }



        public virtual void OtherPluginCallback(object sender, PluginEventArgs args)
        {
            throw new NotImplementedException();
        }
        public virtual object MPManagerServerModeCallback(object sender, PluginEventArgs args)
        {
            throw new NotImplementedException();
        }
        public virtual bool LoadExternPluginFile(string filename)
        {
            // Routes external file loading through LoadPluginFile, so overriding LoadPluginFile
            // changes both paths; the base version reports failure by returning false.
            return LoadPluginFile(filename);
        }
        public virtual bool LoadPluginFile(string filename)
        {
            return false;
        }
        #endregion
    }
}
