/*
 * Builds the list of script commands that can be offered for a coupler and stores it on the shared
 * script model. On the first non-null coupler, every concrete type in this assembly that
 * implements IScriptCommand is instantiated once and cached. Later calls reuse those cached
 * instances. Each call keeps only the commands that are visible and report that they exist for the
 * coupler, then sorts them with the command comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MPModel.Tools;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;

namespace LanraRa.Controllers
{
    public class CCommandChoiceController
    {
        private readonly CScriptModel _model;
        /// <summary>
        /// Filled on first use and reused afterwards, so each command type is instantiated at most
        /// once per controller.
        /// </summary>
        private List<IScriptCommand> _allCommands;
        private readonly CCommandComparer _comparer = new CCommandComparer();

        public CCommandChoiceController(CScriptModel model)
        {
            _model = model;
        }

        /// <summary>
        /// A null coupler sets an empty list. Otherwise the list is rebuilt, and if that throws,
        /// the model keeps whatever list it already had.
        /// </summary>
        public void ChangeCoupler(ICoupler coupler)
        {
            // Create the available commands only if a coupler is set.
            if (coupler != null)
            {
                try
                {
                    _model.AvailableCommandList = CreateAvailableCommands(coupler);
                }
                catch { }
            }
            else
            {
                _model.AvailableCommandList = new List<CCommandID>();
            }
        }

        /// <summary>
        /// Create the list of commands that can be used in the current context
        ///  </summary>
        private List<CCommandID> CreateAvailableCommands(ICoupler coupler)
        {
            var availableCommands = new List<CCommandID>();

            if (coupler == null)
            {
                return availableCommands;
            }

            if (_allCommands == null)
            {
                _allCommands = new List<IScriptCommand>();

                // Only types in the assembly that declares this controller are scanned.
                Type[] types = GetType().Assembly.GetTypes();

                // get all implementation instances of the IScriptCommand interface
                foreach (Type type in types.Where(type => type.GetInterface("IScriptCommand") != null))
                {
                    // Activator.CreateInstance cannot build abstract types or interfaces, so they
                    // are skipped.
                    if (!type.IsAbstract && !type.IsInterface)
                    {
                        try
                        {
                            var scriptCommand = Activator.CreateInstance(type) as IScriptCommand;
                            // The instance is cached before filtering, so a command hidden for
                            // this coupler is still kept and can appear for a later coupler.
                            _allCommands.Add(scriptCommand);
                            CCommandID cCommandId = CommandId(scriptCommand, coupler);
                            if (cCommandId != null)
                            {
                                availableCommands.Add(cCommandId);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A type whose construction fails is logged and left out of both the
                            // cache and this result.
                            CFileTools.TraceError("Error creating script command " + type.AssemblyQualifiedName, ex);
                        }
                    }
                }
            }
            else
            {
                availableCommands.AddRange(
                    _allCommands.Select(scriptCommand => CommandId(scriptCommand, coupler)).Where(cCommandId => cCommandId != null)
                    );
            }

            // Sorting runs on both the first-call path and the cached path.
            availableCommands.Sort(_comparer);
            return availableCommands;
        }

        private CCommandID CommandId(IScriptCommand scriptCommand, ICoupler coupler)
        {
            // Returns null unless the command is non-null, visible and exists for the coupler;
            // both callers drop these nulls.
            if (scriptCommand != null && scriptCommand.Visible && scriptCommand.Exists(coupler))
            {
                var cCommandId = new CCommandID(scriptCommand.GetType(),
                                                scriptCommand.Name,
                                                scriptCommand.Arborescence,
                                                scriptCommand.ToolTipText,
                                                scriptCommand.ImageIndex,
                                                scriptCommand.EasyMode);
                return cCommandId;
            }

            return null;
        }
    }
}
