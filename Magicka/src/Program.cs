namespace Magicka
{
    static class Program
    {
        /// <summary>
        /// The game runs until it exits, or until a line is typed (or input ends), which stands for
        /// closing its window.
        /// </summary>
        static void Main(string[] args)
        {
            using (Game game = new Game())
            {
                game.Run();
            }
        }
    }
}
