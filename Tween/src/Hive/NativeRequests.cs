/*
 * Keeps pending native requests keyed by their integer id and matches each JSON reply string back
 * to the request that sent it. Callers Add a request before the native side answers.
 * ParseJsonResponse reads "requestId" from the reply, and on a match removes that request from the
 * dictionary and hands it out, so a reply completes its request at most once. Remove and Clear
 * drop requests that get no reply.
 */
using System.Collections.Generic; //for Dictionary

namespace Hive
{
    internal abstract class NativeRequest
    {
        public readonly int RequestId;
        public NativeRequest(int reqId)
        {
            RequestId = reqId;
        }
    }

    internal class NativeRequestsDispatcher<T> where T : NativeRequest
    {
        Dictionary<int, T> _requests = new Dictionary<int, T>();

        public NativeRequestsDispatcher() { }

        public void Add(T req)
        {
            if (req != null)
            {
                // Dictionary.Add throws ArgumentException when a request with the same RequestId
                // is already pending; a null request is skipped without error.
                _requests.Add(req.RequestId, req);
            }
        }

        public bool Remove(int reqId)
        {
            return _requests.Remove(reqId);
        }

        public bool Remove(T req)
        {
            if (req == null)
            {
                return false;
            }
            T existing;
            if (!_requests.TryGetValue(req.RequestId, out existing))
            {
                return false;
            }
            _requests.Remove(req.RequestId);
            return true;
        }

        public void Clear()
        {
            _requests.Clear();
        }

        public bool ParseJsonResponse(string msg, out Hive.Json.JsonNode json, out T req)
        {
            req = null;
            json = null;

            if (string.IsNullOrEmpty(msg))
            {
                return false;
            }

            json = Hive.Json.JsonNode.ParseJsonString(msg);
            // A missing "requestId" key yields -1, which fails the >= 0 test, so the method
            // returns false with json still holding the parsed node. Example: the reply
            // {"requestId":3} with request 3 pending returns true and frees that id.
            int requestId = json.OptInt32("requestId", -1);

            if (requestId >= 0 && _requests.TryGetValue(requestId, out req))
            {
                _requests.Remove(requestId);
                return true;
            }

            return false;
        }
    }
}
