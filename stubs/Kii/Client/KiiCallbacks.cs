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

    // Hidden behaviour that hands the answers over in its Update; it lives on one DontDestroyOnLoad object.
    // When that object is destroyed (HeadlessEngine.Reset), answers still waiting are dropped with it.
    internal class KiiCallbackPump : MonoBehaviour
    {
        private static KiiCallbackPump pump;
        private static readonly List<Action> pending = new List<Action>();

        internal static void Post(Action callback)
        {
            if (callback == null)
            {
                return;
            }
            if (pump == null)
            {
                if (!ReferenceEquals(pump, null))
                {
                    pending.Clear();
                }
                GameObject host = new GameObject("KiiCallbacks");
                DontDestroyOnLoad(host);
                pump = host.AddComponent<KiiCallbackPump>();
            }
            pending.Add(callback);
        }

        // Answers posted while these run wait for the next frame.
        internal static void RunPending()
        {
            Action[] batch = pending.ToArray();
            pending.Clear();
            foreach (Action callback in batch)
            {
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private void Update()
        {
            RunPending();
        }
    }
}
