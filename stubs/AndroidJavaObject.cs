// Stand-in for Unity's bridge to Java (AndroidJavaObject, AndroidJavaClass): it finds the
// stand-in class of that Java name in this assembly and calls its members by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly Type type;
        private readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
            : this(typeof(AndroidJavaObject).Assembly.GetType(className, true), null)
        {
            this.instance = Activator.CreateInstance(this.type, Unwrap(args));
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            this.Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(this.Invoke(methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(this.type.GetField(fieldName).GetValue(null));
        }

        private object Invoke(string methodName, object[] args)
        {
            // Picks the first method with that name and argument count, ignoring argument types,
            // whereas Unity matches the Java signature built from the argument types.
            MethodInfo method = this.type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(this.instance, Unwrap(args));
        }

        private static object[] Unwrap(object[] args)
        {
            return args.Select(arg => arg is AndroidJavaObject ? ((AndroidJavaObject)arg).instance : arg).ToArray();
        }

        private static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return value == null ? default(T) : (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(typeof(AndroidJavaObject).Assembly.GetType(className, true), null)
        {
        }
    }
}
