namespace UnifiedLuminaireDataTools.Abstract.Exceptions;

/// <summary>
/// A storage holds an item its owner does not know.
/// </summary>
public class UnknownStorageItemException(string message) : Exception(message);

/// <summary>
/// A method was called in a state that does not allow it.
/// </summary>
public class InvalidStateException(string message) : Exception(message);
