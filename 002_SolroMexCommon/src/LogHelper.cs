namespace SolroMex.Common
{
    public static class LogHelper
    {
        private static bool initialised;

        /// <summary>
        /// Configures log4net from the application's config file, once.
        /// </summary>
        public static void Log4NetInit()
        {
            if (!initialised)
            {
                log4net.Config.XmlConfigurator.Configure();
                initialised = true;
            }
        }
    }
}
