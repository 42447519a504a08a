/*
 * Base for commands that stand for a group of other script commands, held in CommandsList. The
 * constructor turns on EasyMode and starts with an empty list. Exists is true only when every
 * listed command exists on the coupler and the AbstractCustomCommand flag is false.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using LanraRa.BusinessObjects;

#pragma warning disable 1591
namespace LanraRa.ScriptCommand.Bases
{
    public abstract class CAbstractEasyCommand : CAbstractCommand
    {
        #region Fields

        private List<IScriptCommand> m_commandsList;

        #endregion

        #region Constructor
        public CAbstractEasyCommand()
            : base()
        {
            EasyMode = true;
            m_commandsList = new List<IScriptCommand>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Hidden from property grids and excluded from XML serialization, so the list is not
        /// written out with the command.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<IScriptCommand> CommandsList
        {
            get { return m_commandsList; }
            set { m_commandsList = value; }
        }

        #endregion
        public override bool Exists(ICoupler coupler)
        {
            bool retourn = true;

            // Stops at the first command that does not exist. An empty list leaves the result true
            // unless AbstractCustomCommand is set.
            foreach (IScriptCommand commandTemp in m_commandsList)
            {
                //On parcourt la liste et on essaie de récupére une erreur
                if (!commandTemp.Exists(coupler))
                {
                    retourn = false;
                    break;
                }
            }
            if (AbstractCustomCommand)
                retourn = false;
            return retourn;
        }
    }
}
