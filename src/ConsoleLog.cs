/*
 * Writes every message to the console whatever its level, and reports debug logging as off.
 */
using System;
using DotNetInterfaces;

namespace RoslynLauncher
{
    class ConsoleLog : ICastLog
    {
        public void log(string s, LogLevel level)
        {
            Console.WriteLine(s);
        }

        public bool IsDebugLogEnabled()
        {
            return false;
        }
    }
}
