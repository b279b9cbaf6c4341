using System.Threading;

namespace Common.Tests
{
    internal static class Program
    {
        public static int Main(string[] args)
        {
            int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
            // The runner queues a watchdog that starts a timer; Mono crashes when it shuts down
            // while that timer is still being made, so give the watchdog time to reach its wait.
            Thread.Sleep(500);
            return result;
        }
    }
}
