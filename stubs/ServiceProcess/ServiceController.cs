// Stands in for System.ServiceProcess.ServiceController, whose Mono version throws
// NotImplementedException off Windows (GetServices included). Here the installed services are the
// service stand-ins of stubs/: a service counts as installed when its stand-in library lies beside
// this assembly, where Mono loads it from.
using System;
using System.IO;
using System.Linq;

namespace System.ServiceProcess
{
  public class ServiceController : IDisposable
  {
    // DialComService is played by stubs/DialCommunication inside libDialCommunication.so.
    private static readonly (string Service, string Library)[] StandIns = { ("DialComService", "libDialCommunication.so") };

    private ServiceController(string serviceName)
    {
      ServiceName = serviceName;
    }

    public string ServiceName { get; }

    public static ServiceController[] GetServices()
    {
      var folder = Path.GetDirectoryName(typeof(ServiceController).Assembly.Location);
      return StandIns.Where(s => File.Exists(Path.Combine(folder, s.Library))).Select(s => new ServiceController(s.Service)).ToArray();
    }

    public void Dispose()
    {
    }
  }
}
