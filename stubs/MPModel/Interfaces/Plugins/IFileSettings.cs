// Stand-in for the host's view of a plug-in's files (MPModel.Interfaces.Plugins.IFileSettings).
using System.Collections.Generic;
using MPModel.Tools;

namespace MPModel.Interfaces.Plugins
{
    public interface IFileSettings
    {
        string FileTypeName { get; }
        bool CurrentFileSaved { get; }
        string InitialDirectory { get; }
        string Filename { get; set; }
        HistoricalList<string> RecentFiles { get; }
        Dictionary<string, string> FileExtensionLoad { get; }
        Dictionary<string, string> FileExtensionSave { get; }
        bool IsFilenameDefined { get; }
    }
}
