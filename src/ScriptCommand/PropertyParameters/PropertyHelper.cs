/*
 * Turns a lambda such as t => t.SelectedInputImpedance into the PropertyInfo of the accessed
 * member, which is how fields are bound by reflection.
 */
#region using

using System;
using System.Linq.Expressions;
using System.Reflection;

#endregion

namespace LanraRa.ScriptCommand.PropertyParameters
{
    public class PropertyHelper<T>
    {
        public static PropertyInfo GetProperty<TValue>(Expression<Func<T, TValue>> selector)
        {
            Expression body = selector;
            if (body is LambdaExpression)
            {
                body = ((LambdaExpression)body).Body;
            }
            switch (body.NodeType)
            {
                case ExpressionType.MemberAccess:
                    // A lambda that reads a field rather than a property reaches this cast and
                    // throws InvalidCastException.
                    return (PropertyInfo)((MemberExpression)body).Member;
                default:
                    // Any other body, such as a method call or a cast like t => (object)t.Value,
                    // ends up here.
                    throw new InvalidOperationException();
            }
        }
    }
}
