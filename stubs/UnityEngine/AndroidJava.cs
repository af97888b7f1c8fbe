// Stand-in for the Unity engine's Java interop (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy)
// and the AOT.MonoPInvokeCallback attribute: a "Java class" is the C# type of the same full name among
// the loaded assemblies (the platform stand-ins declare them), and its static methods are called by name.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        protected Type javaType;

        public T CallStatic<T>(string methodName, params object[] args) => (T)CallStatic(methodName, typeof(T), args);

        public void CallStatic(string methodName, params object[] args) => CallStatic(methodName, typeof(void), args);

        object CallStatic(string methodName, Type returnType, object[] args)
        {
            var method = javaType.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length
                    && (returnType == typeof(void) || m.ReturnType == returnType));
            if (method == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + methodName + " in " + javaType.FullName);
            try
            {
                return method.Invoke(null, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            javaType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }
    }

    /// <summary>A C# object that Java code calls through an interface: Invoke runs this object's method of that name.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new AndroidJavaException("java.lang.NoSuchMethodError: " + javaInterface + "." + methodName);
            method.Invoke(this, args);
            return null;
        }
    }
}

namespace AOT
{
    /// <summary>Marks a static method that native code calls back (needed by ahead-of-time builds).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
