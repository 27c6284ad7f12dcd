namespace RolePlaying
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // The using block disposes the game once Run returns.
            using (PlatformerGame game = new PlatformerGame())
            {
                game.Run();
            }
        }
    }
}
