// Stand-in for the analytics SDK: each event and level report prints "[umeng] ...". It is not
// the SDK.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) => Console.WriteLine("[umeng] event " + eventId);
    }

    public static class GA
    {
        public static void StartLevel(string level) => Console.WriteLine("[umeng] start " + level);
        public static void FinishLevel(string level) => Console.WriteLine("[umeng] finish " + level);
        public static void FailLevel(string level) => Console.WriteLine("[umeng] fail " + level);
    }
}
