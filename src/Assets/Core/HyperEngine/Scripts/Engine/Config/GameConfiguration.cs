namespace Assets.Core.HyperEngine.Scripts.Engine.Config
{
    public static class GameConfiguration
    {
        /// <summary>
        /// While on, analytics events go to the debug events URL.
        /// </summary>
        public static bool DebugMode;
    }
}
