// Stand-in for the Umeng analytics plug-in: an event is printed, not sent.
namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) => System.Console.WriteLine("Umeng: " + eventId);
    }
}
