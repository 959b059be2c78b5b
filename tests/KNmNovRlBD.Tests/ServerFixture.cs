using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace KNmNovRlBD.Tests
{
    /// <summary>
    /// The stand-in application server, opened in-process on a port of its own.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const string Port = "8611";

        ServiceHost host = Open();

        static ServiceHost Open()
        {
            return AppServer.Program.Open(int.Parse(Port), new Dictionary<string, string> { { "ana", "clave" } });
        }

        /// <summary>
        /// Closes the server and opens it again, so that open channels lose their connection.
        /// </summary>
        public void Restart()
        {
            host.Close();
            host = Open();
        }

        public void Dispose()
        {
            host.Close();
        }
    }
}
