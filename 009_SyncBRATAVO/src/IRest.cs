/*
 * Defines the contracts for REST payloads, requests and responses. IRestRequest gives a caller the
 * method, timeout, headers and URL it needs to send a request.
 */
namespace Sync.BRATAVO
{
    public interface IRestData
    {
        string Content { get; }

        byte[] GetBytes();

        bool HasValue { get; }
    }

    public interface IRestRequest
    {
        string Method { get; }

        int Timeout { get; }

        string Accept { get; }

        string ContentType { get; }

        string EndPoint { get; }

        string RedirectedURL { get; set; }

        bool NeedAcceptLanguage { get; }
    }

    public interface IRestResponse
    {
        string Content { get; }

        bool HasValue { get; }
    }
}
