/*
 * Sends DCF requests for the license validator through one Framework that is created on first use,
 * kept in _framework and reused by every later request and attempt. Both request methods first
 * check that the DialComService Windows service exists and throw DcfLicenseValidatorException if
 * it does not. They then try up to three times to exchange one message, returning the reply, or
 * null once every attempt has failed. The ICommunicationHandler callbacks given to the Framework
 * do nothing except echo a reply, and Dispose or the finalizer releases the Framework.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using Landeno.Communication.Net;
using Microsoft.Extensions.Logging;
using DcfFlagTypes = Landeno.Communication.Net.FlagTypes.FlagTypes;

namespace Landeno.DCF.LicenseValidator
{
  internal class DcfConnector : ICommunicationHandler, IDisposable
  {
    /// <summary>
    /// Built on the first attempt and shared by both request methods; if the constructor throws it
    /// stays null, so the next attempt builds it again.
    /// </summary>
    private Framework? _framework;
    private const string DialComService = "DialComService";

    public void OnConnected(IEnumerable<string> acceptedFlags, Version serverVersion)
    {
    }

    public void OnDisconnected()
    {
    }

    public void OnRejected()
    {
    }

    public void OnMessageReceived(string source, Message message)
    {
    }

    public void OnMessageReceived(string source, Message message, out Message reply)
    {
      // Answers an incoming request by returning the same message unchanged.
      reply = message;
    }

    public string GetName(int langID)
    {
      return string.Empty;
    }

    public string GetDescription(int langID)
    {
      return string.Empty;
    }

    public byte[] GetIcon(int langID)
    {
      return [];
    }

    public byte[] GetLogo(int langID)
    {
      return [];
    }


    internal Message ManufacturerLicence(string name, string manufactuererOpkName, string dcfKey, ILogger logger)
    {
      if (!TryGetService(logger, DialComService, out _))
      {
        throw new DcfLicenseValidatorException("Dcf service is not installed");
      }

      for (var i = 0; i < 3; i++)
      {
        try
        {
          _framework = _framework == null ? new Framework(name, dcfKey, DcfFlagTypes.All, this, true) : _framework;

          // With an empty manufacturer name nothing is sent, so all three passes fall through and
          // the method returns null.
          if (!string.IsNullOrEmpty(manufactuererOpkName))
          {
            Message? message = null;
            // The result of Communicate decides success: message is set by Send inside the
            // callback and is returned only when Communicate reports true.
            if (_framework.Communicate(comm =>
            {
              var msg = new Message(MessageTypes.ManufFeaturesRequest);
              msg.AddPart("ManufName", manufactuererOpkName, 0);
              comm.Send(msg, out message);
            }))
            {
              return message!;
            }
            else
            {
              // i starts at zero, so the three warnings read attempts 0, 1 and 2.
              logger.LogWarning($"Attempt nr. {i} to get an answer from the DcfConnection failed.");
            }
          }
        }
        catch (Exception ex)
        {
          // Any exception, including one from the Framework constructor, is logged and the loop
          // goes on to the next attempt.
          logger.LogError(ex, "Can´t get an answer from the DcfConnection.");
        }
      }
      logger.LogError("DCF communication failed");
      return null;
    }

    internal Message RequestValidManufs(string name, string dcfKey, ILogger logger)
    {
      if (!TryGetService(logger, DialComService, out _))
      {
        throw new DcfLicenseValidatorException("Dcf service is not installed");
      }

      for (var i = 0; i < 3; i++)
      {
        try
        {
          _framework = _framework == null ? new Framework(name, dcfKey, DcfFlagTypes.All, this, true) : _framework;
          Message? message = null;
          if (_framework.Communicate(comm =>
          {
            var msg = new Message(MessageTypes.ValidManufsRequest);
            comm.Send(msg, out message);
          }))
          {
            return message!;
          }
          else
          {
            logger.LogWarning($"Attempt nr. {i} to get an answer from the DcfConnection failed.");
          }
        }
        catch (Exception ex)
        {
          logger.LogError(ex, "Can´t get an answer from the DcfConnection.");
        }
      }
      logger.LogError("DCF communication failed");
      return null;
    }

    private bool TryGetService(ILogger logger, string dialComService, out ServiceController comService)
    {
      var services = ServiceController.GetServices();
      // Service names are compared by exact, case-sensitive string equality.
      if (services.All(x => x.ServiceName != dialComService))
      {
        logger.LogCritical(dialComService + " is not installed");
        comService = null;
        return false;
      }

      comService = services.First(x => x.ServiceName == dialComService);

      return true;
    }

    private void ReleaseUnmanagedResources()
    {
      _framework?.Dispose();
    }

    public void Dispose()
    {
      ReleaseUnmanagedResources();
      GC.SuppressFinalize(this);
    }

    ~DcfConnector()
    {
      ReleaseUnmanagedResources();
    }
  }
}
