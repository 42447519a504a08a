#region using

using System;
using System.Linq.Expressions;
using System.Reflection;

#endregion

namespace LanraRa.ScriptCommand.PropertyParameters
{
    /// <summary>
    /// PropertyHelper as an extension of the command itself, so this.GetProperty(t =&gt; t.Value)
    /// infers the command's type.
    /// </summary>
    public static class PropertyExtensions
    {
        public static PropertyInfo GetProperty<T, TValue>(this T source, Expression<Func<T, TValue>> selector)
        {
            return PropertyHelper<T>.GetProperty(selector);
        }
    }
}
