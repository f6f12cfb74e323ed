namespace BarrelCombat
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (BarrelCombatGame game = new BarrelCombatGame())
            {
                game.Run();
            }
        }
    }
#endif
}
