// Stand-in for the platform's plugin logger: writes each line to standard error with the
// calling method's name.
using System;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.SAFCommonPluginLog
{
    public static class PluginLogger
    {
        public static void I(string message, [CallerMemberName] string method = "") => Console.Error.WriteLine("I " + method + ": " + message);
        public static void E(string message, [CallerMemberName] string method = "") => Console.Error.WriteLine("E " + method + ": " + message);
    }
}
