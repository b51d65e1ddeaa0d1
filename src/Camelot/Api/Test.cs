namespace Camelot.Api
{
    /// <summary>
    /// The plain in-game console channel: commands typed into the console, replies shown there.
    /// </summary>
    internal class Test : Communication
    {
        internal Test(string argument) : base(argument)
        {
        }
    }
}
