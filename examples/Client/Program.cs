/*
 * Drives the bridge from the console: connects it to the host and port in args[0] and args[1],
 * logs in with the user and password in args[2] and args[3], prints the outcome, and asks for the
 * server date and provider names only when login returns 0. A COMException prints its message and
 * exits with 1.
 */
using System;
using System.Runtime.InteropServices;
using Gateway;

namespace Client
{
    /// <summary>
    /// Plays the COM client's part: creates the bridge, logs in and reads the server's date and
    /// provider names. Arguments: host, port, user, password.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            AppServerBridge bridge = new AppServerBridge();
            try
            {
                bridge.Set_Appserver(args[0], args[1]);
                object dataOut;
                string txtError;
                int result = bridge.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out txtError);
                Console.WriteLine("ProgramLogin: " + result);
                // An object array result is joined with commas; any other value prints as it is.
                Console.WriteLine("Datos: " + (dataOut is object[] ? string.Join(", ", (object[])dataOut) : dataOut));
                Console.WriteLine("Error: " + txtError);
                if (result == 0)
                {
                    Console.WriteLine("BuscarFechaServidor: " + bridge.BuscarFechaServidor());
                    Console.WriteLine("AS_GetProviderNames: " + bridge.AS_GetProviderNames());
                }
                bridge.Dispose();
                return 0;
            }
            catch (COMException ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
