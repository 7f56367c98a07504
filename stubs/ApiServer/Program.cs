// Stand-in for the game's remote API server: listens for the client's batch requests.
using System;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace ApiServer
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            var port = 8888;
            var key = "hmac key";
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length
                    && int.TryParse(args[i + 1], NumberStyles.None, CultureInfo.InvariantCulture, out port)
                    && port > 0 && port < 65536)
                {
                    i++;
                }
                else if (args[i] == "--key" && i + 1 < args.Length)
                {
                    key = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: ApiServer [--port N] [--key K]");
                    return 2;
                }
            }

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Prefixes.Add($"http://localhost:{port}/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException ex)
            {
                Console.Error.WriteLine($"cannot listen on port {port}: {ex.Message}");
                return 1;
            }

            using var stop = new CancellationTokenSource();
            using var sigInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Cancel(); });
            using var sigTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Cancel(); });

            var handler = new BatchHandler(key);
            Console.WriteLine($"API stand-in listening on http://127.0.0.1:{port}/api (Ctrl+C to stop)");
            while (!stop.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().WaitAsync(stop.Token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                handler.Handle(context);
            }
            listener.Close();
            Console.WriteLine("API stand-in stopped");
            return 0;
        }
    }
}
