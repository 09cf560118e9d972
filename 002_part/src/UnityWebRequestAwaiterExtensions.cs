/*
 * Lets a UnityWebRequestAsyncOperation be awaited directly: its completed event resolves a
 * TaskCompletionSource, so await returns the request on success or throws an exception carrying
 * the request's error text.
 */
using UnityEngine.Networking;
using System.Runtime.CompilerServices;

public static class UnityWebRequestAwaiterExtensions
{
    public static TaskAwaiter<UnityWebRequest> GetAwaiter(this UnityWebRequestAsyncOperation asyncOp)
    {
        var tcs = new System.Threading.Tasks.TaskCompletionSource<UnityWebRequest>();
        asyncOp.completed += (obj) =>
        {
            if (asyncOp.webRequest.result == UnityWebRequest.Result.Success)
                tcs.SetResult(asyncOp.webRequest);
            else
                tcs.SetException(new System.Exception(asyncOp.webRequest.error));
        };
        return ((System.Threading.Tasks.Task<UnityWebRequest>)tcs.Task).GetAwaiter();
    }
}
