/*
 * Checks the LED strip component against a real serial endpoint. socat opens a pseudo-terminal
 * linked as COM4 in a temporary folder, the working directory is switched there, and every line
 * socat reads is kept with a '|' after it. The first test expects a p on start, each sent
 * character, another p when disabled, and then silence. The second has no COM4 and expects an
 * error log and no exception on send.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Lormerex;
using Xunit;

/// <summary>The strip is a pseudo-terminal linked as COM4 in the working folder; socat prints what it receives.</summary>
public class LedStripTests : World
{
    readonly string folder = Directory.CreateTempSubdirectory("strip").FullName;
    readonly string oldFolder = Environment.CurrentDirectory;
    readonly StringBuilder received = new StringBuilder();
    Process strip;

    void StartStrip()
    {
        strip = Process.Start(new ProcessStartInfo("socat", "-u pty,raw,echo=0,link=COM4 -") { WorkingDirectory = folder, RedirectStandardOutput = true });
        strip.OutputDataReceived += (s, e) => { lock (received) received.Append(e.Data + "|"); };
        strip.BeginOutputReadLine();
        // Waits up to 100 × 50 ms = 5 s for socat to create the COM4 link.
        for (int i = 0; i < 100 && !File.Exists(Path.Combine(folder, "COM4")); i++) Thread.Sleep(50);
        Environment.CurrentDirectory = folder;
    }

    string Received(string expected)
    {
        // Polls up to 40 × 50 ms = 2 s for the expected text; a value that never matches, such as
        // none, makes it wait the full 2 s to show that nothing more arrives.
        for (int i = 0; i < 40 && received.ToString() != expected; i++) Thread.Sleep(50);
        lock (received) return received.ToString();
    }

    [Fact]
    public void Strip_PowersOnSendsCommandsAndPowersOff()
    {
        StartStrip();
        var led = Add<ArduinoLedStrip>();
        Frames(1);
        Assert.True(led.isOpen);
        Assert.Equal("p|", Received("p|"));
        led.sendChar('r');
        led.sendChar('B');
        led.enabled = false;
        Assert.Equal("p|r|B|p|", Received("p|r|B|p|"));
        led.sendChar('g');
        Assert.Equal("p|r|B|p|", Received("none"));
    }

    [Fact]
    public void WithNoPort_StartFailsAndNothingIsSent()
    {
        Environment.CurrentDirectory = folder;
        var led = Add<ArduinoLedStrip>();
        Frames(1);
        Assert.False(led.isOpen);
        Assert.Contains(logs, l => l.StartsWith("Error: ") && l.Contains("COM4"));
        led.sendChar('r');
    }

    public override void Dispose()
    {
        Environment.CurrentDirectory = oldFolder;
        // Restores the working directory first, since other tests resolve paths against it, then
        // stops socat if it still runs.
        if (strip != null && !strip.HasExited) strip.Kill();
        base.Dispose();
    }
}
