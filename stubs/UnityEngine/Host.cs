// Stand-in for the Unity engine's player loop, driven by the host (the player program): it runs a
// frame of a given length (Awake, Start, Update, Invoke, coroutines) and sends the application's
// pause and quit to every behaviour. Not Unity's API: the engine does this itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        private static readonly List<(MonoBehaviour owner, IEnumerator steps)> routines = new List<(MonoBehaviour, IEnumerator)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;

        internal record Pending(MonoBehaviour behaviour, string methodName, double due);

        /// <summary>The objects of the scene, active or not, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Scene => scene;

        /// <summary>Empties the scene and game time, as before a launch.</summary>
        public static void Reset()
        {
            scene.Clear();
            invokes.Clear();
            routines.Clear();
            now = 0;
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            MonoBehaviour[] due;
            // Awake here runs at the start of the next frame, in rounds until no new behaviour
            // appears. Unity instead calls Awake at once when an active object gets the component
            // or is instantiated.
            while ((due = Live().Where(behaviour => !behaviour.awoken).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour behaviour in due)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake", null, out _);
                }
            }
            foreach (MonoBehaviour behaviour in Live().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start", null, out object result);
                if (result is IEnumerator steps)
                {
                    routines.Add((behaviour, steps));
                    Step(routines[^1]);
                }
            }
            foreach (MonoBehaviour behaviour in Live().Where(behaviour => behaviour.started))
            {
                if (behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update", null, out _);
                }
            }
            foreach (Pending pending in invokes.Where(pending => pending.due <= now + 1e-6).OrderBy(pending => pending.due).ToArray())
            {
                if (invokes.Remove(pending) && pending.behaviour.gameObject.inScene)
                {
                    Send(pending.behaviour, pending.methodName, null, out _);
                }
            }
            foreach (var routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.inScene || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (!(routine.steps.Current is AsyncOperation operation && !operation.isDone))
                {
                    Step(routine);
                }
            }
        }

        public static void ApplicationPause(bool pause)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                Send(behaviour, "OnApplicationPause", pause, out _);
            }
        }

        public static void ApplicationQuit()
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                Send(behaviour, "OnApplicationQuit", null, out _);
            }
        }

        private static MonoBehaviour[] Live() =>
            scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();

        private static void Step((MonoBehaviour, IEnumerator steps) routine)
        {
            bool more = false;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
            }
            if (!more)
            {
                routines.Remove(routine);
            }
        }

        /// <summary>Calls the behaviour's method of that name, public or not, declared in its class or a base class.</summary>
        internal static bool Send(MonoBehaviour behaviour, string methodName, object value, out object result)
        {
            result = null;
            MethodInfo method = Method(behaviour.GetType(), methodName);
            if (method == null)
            {
                return false;
            }
            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] arguments = parameters.Length == 0 ? null : new[] { Convert(value, parameters[0].ParameterType) };
                result = method.Invoke(behaviour, arguments);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }

        /// <summary>
        /// A string argument is converted to the parameter's type here. Unity's SendMessage does no
        /// such conversion and reports an argument of the wrong type.
        /// </summary>
        private static object Convert(object value, Type type) =>
            value is string text && type != typeof(string) ? System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture) : value;

        private static MethodInfo Method(Type type, string methodName)
        {
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
                {
                    method = declaring.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(candidate => candidate.Name == methodName && candidate.GetParameters().Length <= 1);
                }
                methods[(type, methodName)] = method;
            }
            return method;
        }

        private static void Report(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message);
    }
}
