namespace HTTPModule
{
    /// <summary>
    /// Mapped onto the library's states through NDHttpManager.States.
    /// </summary>
    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }
}
