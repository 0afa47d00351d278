/*
 * Sends requests through the ApiTester scene to an HttpListener on a free loopback port. The
 * listener echoes the body with status 200, or replies "server broke" with 500 when the path is
 * /fail. Each test instance starts its own listener in the constructor, serves it on a background
 * task and closes it in Dispose, which ends that loop. receivedBody and receivedType keep the last
 * request, so a null body means nothing reached the server.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TMPro;
using Xunit;

/// <summary>Sends requests through the ApiTester scene to a server of the test's own on 127.0.0.1.</summary>
public class ApiTesterTests : IDisposable
{
    private readonly HttpListener server = new HttpListener();
    private readonly string url;
    private string receivedBody;
    private string receivedType;

    public ApiTesterTests()
    {
        url = $"http://127.0.0.1:{FreePort()}/";
        server.Prefixes.Add(url);
        server.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (server.IsListening)
        {
            HttpListenerContext context;
            // GetContextAsync throws once Dispose closes the listener, and returning here ends the
            // loop instead of faulting the task.
            try { context = await server.GetContextAsync(); }
            catch (Exception) { return; }
            receivedBody = new StreamReader(context.Request.InputStream).ReadToEnd();
            receivedType = context.Request.ContentType;
            bool fail = context.Request.Url.AbsolutePath == "/fail";
            context.Response.StatusCode = fail ? 500 : 200;
            byte[] reply = Encoding.UTF8.GetBytes(fail ? "server broke" : "echo " + receivedBody);
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }

    public void Dispose() => server.Close();

    /// <summary>
    /// Port 0 lets the OS pick a free port, which is read and then released; the no-server test
    /// relies on nothing listening there.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static (string success, string failure) Send(string url, string body)
    {
        Game.Run("ApiTester", "type Url " + url, "type Data " + body, "click SendButton");
        TMP_Text success = Game.Find<TMP_Text>("SuccessText"), failure = Game.Find<TMP_Text>("FailureText");
        // The reply arrives asynchronously, so this polls up to 100 times, 50 frames each, until
        // either text is filled.
        for (int i = 0; i < 100 && success.text == "" && failure.text == ""; i++) Game.Do("frames 50");
        return (success.text, failure.text);
    }

    [Fact]
    public void SendPostsTheJsonWithoutNullsAndShowsTheResponse()
    {
        // Nulls are dropped at every depth: note and inner.gone vanish, while inner keeps kept.
        var (success, failure) = Send(url + "echo", "{\"name\":\"unit\",\"note\":null,\"inner\":{\"gone\":null,\"kept\":1}}");

        Assert.Equal("echo {\"name\":\"unit\",\"inner\":{\"kept\":1}}", success);
        Assert.Equal("application/json", receivedType);
        Assert.Equal("", failure);
    }

    [Theory]
    [InlineData("", "{}", "Please enter URL")]
    [InlineData("URL", "", "Empty JSON")]
    [InlineData("URL", "[1, 2]", "Invalid JSON: the body must be a JSON object")]
    [InlineData("URLfail", "{}", "server broke")]
    public void SendReportsWhatWentWrong(string target, string body, string message)
    {
        var (success, failure) = Send(target.Replace("URL", url), body);

        Assert.Equal(message, failure);
        Assert.Equal("", success);
        // Only the fail case reaches the server; the other three are refused before sending, so
        // receivedBody stays null.
        if (!target.EndsWith("fail")) Assert.Null(receivedBody);
    }

    [Fact]
    public void SendWithNoServerListeningShowsTheConnectionError()
    {
        var (_, failure) = Send($"http://127.0.0.1:{FreePort()}/", "{}");

        Assert.Contains("refused", failure, StringComparison.OrdinalIgnoreCase);
    }
}
