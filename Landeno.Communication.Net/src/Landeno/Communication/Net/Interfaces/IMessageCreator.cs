namespace Landeno.Communication.Net.Interfaces;

/// <summary> Builds a message part by part (see MessageCreator). </summary>
public interface IMessageCreator : IPartCreator
{
    Message Create();
}
