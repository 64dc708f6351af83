// Stands in for the client of the remote log service that the offline catalogue reports its fatal
// errors to (ApiLoggerFactory(manufacturer, application, setup GUID, version)). The service is
// outside this tree, so the loggers it makes send nowhere: every entry is dropped.
using System;
using Landeno.Infrastructure.Logging.Impl;

namespace Landeno.Infrastructure.Logging.RemoteLogging
{
    public class ApiLoggerFactory : AbstractLoggerFactory
    {
        public ApiLoggerFactory(string manufacturer, string application, Guid setupGuid, Version version)
        {
        }

        public override ILogger Create(string name)
        {
            return new DevNullLogger(name);
        }
    }
}
