#region using

using System;
using System.Linq.Expressions;
using System.Reflection;

#endregion

namespace LanraRa.ScriptCommand.PropertyParameters
{
    /// <summary>
    /// The property that a lambda like t =&gt; t.Frame1 selects on a command, given where a field
    /// takes the PropertyInfo it binds to.
    /// </summary>
    public class PropertyDescriptor<TCommand, TValue>
    {
        private readonly PropertyInfo _property;

        public PropertyDescriptor(Expression<Func<TCommand, TValue>> selector)
        {
            _property = PropertyHelper<TCommand>.GetProperty(selector);
        }

        public static implicit operator PropertyInfo(PropertyDescriptor<TCommand, TValue> descriptor)
        {
            return descriptor._property;
        }
    }
}
