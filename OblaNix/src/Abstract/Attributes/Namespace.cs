namespace OblaNix.Abstract.Attributes
{
    // Declares the namespace that TalsalioDescr imports; the attributes themselves are kept as a
    // string dictionary in CompoundBase.
}
