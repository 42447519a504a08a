// Part of the instrument stand-in: how the sequencer and simulator stand-ins write an action into
// the instrument's journal ("CClDelay Duration=500"), and the value copy of actions (the SDK's
// Copy methods).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace MPSDK.Protocol
{
    internal static class CActionText
    {
        /// <summary>
        /// The kind of the action and the values the user can set, in declaration order.
        /// </summary>
        public static string Describe(object action)
        {
            var values = Settable(action.GetType())
                .Select(p => p.Name + "=" + Format(p.GetValue(action, null)));
            return string.Join(" ", new[] { action.GetType().Name }.Concat(values));
        }

        /// <summary>
        /// Gives the target the settable values of the source.
        /// </summary>
        public static void CopyValues(object source, object target)
        {
            foreach (var property in Settable(target.GetType()))
                property.SetValue(target, property.GetValue(source, null), null);
        }

        private static PropertyInfo[] Settable(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0).ToArray();
        }

        /// <summary>
        /// Bytes as hex, numbers in the invariant culture.
        /// </summary>
        private static string Format(object value)
        {
            var bytes = value as byte[];
            if (bytes != null)
                return string.Concat(bytes.Select(b => b.ToString("X2")));
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
