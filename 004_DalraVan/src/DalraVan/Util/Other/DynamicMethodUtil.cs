/*
 * Builds compiled delegates that get, set or add to properties of objects typed as object, and
 * extracts the MethodInfo from a method-call lambda. Setters and getters are built once as
 * expression trees and compiled, so later calls do no reflection lookup. The adder instead calls
 * the property getter through reflection on every invocation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace DalraVan.Util.Other
{
    public static class DynamicMethodUtil
    {
        /// <summary>
        /// Uses the first public property with exactly this name; First throws if there is none,
        /// and the property needs a setter. The value goes through Convert.ChangeType before the
        /// cast, so a boxed long 5 can be assigned to an int property. This requires the value to
        /// be IConvertible.
        /// </summary>
        public static Action<object, object> BuildSetter(Type type, string propName)
        {
            MethodInfo method = type.GetProperties().Where(p => p.Name == propName).First().SetMethod;
            MethodInfo convertMethod = typeof(System.Convert).GetMethod("ChangeType", new Type[] { typeof(object), typeof(Type) });
            Type paramType = method.GetParameters()[0].ParameterType;
            ParameterExpression par_targetObj = Expression.Parameter(typeof(object), "o");
            ParameterExpression par_value = Expression.Parameter(typeof(object));
            return Expression.Lambda<Action<object, object>>(
                Expression.Call(Expression.Convert(par_targetObj, method.DeclaringType), //call method
                    method,
                    Expression.Convert(Expression.Call(convertMethod, par_value, Expression.Constant(paramType)), paramType) //parameter convertation: value as the parameters type
                ), par_targetObj, par_value).Compile();
        }
        private static object Identity(object o, Type type) { return o; }

        /// <summary>
        /// Each call reads the collection from the property and adds value cast straight to T, with
        /// no conversion. For example, a boxed int added to an ICollection&lt;long&gt; throws
        /// InvalidCastException.
        /// </summary>
        public static Action<object, object> BuildAdder<T>(Type type, PropertyInfo prop)
        {
            return (targetObj, value) =>
            {
                var addTarget = prop.GetGetMethod().Invoke(targetObj, null) as ICollection<T>;
                T convertedValue = (T)value;
                addTarget.Add(convertedValue);
            };
        }

        /// <summary>
        /// Unlike the name-based overload, the value is only cast, not converted. It must already
        /// be of the parameter type, or an exact boxed match for a value type.
        /// </summary>
        public static Action<object, object> BuildSetter(Type type, PropertyInfo propertyInfo)
        {
            MethodInfo method = propertyInfo.SetMethod;
            Type paramType = method.GetParameters()[0].ParameterType;
            ParameterExpression par_targetObj = Expression.Parameter(typeof(object), "o");
            ParameterExpression par_value = Expression.Parameter(typeof(object));
            return Expression.Lambda<Action<object, object>>(
                Expression.Call(Expression.Convert(par_targetObj, method.DeclaringType), //call method
                    method,
                    Expression.Convert(par_value, paramType)
                ), par_targetObj, par_value).Compile();
        }

        public static Func<object, object> BuildGetter(Type type, string propName)
        {
            PropertyInfo property = type.GetProperties().Where(p => p.Name == propName).First();
            return BuildGetter(type, property);
        }

        /// <summary>
        /// Casts the argument to type, reads the property and boxes the result, so value-type
        /// properties come back as boxed objects.
        /// </summary>
        public static Func<object, object> BuildGetter(Type type, PropertyInfo property)
        {
            var par_property = Expression.Parameter(typeof(object), "p");
            return Expression.Lambda<Func<object, object>>(Expression.Convert(Expression.Property(Expression.Convert(par_property, type), property), typeof(object)), par_property).Compile();
        }

        public static MethodInfo GetMethodInfo(Expression<Action> expression)
            => GetMethodInfo((LambdaExpression)expression);

        public static MethodInfo GetMethodInfo<T>(Expression<Action<T>> expression)
            => GetMethodInfo((LambdaExpression)expression);

        public static MethodInfo GetMethodInfo<T1, T2>(Expression<Action<T1, T2>> expression)
            => GetMethodInfo((LambdaExpression)expression);

        public static MethodInfo GetMethodInfo<T, TResult>(Expression<Func<T, TResult>> expression)
            => GetMethodInfo((LambdaExpression)expression);

        /// <summary>
        /// Only the outermost call is returned: for () =&gt; A(B()) the result is A. Any other
        /// body, such as a property access, throws ArgumentException.
        /// </summary>
        public static MethodInfo GetMethodInfo(LambdaExpression expression)
        {
            if (!(expression.Body is MethodCallExpression outermostExpression))
            {
                throw new ArgumentException("Invalid Expression. Expression should consist of a Method call only.");
            }

            return outermostExpression.Method;
        }
    }
}
