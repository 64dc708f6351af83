/*
 * Builds a native-backed Message through a fluent interface. Each constructor gives the creator
 * its own Message, either newly created for a type or cloned from an existing one. Every AddPart
 * overload reorders its arguments into the matching Message.AddPart call and wraps the returned
 * MessagePart in a PartCreator. A PartCreator forwards to its part in the same way, so chained
 * calls nest parts under parts. Create hands back the wrapped Message itself, so parts added after
 * Create still appear in it.
 */
using System.Collections.Generic;

namespace Landeno.Communication.Net;

[System.Obsolete]
public class MessageCreator : Interfaces.IMessageCreator, System.IDisposable
{
    private readonly Message _message;

    public MessageCreator(MessageType messageType)
    {
        // Allocates a fresh native message of the given type; the Message finalizer, not this
        // class, calls messageDestroy on it.
        _message = new Message(messageType);
    }

    public MessageCreator(Message message)
    {
        if (message is null)
        {
            System.ArgumentNullException argumentNullException = new(nameof(message));
            throw argumentNullException;
        }
        // Clones through the Message copy constructor, so parts added here never reach the
        // caller's instance.
        _message = new Message(message);
    }

    /// <summary>
    /// Releases nothing: the native message lives until its Message object is finalized, so
    /// disposing the creator leaves a message returned by Create usable.
    /// </summary>
    public void Dispose()
    {
        //If we ever need any action deleted or released it can be done here without
        //changing the interface.
    }

    public Message Create()
    {
        // Returns the same instance on every call, not a copy, so the caller and this creator
        // share one native message.
        return _message;
    }

    #region IMessageCreator
    /// <summary>
    /// Adds a part with no value; unlike Message.AddEmptyPart, this interface has no default for
    /// number and always passes it through.
    /// </summary>
    public Interfaces.IPartCreator AddPart(string name, int number)
    {
        PartCreator x = new(_message.AddEmptyPart(name, number));
        return x;
    }

    /// <summary>
    /// The interface order is name, number, value, while Message takes name, value, number. The
    /// static type of value picks the native add function, so changing a parameter type here
    /// changes which part type is written.
    /// </summary>
    public Interfaces.IPartCreator AddPart(string name, int number, bool value)
    {
        PartCreator x = new(_message.AddPart(name, value, number));
        return x;
    }

    public Interfaces.IPartCreator AddPart(string name, int number, int value)
    {
        PartCreator x = new(_message.AddPart(name, value, number));
        return x;
    }

    public Interfaces.IPartCreator AddPart(string name, int number, uint value)
    {
        PartCreator x = new(_message.AddPart(name, value, number));
        return x;
    }

    public Interfaces.IPartCreator AddPart(string name, int number, long value)
    {
        PartCreator x = new(_message.AddPart(name, value, number));
        return x;
    }

    public Interfaces.IPartCreator AddPart(string name, int number, ulong value)
    {
        PartCreator x = new(_message.AddPart(name, value, number));
        return x;
    }


    public Interfaces.IPartCreator AddPart(string name, int number, double value)
    {
        PartCreator x = new(_message.AddPart(name, value, number));
        return x;
    }

    /// <summary>
    /// Message turns the sequence into an array with ToArray before the native call, so a lazy
    /// sequence is enumerated once, and a null sequence throws ArgumentNullException.
    /// </summary>
    public Interfaces.IPartCreator AddPart(string name, int number, IEnumerable<double> values)
    {
        PartCreator x = new(_message.AddPart(name, values, number));
        return x;
    }

    public Interfaces.IPartCreator AddPart(string name, int number, string value)
    {
        PartCreator x = new(_message.AddPart(name, value, number));
        return x;
    }


    /// <summary>
    /// A null array throws NullReferenceException inside Message.AddPart when it reads
    /// bytes.Length, before the native call.
    /// </summary>
    public Interfaces.IPartCreator AddPart(string name, int number, byte[] value)
    {
        PartCreator x = new(_message.AddPart(name, value, number));
        return x;
    }

    /// <summary>
    /// Asks the native message directly rather than scanning the cached Parts list.
    /// </summary>
    public bool HasPart(string name)
    {
        return _message.HasPart(name);
    }

    public bool HasPart(int number)
    {
        return _message.HasPart(number);
    }

    public bool HasPart(string name, int number)
    {
        return _message.HasPart(name, number);
    }
    #endregion

    /// <summary>   A part creator. </summary>
    private class PartCreator : Interfaces.IPartCreator
    {
        /// <summary>
        /// Every call below targets this part; each AddPart returns a new PartCreator around the
        /// child it just added, so a chain descends one level per call.
        /// </summary>
        private readonly MessagePart _part;
        public PartCreator(MessagePart part)
        {
            _part = part;
        }

        public Interfaces.IPartCreator AddPart(string name, int number)
        {
            return new MessageCreator.PartCreator(_part.AddEmptyPart(name, number));
        }

        public Interfaces.IPartCreator AddPart(string name, int number, bool value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }

        public Interfaces.IPartCreator AddPart(string name, int number, int value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }


        public Interfaces.IPartCreator AddPart(string name, int number, uint value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }

        public Interfaces.IPartCreator AddPart(string name, int number, long value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }

        public Interfaces.IPartCreator AddPart(string name, int number, ulong value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }

        public Interfaces.IPartCreator AddPart(string name, int number, double value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }

        public Interfaces.IPartCreator AddPart(string name, int number, IEnumerable<double> value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }

        public Interfaces.IPartCreator AddPart(string name, int number, string value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }


        public Interfaces.IPartCreator AddPart(string name, int number, byte[] value)
        {
            return new MessageCreator.PartCreator(_part.AddPart(name, value, number));
        }

        public bool HasPart(string name)
        {
            return _part.HasPart(name);
        }

        public bool HasPart(int number)
        {
            return _part.HasPart(number);
        }

        public bool HasPart(string name, int number)
        {
            return _part.HasPart(name, number);
        }
    }
}
