// The readers and writers the items take are the OblaNix ones, which carry the ULD string, enum,
// Guid and vector extensions of OblaNix.Extensions.
global using BinaryReader = OblaNix.Impl.System.BinaryReader;
global using BinaryWriter = OblaNix.Impl.System.BinaryWriter;
