/*
 * Assertion helpers marked Conditional. Their calls, including the evaluation of their arguments,
 * are compiled only when DEBUG_LEVEL_LOG, UNITY_EDITOR or DEVELOPMENT_BUILD is defined, and are
 * removed otherwise.
 */
using System.Diagnostics;

namespace UnityEngine
{
    public static class Assertion
    {
        [Conditional("DEBUG_LEVEL_LOG"), Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
        public static void Assert(bool condition)
        {
            
        }

        [Conditional("DEBUG_LEVEL_LOG"), Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
        public static void Assert(bool condition, string assertString)
        {
            
        }

        /// <summary>
        /// When the condition is false, this logs the message as an error. If pauseOnFail is true,
        /// Debug.Break also pauses the editor.
        /// </summary>
        [Conditional("DEBUG_LEVEL_LOG"), Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
        public static void Assert(bool condition, string assertString, bool pauseOnFail)
        {
            if (condition) return;

            Debug.LogError(string.Format("Assertion failed!\n{0}", assertString));
            if (pauseOnFail) {
                Debug.Break();
            }
        }
    }
}
