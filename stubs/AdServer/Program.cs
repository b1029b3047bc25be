// Replacement for the ad server the SDK talks to; see AdServerReplacement.cs.
namespace AdServer
{
    internal static class Program
    {
        /// <summary>
        /// AdServer.exe PORT [DATA_FOLDER]: serves http://127.0.0.1:PORT/ until Enter is pressed or
        /// standard input closes. The data folder defaults to "data" beside the program.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: AdServer.exe PORT [DATA_FOLDER]");
                return 2;
            }
            string dataFolder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

            var server = new AdServerReplacement(dataFolder);
            server.Start(port);
            Console.WriteLine($"Ad server replacement listening on {server.BaseUrl} (app ids in {dataFolder}/apps.json)");
            if (Console.ReadLine() == null)
            {
                // No console input (started in the background): serve until the process is ended.
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
            return 0;
        }
    }
}
