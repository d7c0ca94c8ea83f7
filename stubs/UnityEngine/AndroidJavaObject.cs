// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject, AndroidJavaClass): Java calls dispatched to C# classes in stubs/Android.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// A Java class "a.b.C" is the C# type of that full name; methods are matched by name and argument count.
    /// An object returned as AndroidJavaObject is wrapped; Call reaches its public instance methods.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly Type type;
        private readonly object instance;

        /// <summary>
        /// Unity's class also has a public constructor that makes a Java object from a class name
        /// and arguments; here objects come only from AndroidJavaClass or wrapped return values.
        /// </summary>
        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(Dispatch(methodName, args, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Dispatch(methodName, args, true);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(Dispatch(methodName, args, true));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo field = type.GetField(fieldName, flags);
            PropertyInfo property = field == null ? type.GetProperty(fieldName, flags) : null;
            if (field == null && property == null)
            {
                throw new MissingFieldException("Java class '" + type.FullName + "' has no static field '" + fieldName + "'");
            }
            return Convert<FieldType>(field != null ? field.GetValue(null) : property.GetValue(null));
        }

        private object Dispatch(string methodName, object[] args, bool isStatic)
        {
            args = args ?? new object[0];
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            Type target = isStatic ? type : instance.GetType();
            foreach (MethodInfo m in target.GetMethods(flags))
            {
                ParameterInfo[] ps = m.GetParameters();
                // Matching uses name and argument count only and the first fit wins, while Unity
                // picks the Java method by a signature built from the argument types.
                if (m.Name != methodName || ps.Length != args.Length)
                {
                    continue;
                }
                object[] converted = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    converted[i] = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i])
                        ? args[i] : System.Convert.ChangeType(args[i], ps[i].ParameterType);
                }
                try
                {
                    return m.Invoke(isStatic ? null : instance, converted);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
            throw new MissingMethodException("Java class '" + target.FullName + "' has no method '" + methodName + "' taking " + args.Length + " arguments");
        }

        private static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return value == null ? default(T) : (T)(object)(value as AndroidJavaObject ?? new AndroidJavaObject(value.GetType(), value));
            }
            return value == null || value is T ? (T)value : (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Resolve(className), null)
        {
        }

        private static Type Resolve(string className)
        {
            Type type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null)
            {
                throw new Exception("No Java class '" + className + "' in stubs/Android");
            }
            return type;
        }
    }
}
