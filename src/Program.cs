using System.Linq;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Contains the main entry point for the application
    /// </summary>
    static class Program 
    {
        /// <summary>
        /// The main method
        /// </summary>
        /// <param name="args">The arguments received from the command line</param>
        static void Main(string[] args)
        {
            // Create the game instance and run it
            using (Game1 game = new Game1())
            {
                // Run blocks until the game exits; the using block disposes the game and its
                // graphics resources afterwards.
                game.Run();
            }
        }
    }
}
