namespace WebServiceProxies.API3
{
    /// <summary>
    /// The online tree API's error codes the providers tell apart (in a response's ErrorCode and
    /// in each of its errors' Code): none (0), a failure of the service itself (the one the download
    /// providers retry on a time-out) and an object that doesn't exist (a missing tree answers 5).
    /// </summary>
    public enum ErrorCodes
    {
        Success = 0,
        ObjectNotFound = 5,
        ServiceException = 7
    }
}
