using System;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


namespace OpenPOP.POP3
{
    /// <summary>
    /// This exception is for when a connection to a POP3 server cannot be made
    /// </summary>
    public class PopServerNotAvailableException : Exception
    { public PopServerNotAvailableException() { } }

    /// <summary>
    /// This exception is for when an invalid a POP3 server is specified in the connect function
    /// </summary>
    public class PopServerNotFoundException : Exception
    { public PopServerNotFoundException() { } }

    /// <summary>
    /// This exception is for when an attachment is not encoded with Base 64
    /// </summary>
    public class AttachmentEncodingNotSupportedException : Exception
    { public AttachmentEncodingNotSupportedException() { } }

    /// <summary>
    /// This exception is for when the username specified is not accepted
    /// </summary>
    public class InvalidLoginException : Exception
    { public InvalidLoginException() { } }

    /// <summary>
    /// This exception is for when the password specified is not accepted
    /// </summary>
    public class InvalidPasswordException : Exception
    { public InvalidPasswordException() { } }

    /// <summary>
    /// This exception is for when both the password and the username is not accepted
    /// </summary>
    public class InvalidLoginOrPasswordException : Exception
    { public InvalidLoginOrPasswordException() { } }

    /// <summary>
    /// This exception is for when the POP3 server cannot lock the mailbox
    /// This could mean that several clients tries to access the same mailbox
    /// </summary>
    public class PopServerLockException : Exception
    { public PopServerLockException() { } }
}
