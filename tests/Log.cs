using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What Debug.Log writes during a test.</summary>
static class Log
{
    public static StringWriter Capture()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    public static string[] Lines(StringWriter log) =>
        log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
}
