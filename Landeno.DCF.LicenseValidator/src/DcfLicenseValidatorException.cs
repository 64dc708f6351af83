/*
 * Signals that the DCF license check cannot run. DcfConnector throws it when the DialComService
 * Windows service is not installed, and the flag checks in DcfLicenseValidator catch it and return
 * false.
 */
using System;
using System.Runtime.Serialization;

namespace Landeno.DCF.LicenseValidator
{
  [Serializable]
  public class DcfLicenseValidatorException : Exception
  {
    public DcfLicenseValidatorException()
    {
    }

    public DcfLicenseValidatorException(string message) : base(message)
    {
    }

    public DcfLicenseValidatorException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Kept only for formatter-based deserialization.
    /// </summary>
    [Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
    protected DcfLicenseValidatorException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
  }
}
