// A plain stand-in for the Unity engine's log, loaded scene and inspector attributes, not the engine:
// only the members that src/ and the example call.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>The build index of the loaded scene, which the engine's side sets before it sends
        /// OnLevelWasLoaded.</summary>
        public static int loadedLevel { get; set; }
    }

    // Inspector attributes: the editor reads them, nothing here does.
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
