/*
 * Answers license questions about a manufacturer by asking DCF, through one DcfConnector owned by
 * this instance, for that manufacturer's features or for the list of valid manufacturers, then
 * searching the reply for named parts. Each public check makes its own round trip, and
 * IsManufacturerValid may make two. The key name, DCF key and logger given to the constructor are
 * passed unchanged with every request.
 */
using Landeno.Communication.Net;

using Microsoft.Extensions.Logging;
using System;


namespace Landeno.DCF.LicenseValidator
{
  public class DcfLicenseValidator : IDcfLicenseValidator, IDisposable
  {
    private readonly string _dcfKey;
    private readonly string _keyName;
    private readonly ILogger _logger;

    private readonly DcfConnector _dcfConnector = new();

    public DcfLicenseValidator(string keyName, string dcfKey, ILogger logger)
    {
      _keyName = keyName;
      _dcfKey = dcfKey;
      _logger = logger;
    }

    public bool IsManufacturerValid(string manufacturerOpkName)
    {
      // True if either flag is found or if DCF gave no reply after all attempts; an empty name or
      // a missing DialComService gives false.
      return MessageContainsValueOrServiceNotAvailable(manufacturerOpkName, "OfferLuminaire")
          || MessageContainsValueOrServiceNotAvailable(manufacturerOpkName, "OfferLamp");
    }

    public bool LicenseContainsOfferLuminaireOrOfferLamp(string manufacturerOpkName)
    {
      return MessageContainsValue(manufacturerOpkName, "OfferLuminaire")
          || MessageContainsValue(manufacturerOpkName, "OfferLamp");
    }

    public bool LicenseContainsUldExport(string manufacturerOpkName)
    {
      return MessageContainsValue(manufacturerOpkName, "OfferUld");
    }

    public bool LicenseContainsIsPremium(string manufacturerOpkName)
    {
      return MessageContainsValue(manufacturerOpkName, "IsPremium");
    }

    /// <summary>
    /// Matches the same IsPremium flag as LicenseContainsIsPremium, so both give the same answer
    /// for the same reply.
    /// </summary>
    public bool LicenseContainsIsGold(string manufacturerOpkName)
    {
      return MessageContainsValue(manufacturerOpkName, "IsPremium");
    }

    public bool LicenseContainsIsSilver(string manufacturerOpkName)
    {
      return MessageContainsValue(manufacturerOpkName, "IsStandard");
    }

    public bool LicenseContainsIsBronze(string manufacturerOpkName)
    {
      return MessageContainsValue(manufacturerOpkName, "IsBasic");
    }

    /// <summary>
    /// Returns false for an empty name, a missing service or no reply; otherwise true when any Flag
    /// sub-part of a ManufName part contains value, ignoring case. This is a substring test, so
    /// value "OfferLamp" also matches a flag "OfferLampXyz".
    /// </summary>
    private bool MessageContainsValue(string manufacturerOpkName, string value)
    {
      if (string.IsNullOrEmpty(manufacturerOpkName))
      {
        return false;
      }

      Message? message;
      try
      {
        message = GetMessageFromManufacturer(manufacturerOpkName);
      }
      catch (DcfLicenseValidatorException)
      {
        return false;
      }

      if (message is null)
      {
        return false;
      }

      foreach (var part in message.Parts)
      {
        if (part.Name == "ManufName")
        {
          foreach (var message2 in part.Parts)
          {
            if (message2.Name == "Flag" && message2.String().ToLower().Contains(value.ToLower()))
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Same search as MessageContainsValue, except that a null reply, meaning all three DCF
    /// attempts failed, counts as true.
    /// </summary>
    private bool MessageContainsValueOrServiceNotAvailable(string manufacturerOpkName, string value)
    {
      if (string.IsNullOrEmpty(manufacturerOpkName))
      {
        return false;
      }

      Message? message;
      try
      {
        message = GetMessageFromManufacturer(manufacturerOpkName);
      }
      catch (DcfLicenseValidatorException)
      {
        return false;
      }

      if (message is null)
      {
        return true;
      }

      foreach (var part in message.Parts)
      {
        if (part.Name == "ManufName")
        {
          foreach (var message2 in part.Parts)
          {
            if (message2.Name == "Flag" && message2.String().ToLower().Contains(value.ToLower()))
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    private Message? GetMessageFromManufacturer(string manufacturerOpkName)
    {
      return _dcfConnector.ManufacturerLicence(_keyName, manufacturerOpkName, _dcfKey, _logger);
    }

    public bool LicenseContainsCountry(string manufOpkName, string countryCode)
    {
      // No try block here, so a missing DialComService reaches the caller as
      // DcfLicenseValidatorException, while a null reply after three failed attempts counts as
      // licensed.
      var message = _dcfConnector.RequestValidManufs(_keyName, _dcfKey, _logger);

      if (message is null)
      {
        return true;
      }

      var manufName = GetMessagePartForManufacturer(message, manufOpkName);

      if (manufName is not null)
      {
        foreach (var message2 in manufName.Parts)
        {
          // countryCode is matched as a case-insensitive substring of each licensecountries value,
          // so "de" matches a value containing "DE".
          if (message2.Name == "licensecountries" && message2.String().ToLower().Contains(countryCode.ToLower()))
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Returns the first top-level part with a child named name whose text equals manufOpkName,
    /// ignoring case, or null when none matches.
    /// </summary>
    private MessagePart GetMessagePartForManufacturer(Message message, string manufOpkName)
    {
      foreach (var part in message.Parts)
      {
        foreach (var message2 in part.Parts)
        {
          if (message2.Name == "name" && message2.String().ToLower().Equals(manufOpkName.ToLower()))
          {
            return part;
          }
        }
      }

      return null;
    }

    private void ReleaseUnmanagedResources()
    {
      _dcfConnector.OnDisconnected();
    }

    public void Dispose()
    {
      ReleaseUnmanagedResources();
      GC.SuppressFinalize(this);
    }

    ~DcfLicenseValidator()
    {
      ReleaseUnmanagedResources();
    }
  }
}
