/*
 * Exercises the logging factories: console, composite, level-filtered, plain and asynchronous file
 * loggers, and the log4net file logger. Each sink is checked for the line format it writes.
 * Console output is captured by swapping Console.Out, and file sinks are polled through
 * WaitForText because some writers finish on another thread.
 */
using Landeno.Infrastructure.Logging;
using Landeno.Infrastructure.Logging.Impl;
using Landeno.Infrastructure.Logging.Log4Net;
using Xunit;

namespace Landeno.Tests;

public class LoggingTests
{
	private static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");

	/// <summary>
	/// Polls up to 100 times, 50 ms apart (about five seconds), until the file holds the text. It
	/// then returns whatever the file contains, or an empty string if the file never appeared, so
	/// the assertion that follows reports the real content.
	/// </summary>
	private static string WaitForText(string path, string text)
	{
		for (var i = 0; i < 100; i++)
		{
			if (File.Exists(path) && File.ReadAllText(path).Contains(text)) break;
			Thread.Sleep(50);
		}
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}

	[Fact]
	public void J62_ConsoleCompositeAndLevelFilters()
	{
		var console = new StringWriter();
		var previous = Console.Out;
		// Console.Out is swapped only while the factory is constructed and is restored right
		// after. The captured writer still receives the log lines, so the console logger keeps the
		// writer that was current when it was created.
		Console.SetOut(console);
		ILoggerFactory consoleFactory;
		try { consoleFactory = new ConsoleLoggerFactory(); }
		finally { Console.SetOut(previous); }

		var exact = new StringWriter();
		var upTo = new StringWriter();
		var factory = new CompositeLoggerFactory(new ILoggerFactory[]
		{
			consoleFactory,
			new ExplicitLogLevelFactory(new TextLoggerFactory(exact), LogLevel.Warn),
			new LogLevelFilterFactory(new TextLoggerFactory(upTo), LogLevel.Warn)
		});
		var logger = factory.Create("Db");

		logger.Warnf("disk {0}", 90);
		logger.Error("failed");
		logger.Info("started");

		Assert.Contains(":[Warn]:[Db]:: disk 90", console.ToString());
		Assert.Contains("started", console.ToString());
		// ExplicitLogLevelFactory passes Warn alone, so Error is missing from its sink.
		// LogLevelFilterFactory passes Warn and the higher Error but drops Info.
		Assert.Contains("disk 90", exact.ToString());
		Assert.DoesNotContain("failed", exact.ToString());
		Assert.Contains("failed", upTo.ToString());
		Assert.DoesNotContain("started", upTo.ToString());
	}

	[Fact]
	public void J62_FileAndAsyncLoggersWriteTheirFiles()
	{
		var file = TempFile();
		new SimpleTextLoggerFactory(file).CreateForType<LoggingTests>().Error(new InvalidOperationException("boom"), "save");
		var text = File.ReadAllText(file);
		Assert.Contains(":[Error]:[LoggingTests]:: save", text);
		Assert.Contains("boom", text);

		var asyncFile = TempFile();
		new AsyncLoggerTextFactory(asyncFile).Create("Import").Fatalf("{0} lines", 3);
		Assert.Contains(":Import:Fatal:3 lines:", WaitForText(asyncFile, "3 lines"));
	}

	[Fact]
	public void J62_Log4NetFileLogger()
	{
		var factory = new Log4NetFileLoggerFactory();
		Assert.Throws<InvalidOperationException>(() => factory.Create("NoPath"));

		var file = TempFile();
		var logger = factory.Create("Export", file);
		logger.Warn("written through log4net");
		Assert.Contains("WARN  [Export] - written through log4net", WaitForText(file, "log4net"));
	}
}
