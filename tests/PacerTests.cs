/*
 * Checks the serial string pacer: strings from input 0 are queued and sent on output 0 in the
 * order they arrived, spaced by the delay on analog input 1 in hundredths of a second, with at
 * most fifty waiting.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Crestron.Logos.SplusObjects;
using UserModule_SERIAL_STRING_PACER;
using Xunit;

public class PacerTests
{
    [Fact]
    public void QueuedStringsGoOutInArrivalOrderOneDelayTimeApart()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_SERIAL_STRING_PACER>(changes);
        var clock = Stopwatch.StartNew();
        var times = new List<double>();
        // A second handler stamps the time of each change beside the one Host.Start added.
        module.OutputChanged += (index, value) => { lock (times) times.Add(clock.Elapsed.TotalMilliseconds); };

        Host.Set(module, 1, "20");
        Host.Set(module, 0, "POWER ON");
        Host.Set(module, 0, "INPUT 2");
        Host.Set(module, 0, "VOLUME 30");

        WaitFor(changes, 3);
        Assert.Equal(new[] { (0u, "POWER ON"), (0u, "INPUT 2"), (0u, "VOLUME 30") }, changes);
        // A delay of 20 hundredths is 200 ms apart; 195 leaves 5 ms for timer slack.
        Assert.True(times[1] - times[0] >= 195 && times[2] - times[1] >= 195, string.Join(", ", times));
    }

    [Fact]
    public void WhileTheSenderWaitsFiftyStringsAreQueuedAndTheFiftyFirstIsDropped()
    {
        var changes = new List<(uint Index, string Value)>();
        // Built by hand so that a delay of 100 hundredths, one second, is on input 1 before Start.
        var module = new UserModuleClass_SERIAL_STRING_PACER("PACER", "1", CrestronStringEncoding.eEncodingASCII);
        module.OutputChanged += (index, value) => { lock (changes) changes.Add((index, value)); };
        module.Initialize();
        Host.Set(module, 1, "100");
        module.Start();

        // All 51 strings arrive while the sender waits out its first one-second delay, so the
        // queue fills and the 51st must be dropped.
        for (int i = 1; i <= 51; i++)
        {
            Host.Set(module, 0, "S" + i);
        }
        // A delay of one hundredth lets the queued strings drain well within WaitFor's 10 s limit.
        Host.Set(module, 1, "1");

        WaitFor(changes, 50);
        // The extra 300 ms gives a 51st change time to show up before the assertion.
        Thread.Sleep(300);
        Assert.Equal(Enumerable.Range(1, 50).Select(i => (0u, "S" + i)), changes);
    }

    /// <summary>
    /// Returns when count changes are in or after 10 s, without failing; the assertion that follows
    /// reports any that are missing.
    /// </summary>
    static void WaitFor(List<(uint Index, string Value)> changes, int count)
    {
        var clock = Stopwatch.StartNew();
        while (clock.ElapsedMilliseconds < 10000 && changes.Count < count)
        {
            Thread.Sleep(10);
        }
    }
}
