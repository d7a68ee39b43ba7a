// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaObject and AndroidJavaClass). The phone
// is not here: each construction and call is written out through Debug.Log, and a call that returns
// an object returns a new one named by that call.
namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        string name;

        AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            name = className;
            Debug.Log("new " + Written(className, args));
        }

        public void Call(string methodName, params object[] args) => Run(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Made<T>(Run(methodName, args));
        public void CallStatic(string methodName, params object[] args) => Run(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Made<T>(Run(methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log(name + "." + fieldName);
            return Made<T>(name + "." + fieldName);
        }

        string Run(string methodName, object[] args)
        {
            string call = Written(name + "." + methodName, args);
            Debug.Log(call);
            return call;
        }

        static string Written(string callee, object[] args) => callee + "(" + string.Join(", ", args.Select(Text)) + ")";

        static T Made<T>(string name) => (T)(object)new AndroidJavaObject { name = name };

        static string Text(object arg) =>
            arg is Array items ? "[" + string.Join(", ", items.Cast<object>()) + "]" : arg?.ToString() ?? "null";

        public override string ToString() => name;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
