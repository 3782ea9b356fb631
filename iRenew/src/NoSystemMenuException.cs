using System;

/// <summary>
/// This exception is to be thrown when a system menu cannot be found (often due to 
/// the absence of an active window).
/// </summary>
public class NoSystemMenuException : Exception
{
    /// <summary>
    /// Constructor
    /// </summary>
    public NoSystemMenuException()
    { }

}
