/*
 * Holds the script plugin's saved state, which is the active file name and the list of open files.
 * It is filled either from a CScriptModel or from XML read back with its XmlSerializer.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using MPModel.Interfaces.Plugins;
using LanraRa.BusinessObjects;

namespace LanraRa
{
    public class ScriptState : PluginState
    {
        public override string Name
        {
            get
            {
                return "ScriptState";
            }
        }

        public string ActiveFile { get; set; }
        public List<string> OpenedFilesList { get; set; }

        public ScriptState()
        {
            this.OpenedFilesList = new List<string>();
        }

        /// <summary>
        /// The list is cleared first, so a model that is not a CScriptModel leaves it empty while
        /// ActiveFile keeps its old value. RecentFiles is copied item by item.
        /// </summary>
        public override void Set(object oModel, string opt = "")
        {
            this.OpenedFilesList.Clear();

            var scriptModel = oModel as CScriptModel;
            if (scriptModel == null)
            {
                return;
            }

            if (scriptModel.ActiveFile != null)
            {
                ActiveFile = scriptModel.ActiveFile.Filename;
            }
            foreach (var openedFile in scriptModel.RecentFiles)
            {
                this.OpenedFilesList.Add(openedFile);
            }
        }

        public override void SetSerializedState(XmlReader reader)
        {
            // Moves the reader to the next element named ScriptState; if none follows, the current
            // values stay.
            if (!reader.ReadToFollowing(this.Name)) return;

            XmlSerializer serializer = this.GetSerializer();
            ScriptState state = serializer.Deserialize(reader) as ScriptState;

            if (state == null)
            {
                return;
            }

            this.ActiveFile = state.ActiveFile;
            // The list is replaced by the deserialized one, not merged with it.
            this.OpenedFilesList = state.OpenedFilesList;
        }

        protected override XmlSerializer GetSerializer()
        {
            return new XmlSerializer(typeof(ScriptState));
        }
    }
}
