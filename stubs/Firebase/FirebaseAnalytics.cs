// Stand-in for Firebase Analytics: each call is written to the log with its parameters instead of
// being sent to Firebase.
using System.Linq;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            UnityEngine.Debug.Log("Firebase event: " + name + string.Concat(parameters.Select(p => " " + p)));
        }

        public static void SetUserId(string id)
        {
            UnityEngine.Debug.Log("Firebase user id: " + id);
        }

        public static void SetUserProperty(string name, string property)
        {
            UnityEngine.Debug.Log("Firebase user property: " + name + "=" + property);
        }
    }

    public class Parameter
    {
        private readonly string name;
        private readonly object value;

        public Parameter(string name, long value) { this.name = name; this.value = value; }
        public Parameter(string name, double value) { this.name = name; this.value = value; }
        public Parameter(string name, string value) { this.name = name; this.value = value; }

        public override string ToString()
        {
            return name + "=" + System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
