// Stand-in for the application server that AppServerBridge talks to: a console host of AppService.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using Gateway.ServiceReference;
using KactusDiscovery;

namespace AppServer
{
    public static class Program
    {
        /// <summary>
        /// Opens the service at net.tcp://localhost:{port}/IAppServiceWcf, accepting the given
        /// user and password pairs.
        /// </summary>
        public static ServiceHost Open(int port, IDictionary<string, string> users)
        {
            foreach (KeyValuePair<string, string> user in users)
            {
                AppService.Users[user.Key] = user.Value;
            }
            ServiceHost host = new ServiceHost(typeof(AppService));
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IAppServiceWcf), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/IAppServiceWcf");
            KnownTypesSerializerBehavior.ApplyTo(endpoint);
            host.Open();
            return host;
        }

        // Arguments: --port N, and one or more --user name:password.
        static void Main(string[] args)
        {
            int port = 8523;
            Dictionary<string, string> users = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--user")
                {
                    string[] pair = args[i + 1].Split(new char[] { ':' }, 2);
                    users[pair[0]] = pair[1];
                }
            }

            ServiceHost host = Open(port, users);
            Console.WriteLine("Listening on net.tcp://localhost:" + port + "/IAppServiceWcf until input ends");
            while (Console.ReadLine() != null)
            {
            }
            host.Close();
        }
    }
}
