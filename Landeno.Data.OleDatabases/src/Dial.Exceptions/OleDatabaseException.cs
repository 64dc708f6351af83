using System;

namespace Dial.Exceptions;

/// <summary>
/// Raised by OleDatabaseConnection when the provider cannot open the database file. The provider's
/// exception is kept as InnerException.
/// </summary>
public class OleDatabaseException(string message, Exception innerException) : Exception(message, innerException);
