using GalaSoft.MvvmLight.Threading;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;

namespace LanraRa.ViewModels
{
    /// <summary>
    /// The plug-in's view models, made once for the plug-in's model; the views find it under the
    /// application resource "ScriptLocator".
    /// </summary>
    public class ViewModelLocator
    {
        private static readonly ViewModelLocator _instance = new ViewModelLocator();

        public static ViewModelLocator Instance
        {
            get { return _instance; }
        }

        public CExecScriptController ExecController { get; private set; }

        public MainViewModel Main { get; private set; }

        public ScriptLogViewModel ScriptLogs { get; private set; }

        /// <summary>
        /// Makes the execution controller and the view models on the user-interface thread, whose
        /// dispatcher they post to.
        /// </summary>
        public void Init(CScriptModel model)
        {
            DispatcherHelper.Initialize();
            ExecController = new CExecScriptController(model);
            ScriptLogs = new ScriptLogViewModel();
            Main = new MainViewModel(model, ExecController);
        }

        public void CleanUp()
        {
            if (Main != null)
                Main.Cleanup();
            if (ScriptLogs != null)
                ScriptLogs.Cleanup();
        }
    }
}
