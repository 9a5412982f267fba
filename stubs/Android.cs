// Stands in for the Android layer (AndroidJavaClass). It holds no ad network and no
// billing: each call is printed as "class.method(args)" and answers the type's empty
// value. A rewarded video ("showKds", "video", n, "object,method,arg") counts as watched:
// the next frame it sends method(arg) to that object.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Print(methodName, args);
            if (methodName == "showKds" && args.Length >= 3 && "video".Equals(args[0]) && args[2] is string target)
            {
                string[] p = target.Split(',', 3);
                if (p.Length == 3)
                {
                    Runtime.later.Add((Time.frameCount + 1, () => GameObject.Find(p[0])?.SendMessage(p[1], p[2])));
                }
            }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return typeof(T) == typeof(string) ? (T)(object)"" : default;
        }

        void Print(string methodName, object[] args) =>
            Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
    }
}
