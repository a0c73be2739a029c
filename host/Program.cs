// The host example: loads the scene and reads the commands from standard input.
//   dotnet run --project host [-- --data FOLDER] [--ad-url URL]
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(Path.GetTempPath(), "ar-book-" + Guid.NewGuid().ToString("N"));
            string adUrl = "http://127.0.0.1:8765/";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--ad-url") adUrl = args[i + 1];
            }
            Console.WriteLine("[host] data folder " + data);
            var driver = new Driver(Scene.Load(data, adUrl));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!driver.Execute(line)) break;
            }
            return 0;
        }
    }
}
