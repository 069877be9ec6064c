// Stand-in for the Kii client's callback types, and for how its async calls answer: the call is done at once,
// and its callback comes on the main thread at the next frame (as the real client answers after the network
// round trip), so code that goes on after starting a call runs before the answer, as it does with the real client.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace KiiCorp.Cloud.Storage
{
    public delegate void KiiUserCallback(KiiUser user, Exception e);

    public delegate void KiiObjectCallback(KiiObject obj, Exception e);

    public delegate void KiiObjectBodyDownloadCallback(KiiObject obj, Stream outputStream, Exception e);

    public delegate void KiiObjectBodyProgressCallback(KiiObject obj, float progress);

    public delegate void KiiQueryCallback<T>(KiiQueryResult<T> result, Exception e);

    public delegate void KiiCountCallback(KiiBucket bucket, KiiQuery query, int count, Exception e);

    public delegate void KiiServerCodeEntryCallback(KiiServerCodeEntry entry, KiiServerCodeEntryArgument argument, KiiServerCodeExecResult result, Exception e);

    // Hands the answers over at the next frame (the engine's HeadlessEngine.AtNextFrame); answers still waiting
    // when the engine is reset are dropped.
    internal static class KiiCallbackPump
    {
        internal static void Post(Action callback)
        {
            if (callback != null)
            {
                HeadlessEngine.AtNextFrame(callback);
            }
        }

        // Hands the answer over at the first frame once the given seconds of the engine's time have passed.
        internal static void PostAfter(float seconds, Action callback)
        {
            float due = Time.realtimeSinceStartup + seconds;
            Action wait = null;
            wait = delegate
            {
                if (Time.realtimeSinceStartup < due)
                {
                    HeadlessEngine.AtNextFrame(wait);
                }
                else
                {
                    callback();
                }
            };
            HeadlessEngine.AtNextFrame(wait);
        }
    }
}
