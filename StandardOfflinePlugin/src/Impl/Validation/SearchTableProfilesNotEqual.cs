/*
 * Exception type for search-table profiles that differ; it adds no data of its own and offers the
 * four usual Exception constructors, including the one used for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace StandardOfflinePlugin.Impl.Validation
{
  public class SearchTableProfilesNotEqual : Exception
  {
    public SearchTableProfilesNotEqual()
    {
    }

    public SearchTableProfilesNotEqual(string message)
      : base(message)
    {
    }

    public SearchTableProfilesNotEqual(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected SearchTableProfilesNotEqual(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }
  }
}
