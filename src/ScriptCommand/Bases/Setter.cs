/*
 * Copies every public property that can be both read and written from one TCommand to another by
 * reflection. The property list is gathered once per Setter instance. One Set overload returns a
 * new instance filled from the source, and the other writes into an existing target.
 */
using System.Linq;
using System.Reflection;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.Bases
{
    public class Setter<TCommand> where TCommand : CAbstractCommand, IScriptCommand, new()
    {
        private readonly System.Collections.Generic.IEnumerable<PropertyInfo> _properties;

        public Setter()
        {
            var type = typeof(TCommand);
            // Scan the properties only once
            _properties = type.GetProperties().Where(p => p.CanRead && p.CanWrite).ToArray();
        }

        public TCommand Set(TCommand from)
        {
            var command = new TCommand();

            foreach (PropertyInfo p in _properties)
            {
                // Each value is assigned as it is, so a reference-type property ends up pointing
                // at the same object in both commands.
                p.SetValue(command, p.GetValue(from, null), null);
            }

            return command;
        }

        public void Set(TCommand from, TCommand to)
        {
            foreach (PropertyInfo p in _properties)
            {
                p.SetValue(to, p.GetValue(from, null), null);
            }
        }
    }
}
