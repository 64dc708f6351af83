/*
 * A test HTTP server on the loopback address that answers GET paths with stored BinaryFormatter
 * bytes. A background thread serves requests until Dispose closes the listener. Catalogue creates
 * a catalogue database with a given DBTimestamp, and Check runs a detector's check and collects
 * its reports.
 */
using System.Collections.Concurrent;
using System.Data.OleDb;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using Landeno.Catalogues.UpdateDetection;
using Landeno.Data.OleDatabases;

namespace Landeno.Tests.UpdateDetection;

/// <summary>Serves files from memory on 127.0.0.1; any other path answers 404.</summary>
public sealed class IndexServer : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

	public IndexServer()
	{
		// Binding port 0 lets the OS pick a free port; the probe is stopped so that HttpListener
		// can take that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Uri = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		_listener.Prefixes.Add(Uri);
		_listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public string Uri { get; }

	public void Add(string path, object content)
	{
		using var stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, content);
		// Adding the same path again replaces its content.
		_files[path] = stream.ToArray();
	}

	private void Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			// GetContext throws once Dispose closes the listener, which ends the thread.
			try { context = _listener.GetContext(); }
			catch (Exception) { return; }
			// Only the path is matched, so a query string is ignored.
			if (_files.TryGetValue(context.Request.Url.AbsolutePath, out var body))
				context.Response.OutputStream.Write(body, 0, body.Length);
			else
				context.Response.StatusCode = 404;
			// Closing sends the response, with body or 404, to the client.
			context.Response.Close();
		}
	}

	public void Dispose() => _listener.Close();

	/// <summary>A catalogue database whose _DatabaseStatus holds the given DBTimestamp.</summary>
	public static string Catalogue(long timestamp)
	{
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxb");
		CatalogueDatabaseTemplate.CreateDatabase(path);
		using var access = new OleDatabaseAccess(path);
		access.OpenDBConnection();
		var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
		{
			new OleDatabaseCommandParameter("Property:", OleDbType.VarChar, "DBTimestamp"),
			new OleDatabaseCommandParameter("Value:", OleDbType.VarChar, timestamp.ToString())
		};
		// The timestamp is stored as text in the Value column.
		access.ExecuteDBNonQuery("INSERT INTO _DatabaseStatus ([Property], [Value]) VALUES ([Property:], [Value:])", parameters, false);
		access.CloseDBConnection();
		return path;
	}

	/// <summary>Starts the check and returns what the detector reported within the given time after its first report.</summary>
	public static List<bool?> Check(IUpdateDetector detector, int settleMilliseconds = 1000)
	{
		// Reports can come from other threads; the blocking collection queues them for this
		// thread.
		var reports = new BlockingCollection<bool?>();
		detector.IsUpdateAvailable += reports.Add;
		detector.CheckForDatabaseUpdate();
		var result = new List<bool?>();
		// Waits up to 45 s for a first report and returns an empty list if none comes. It then
		// waits settleMilliseconds and takes whatever has arrived; with 0, only reports already
		// queued are taken.
		if (reports.TryTake(out var first, TimeSpan.FromSeconds(45)))
		{
			result.Add(first);
			Thread.Sleep(settleMilliseconds);
			while (reports.TryTake(out var next)) result.Add(next);
		}
		detector.AbortUpdateCheck();
		return result;
	}
}
