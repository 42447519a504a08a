/*
 * Plain settable holder of loop position, loop count and execution mode, passed along with a
 * script command.
 */
using LanraRa.Controllers;

namespace LanraRa.BusinessObjects
{
    public class ScriptCommandArgs
    {
        public int LoopPosition
        {
            get;
            set;
        }

        public CExecScriptController.EExecMode ExecMode
        {
            get;
            set;
        }

        public int NbLoop
        {
            get;
            set;
        }
    }
}
