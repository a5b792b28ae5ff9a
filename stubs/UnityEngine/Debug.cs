// The stand-in for the Unity engine: Debug, writing to standard output.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
            Application.OnLog(message + "", LogType.Log);
        }

        public static void LogError(object message)
        {
            System.Console.WriteLine("Error: " + message);
            Application.OnLog(message + "", LogType.Error);
        }
    }

    public enum LogType
    {
        Error,
        Log
    }
}
