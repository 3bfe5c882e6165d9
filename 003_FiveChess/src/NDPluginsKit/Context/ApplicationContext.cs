namespace NDPluginsKit.Context
{
    /// <summary>
    /// Holds the application's bundle of launch values for every part of the game to read.
    /// </summary>
    public class ApplicationContext
    {
        static ApplicationContext _instance;

        public static ApplicationContext Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ApplicationContext();
                }
                return _instance;
            }
        }

        Bundle _bundle;

        public void SetBundle(Bundle bundle)
        {
            _bundle = bundle;
        }

        public Bundle GetBundle()
        {
            return _bundle;
        }
    }
}
