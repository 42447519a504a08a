/*
 * Stores script log strings in a per-process file under ApplicationData through MpSerializer. Each
 * entry gets a sequential index that maps to the position value Pack returns, so a run of
 * consecutive entries can be read back from the first one's position. A lock helper guards both
 * the add and range paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using LanraRa.Utils.Serializers;
using MPModel.Tools;

namespace LanraRa.ScriptLogs {
  public class LogWorker : IDisposable
  {
    #region Constants

    /// <summary>
    /// Filename is a const and is inlined, so using it before its declaration is valid. Process
    /// 1234 gives "ScriptLog.1234.log".
    /// </summary>
    private static readonly string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), string.Format("{0}.{1}.log", Filename, Process.GetCurrentProcess().Id));
    private const string Filename = "ScriptLog";
    #endregion //Constants

    #region Attributes

    private readonly MpLockHelper _lockHelper = new MpLockHelper();
    private readonly MpSerializer<string> _serializer;
    private long _lastIndex;
    /// <summary>
    /// Maps a sequential log index to the value Pack returned for that entry.
    /// </summary>
    private readonly Dictionary<long, long> _logMapper;
    private bool _alreadyDisposed;

    #endregion //Attributes

    #region Constructors

    public LogWorker()
    {
      _serializer = new MpSerializer<string>(FilePath);
      _logMapper = new Dictionary<long, long>();
      _lastIndex = 0;
    }
    #endregion //Constructors

    #region Methods

    public long AddScriptLog(string log)
    {
      using (_lockHelper.Get())
      {
        long value = _serializer.Pack(log);

        _logMapper.Add(_lastIndex, value);

        // Post-increment returns the index just stored, so the first log gets 0.
        return _lastIndex++;
      }
    }

    public IEnumerable<string> GetRange(long index, long count)
    {
      using (_lockHelper.Get())
      {
        var size = count;
        if(!_logMapper.ContainsKey(index)) {
          return new List<string>();
        }

        // Indices run from 0 to Count minus 1. With 3 logs, index 1 and count 10 clamp size to 2.
        if(index + count > _logMapper.Count) {
          size = _logMapper.Count - index;
        }

        // Reads size entries, starting at the packed position of the first requested log.
        return _serializer.Unpack(_logMapper[index], size);
      }
    }

    #region IDisposable Member

    public void Dispose()
    {
      // Repeated calls return at once.
      if(_alreadyDisposed) {
        return;
      }

      if(_serializer != null) {
        _serializer.Dispose();
      }

      _lastIndex = 0;

      _lockHelper.Dispose();

      if(_logMapper != null) {
        _logMapper.Clear();
      }

      _alreadyDisposed = true;
    }
    #endregion //IDisposable Members

    #endregion //Methods
  }
}
