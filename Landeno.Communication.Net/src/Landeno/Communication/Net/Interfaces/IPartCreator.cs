using System.Collections.Generic;

namespace Landeno.Communication.Net.Interfaces;

/// <summary> Adds parts under a message or a part; each AddPart gives the creator of the new part. </summary>
public interface IPartCreator
{
    IPartCreator AddPart(string name, int number);
    IPartCreator AddPart(string name, int number, bool value);
    IPartCreator AddPart(string name, int number, int value);
    IPartCreator AddPart(string name, int number, uint value);
    IPartCreator AddPart(string name, int number, long value);
    IPartCreator AddPart(string name, int number, ulong value);
    IPartCreator AddPart(string name, int number, double value);
    IPartCreator AddPart(string name, int number, IEnumerable<double> values);
    IPartCreator AddPart(string name, int number, string value);
    IPartCreator AddPart(string name, int number, byte[] value);
    bool HasPart(string name);
    bool HasPart(int number);
    bool HasPart(string name, int number);
}
