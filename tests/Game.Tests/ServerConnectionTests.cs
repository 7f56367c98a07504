/*
 * Runs the ServerExample scene against an HttpListener on localhost:8888 that answers one request
 * with a chosen status and body, then checks what the demo posted and what it wrote to the
 * console. The posted form must carry the fixed batch JSON, signature and bundle code. A 200
 * answer, gzipped or plain, must be logged as the server response. Error statuses, or no listener
 * at all, must give the matching warning or error line.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Xunit;

public class ServerConnectionTests : IDisposable
{
    /// <summary>
    /// The batch JSON that the demo must post in the data field, compared character for character.
    /// </summary>
    private const string DemoJson = "{\"key\":\"new\",\"sessionKey\":\"\",\"requestId\":0,\"actions\":[{\"id\":0,\"type\":\"refresh\"},"
        + "{\"id\":1,\"type\":\"get_profile\"},{\"id\":2,\"type\":\"update_profile\",\"name\":\"Test user\","
        + "\"profileData\":{\"param1\":\"value1_1\",\"param2\":2.345}}]}";

    /// <summary>
    /// The value the sig field must equal, compared as is.
    /// </summary>
    private const string DemoSig = "ibjbEJDPw46C4tsJgsiJv1ac+B8=";

    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    public ServerConnectionTests()
    {
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheDemoPostsItsSignedBatchAndLogsTheAnswerWhetherGzippedOrPlain(bool gzip)
    {
        var json = Encoding.UTF8.GetBytes("{\"requestId\":0,\"actions\":[{\"id\":0,\"type\":\"refresh\",\"key\":\"k1\"}]}");
        string form = null;

        // The form is set by the listener thread; served.Wait in RunDemo ensures that thread has
        // finished before it is read.
        var log = RunDemo(200, gzip ? Gzip(json) : json, x => form = x);

        var fields = HttpUtility.ParseQueryString(form);
        Assert.Equal(DemoJson, fields["data"]);
        Assert.Equal(DemoSig, fields["sig"]);
        Assert.Equal("0", fields["bundle_code"]);
        Assert.Contains("Server response: {", log);
        Assert.Contains("\"key\": \"k1\"", log);
        Assert.DoesNotContain("Error: ", log);
    }

    [Theory]
    [InlineData(903, "Warning: signature error")]
    [InlineData(900, "Warning: auth error")]
    [InlineData(500, "Warning: internal error")]
    [InlineData(404, "Warning: other error: 404")]
    [InlineData(0, "Error: ServerConnection.Send: Net layer error: ")]
    public void AnHttpErrorIsLoggedAsItsWarningAndNoServerAsANetLayerError(int status, string line)
    {
        // Error bodies are sent gzipped with the status repeated as their code, and none of them
        // may be logged as a server response.
        var log = RunDemo(status, Gzip(Encoding.UTF8.GetBytes("{\"code\":" + status + "}")), null);

        Assert.Contains(line, log);
        Assert.DoesNotContain("Server response", log);
    }

    private string RunDemo(int status, byte[] answer, Action<string> received)
    {
        // Status 0 starts no listener, so the demo's request finds no server and served is already
        // complete.
        var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:8888/");
        var served = Task.CompletedTask;
        if (status != 0)
        {
            listener.Start();
            served = Task.Run(() =>
            {
                // GetContext blocks until the first request arrives; only that one request is
                // answered.
                var context = listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    received?.Invoke(reader.ReadToEnd());
                }

                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            });
        }

        try
        {
            using (var run = new GameRun("ServerExample"))
            {
                // Waits up to 300 simulated seconds for the demo's closing line.
                run.Until(() => output.ToString().Contains("Server example done"), 300f);
            }

            // The listener task must end within 5 seconds; Wait also rethrows any exception from
            // it.
            Assert.True(served.Wait(TimeSpan.FromSeconds(5)));
            return output.ToString();
        }
        finally
        {
            // Closing in finally frees the port prefix for the next test, even when an assert
            // fails.
            listener.Close();
        }
    }

    private static byte[] Gzip(byte[] data)
    {
        using (var buffer = new MemoryStream())
        {
            // The gzip stream is disposed before ToArray so that its final block and trailer are
            // in the buffer.
            using (var gzip = new GZipStream(buffer, CompressionLevel.Optimal))
            {
                gzip.Write(data, 0, data.Length);
            }

            return buffer.ToArray();
        }
    }
}
