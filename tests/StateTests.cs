/*
 * Tests three PlayMaker actions: one that finishes as soon as it is entered, an update check that
 * posts a package id over HTTP and raises an event based on the reply, and one that opens a
 * captured file through an Android view intent. Log.Capture gathers the output that the assertions
 * search. The update test serves a single reply from a local HttpListener, or starts no server at
 * all to test the failure path.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Xunit;

public class StateTests
{
    [Fact]
    public void AnimatorLoop_finishes_on_entry()
    {
        var state = new AnimatorLoop();
        state.OnEnter();
        Assert.True(state.Finished);
    }

    [Theory]
    [InlineData("5", "updateNow", 5)]
    [InlineData("1", "noUpdate", 1)]
    [InlineData(null, "failed", 0)]
    public void UpdateCheck_sends_the_event_for_the_server_answer(string answer, string expected, int versionNew)
    {
        // Binding to port 0 makes the OS choose a free port. Stopping the listener releases that
        // port so the HttpListener can reuse it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        string received = null;
        using var server = new HttpListener();
        // With a null answer nothing listens on the URL, so the request cannot connect. The test
        // then expects the "failed" event, versionNew left at 0 and no body received.
        if (answer != null)
        {
            server.Prefixes.Add(url);
            server.Start();
            // The continuation stores the posted body and then replies with the answer text. If no
            // request arrives, received stays null.
            server.GetContextAsync().ContinueWith(t =>
            {
                received = new StreamReader(t.Result.Request.InputStream).ReadToEnd();
                t.Result.Response.Close(Encoding.UTF8.GetBytes(answer), false);
            });
        }
        new Scene();
        var log = Log.Capture();
        var state = Scene.UpdateCheck(url, "com.test.app");
        state.OnEnter();
        Scene.Play();
        Assert.Contains("Fsm event " + expected, log.ToString());
        Assert.Equal(versionNew, state.versionNew.Value);
        Assert.Equal(answer == null ? null : "PackageID=com.test.app", received);
    }

    [Theory]
    [InlineData("/sdcard/TextDuo/202601011200000000.gif", "image/gif")]
    [InlineData("/sdcard/TextDuo/MP4Capture-202601011200000000.mp4", "video/mp4")]
    public void PlayGif_opens_the_file_in_a_viewer_for_its_type(string path, string type)
    {
        var log = Log.Capture();
        var state = new playGif { myPath = new FsmString { Value = path } };
        state.OnEnter();
        Assert.Contains("new android.content.Intent(android.intent.action.VIEW)", log.ToString());
        // The expected MIME type follows the file extension: .gif maps to image/gif and .mp4 maps
        // to video/mp4.
        Assert.Contains($"android.content.Intent.setDataAndType(android.net.Uri.parse(file://{path}), {type})", log.ToString());
        Assert.Contains("currentActivity.startActivity(android.content.Intent)", log.ToString());
        Assert.True(state.Finished);
    }
}
