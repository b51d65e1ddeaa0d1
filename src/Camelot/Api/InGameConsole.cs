namespace Camelot.Api
{
    /// <summary>
    /// The on-screen log. Its screen is the program's standard output, which is synchronized, so
    /// any thread may write.
    /// </summary>
    public static class InGameConsole
    {
        public static void WriteLine(string line)
        {
            System.Console.WriteLine(line);
        }
    }
}
