using UnityEngine;

/// <summary>
/// The native side of the plug-in manager T: the Java class com.game.plugins.&lt;T's name&gt;, found on
/// the first call and kept. CallStatic calls its static methods by name.
/// </summary>
public static class LLAndroidJavaSingletone<T>
{
    private const string JAVA_PACKAGE = "com.game.plugins.";

    private static AndroidJavaClass javaClass;

    private static AndroidJavaClass JavaClass
    {
        get
        {
            if (javaClass == null)
            {
                javaClass = new AndroidJavaClass(JAVA_PACKAGE + typeof(T).Name);
            }
            return javaClass;
        }
    }

    public static void CallStatic(string methodName, params object[] args)
    {
        JavaClass.CallStatic(methodName, args);
    }

    public static R CallStatic<R>(string methodName, params object[] args)
    {
        return JavaClass.CallStatic<R>(methodName, args);
    }
}
