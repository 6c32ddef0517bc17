using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using PrivoTec.RESTSecurity;
using Xunit;

// HOME, the endpoint and the controllers are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrivoTec.Tests
{
    /// <summary>
    /// Base of the tests that reach the services: starts the backend replacement once, in-process on
    /// a free loopback port, and points PRIVOTEC_ENDPOINT (and PRIVOTEC_GOOGLE_TOKEN) at it before ConstantsConfigurationList is
    /// read; gives each test a fresh HOME (whose Documents folder is the app's personal folder, with
    /// its SQLite file) and no session token.
    /// </summary>
    public abstract class BackendFixture : IDisposable
    {
        private static readonly object candado = new object();
        private static WebApplication backend;

        protected readonly string Home;

        protected BackendFixture()
        {
            lock (candado)
            {
                if (backend == null)
                {
                    TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
                    libre.Start();
                    string url = "http://127.0.0.1:" + ((IPEndPoint)libre.LocalEndpoint).Port;
                    libre.Stop();
                    Environment.SetEnvironmentVariable("PRIVOTEC_ENDPOINT", url + "/");
                    Environment.SetEnvironmentVariable("PRIVOTEC_GOOGLE_TOKEN", url + "/oauth2/v4/token");
                    backend = Backend.Program.Start(url);
                }
                Backend.Program.Estado.Reiniciar();
            }

            Home = Path.Combine(Path.GetTempPath(), "privotec-" + Guid.NewGuid().ToString("N"));
            // On .NET, SpecialFolder.Personal is $HOME/Documents when that folder exists (else "").
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Home);
            TransportSecurityManager.Instance.tokenAuth = null;
            TransportSecurityManager.Instance.xFingerprintEncodeREST = null;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Home, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
