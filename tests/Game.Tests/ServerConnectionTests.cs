using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Net;
using Net.Actions;
using Net.Utils;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class ServerConnectionTests : IDisposable
{
    private const string DemoJson = "{\"key\":\"new\",\"sessionKey\":\"\",\"requestId\":0,\"actions\":[{\"id\":0,\"type\":\"refresh\"},"
        + "{\"id\":1,\"type\":\"get_profile\"},{\"id\":2,\"type\":\"update_profile\",\"name\":\"Test user\","
        + "\"profileData\":{\"param1\":\"value1_1\",\"param2\":2.345}}]}";

    private const string DemoSig = "ibjbEJDPw46C4tsJgsiJv1ac+B8=";

    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    public ServerConnectionTests()
    {
        Engine.Reset();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
    }

    [Fact]
    public void DemoBatchSerializesItsActionsInOrderAndIsSignedWithHmacSha1()
    {
        Assert.Equal(DemoJson, DemoBatch().Serialize());
        Assert.Equal(DemoSig, HmacSHA1.CreateToken(DemoJson, "hmac key"));
        Assert.Equal("7/zfauXrL6LSdBbV8YTfnCWafHk=", HmacSHA1.CreateToken("what do ya want for nothing?", "Jefe"));
        Assert.Equal("T13iBjh0Dp+wafiZlmRk2E9IElU=", HmacSHA1.CreateToken("é", "ключ"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnswerIsLoggedAsJsonWhetherGzippedOrPlain(bool gzip)
    {
        var json = Encoding.UTF8.GetBytes("{\"requestId\":0,\"actions\":[{\"id\":0,\"type\":\"refresh\",\"key\":\"k1\"}]}");
        string form = null;

        var log = Exchange(200, gzip ? Gzip(json) : json, x => form = x);

        var fields = HttpUtility.ParseQueryString(form);
        Assert.Equal(DemoJson, fields["data"]);
        Assert.Equal(DemoSig, fields["sig"]);
        Assert.Equal("0", fields["bundle_code"]);
        Assert.Contains("Server response: {", log);
        Assert.Contains("\"key\": \"k1\"", log);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(903, "Warning: signature error")]
    [InlineData(900, "Warning: auth error")]
    [InlineData(500, "Warning: internal error")]
    [InlineData(404, "Warning: other error: 404")]
    public void HttpErrorCodeIsLoggedAsItsWarning(int status, string warning)
    {
        var log = Exchange(status, Gzip(Encoding.UTF8.GetBytes("{\"code\":" + status + "}")), null);

        Assert.Contains(warning, log);
        Assert.DoesNotContain("Server response", log);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NoServerIsANetLayerError()
    {
        var log = Exchange(0, null, null);

        Assert.Contains(Engine.Errors, x => x.StartsWith("ServerConnection.Send: Net layer error: "));
        Assert.DoesNotContain("Server response", log);
    }

    private static ServerBatchRequest DemoBatch()
    {
        var profile = new UserProfile { Name = "Test user", ProfileData = new JObject { { "param1", "value1_1" }, { "param2", 2.345 } } };
        var update = typeof(ServerConnection).Assembly.GetType("Net.Actions.UpdateProfileNetAction");
        var batch = new ServerBatchRequest("new", string.Empty);
        batch.AddAction(new RefreshNetAction());
        batch.AddAction(new GetProfileNetAction());
        batch.AddAction((ActionRequest)Activator.CreateInstance(update, profile));
        return batch;
    }

    private string Exchange(int status, byte[] answer, Action<string> received)
    {
        var port = FreePort();
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        Task served = Task.CompletedTask;
        if (status != 0)
        {
            listener.Start();
            served = Task.Run(() =>
            {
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
            var connection = Engine.Declare("Connection", typeof(ServerConnection)).GetComponent<ServerConnection>();
            connection.Initialize($"http://127.0.0.1:{port}/api");
            var done = false;
            IEnumerator Send()
            {
                yield return connection.StartCoroutine(connection.SendRequestBatch(DemoBatch()));
                done = true;
            }

            connection.StartCoroutine(Send());
            var clock = Stopwatch.StartNew();
            while (!done)
            {
                Assert.True(clock.Elapsed.TotalSeconds < 15, "timed out; errors: " + string.Join(" | ", Engine.Errors));
                Engine.Step(1f / 30f);
                Thread.Sleep(5);
            }

            served.Wait(TimeSpan.FromSeconds(5));
            return output.ToString();
        }
        finally
        {
            listener.Close();
        }
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private static byte[] Gzip(byte[] data)
    {
        using (var buffer = new MemoryStream())
        {
            using (var gzip = new GZipStream(buffer, CompressionLevel.Optimal))
            {
                gzip.Write(data, 0, data.Length);
            }

            return buffer.ToArray();
        }
    }
}
