/*
 * Starts a TimedNotifyer that polls a RalnerenWatcher every 50 ms. It checks the notifier reports
 * NotExisting, then Connected once a process named RalneRen runs, then NotExisting after that
 * process is killed.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using Landeno.Catalogues.PeripheryObserver;
using Landeno.Catalogues.PeripheryObserver.PeripheryWatchers;
using Xunit;

namespace Landeno.Tests.Plugin;

public class PeripheryTests
{
	[Fact]
	public void J58_SendToRalnerenFollowsTheRunningHost()
	{
		var states = new BlockingCollection<PeripheryState>();
		var notifier = new TimedNotifyer { IntervalMilliSeconds = 50 };
		notifier.SetPeripheryWatcher(new RalnerenWatcher());
		notifier.PeripheryChanged += (sender, args) => states.Add(args.PeripheryState);
		notifier.Start();
		// Waits up to ten seconds for the next state. A timeout yields Error, so the assertion
		// fails on a visible state instead of hanging.
		PeripheryState Next() => states.TryTake(out var state, 10000) ? state : PeripheryState.Error;

		Assert.Equal(PeripheryState.NotExisting, Next());
		// A program running under the host's process name.
		var host = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "RalneRen");
		Directory.CreateDirectory(Path.GetDirectoryName(host));
		File.Copy("/bin/sleep", host);
		using var process = Process.Start(host, "30");
		Assert.Equal(PeripheryState.Connected, Next());
		process.Kill();
		Assert.Equal(PeripheryState.NotExisting, Next());
	}
}
