using System.Threading;

namespace CadDraw.Tests
{
    /// <summary>
    /// The in-process xunit runner. After the run it queues a wait for foreground threads that
    /// starts a timer; mono aborts when the process exits while that timer is being made, so the
    /// exit waits a moment for it.
    /// </summary>
    internal static class Program
    {
        public static int Main(string[] args)
        {
            int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
            Thread.Sleep(300);
            return result;
        }
    }
}
