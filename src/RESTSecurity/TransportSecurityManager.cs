namespace PrivoTec.RESTSecurity
{
    /// <summary>
    /// Holds the token and fingerprint pair the services issue; each answer replaces them and the
    /// next call sends them back.
    /// </summary>
    public class TransportSecurityManager
    {
        private static TransportSecurityManager instance = null;
        private readonly static object padlock = new object();

        public string tokenAuth;
        public string xFingerprintEncodeREST;

        public static TransportSecurityManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new TransportSecurityManager();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
