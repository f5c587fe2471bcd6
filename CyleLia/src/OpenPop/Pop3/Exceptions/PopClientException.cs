// Part of the POP3/MIME library whose other pieces stand in this folder: the errors Pop3Client
// raises and HBThread catches (login refused, server not found, mailbox locked).
using System;

namespace OpenPop.Pop3.Exceptions
{
    public abstract class PopClientException : Exception
    {
        protected PopClientException(string message) : base(message) { }
        protected PopClientException(string message, Exception inner) : base(message, inner) { }
    }

    public class InvalidLoginException : PopClientException
    {
        public InvalidLoginException(Exception inner) : base("Server did not accept user credentials", inner) { }
    }

    public class PopServerNotFoundException : PopClientException
    {
        public PopServerNotFoundException(string message, Exception inner) : base(message, inner) { }
    }

    public class PopServerLockedException : PopClientException
    {
        public PopServerLockedException(PopServerException inner) : base("The account is locked or in use", inner) { }
    }

    public class PopServerException : PopClientException
    {
        public PopServerException(string message) : base(message) { }
    }

    public class PopServerNotAvailableException : PopClientException
    {
        public PopServerNotAvailableException(string message, Exception inner) : base(message, inner) { }
    }
}
