// Stand-in for the Kii client's KiiBucket: an app bucket (Kii.Bucket) or a user's bucket (KiiUser.Bucket).
namespace KiiCorp.Cloud.Storage
{
    public class KiiBucket
    {
        internal KiiBucket(string path)
        {
            Path = path;
        }

        internal string Path { get; private set; }

        public KiiObject NewKiiObject(string objectId)
        {
            return new KiiObject(Path, objectId);
        }

        /// <summary>
        /// This stub's Query and Count answer from the in-process store and never check the
        /// network, whereas the real client's calls go to the service and fail with an error when
        /// the device is offline.
        /// </summary>
        public void Query(KiiQuery query, KiiQueryCallback<KiiObject> callback)
        {
            KiiQueryResult<KiiObject> result;
            lock (KiiStore.Gate)
            {
                result = new KiiQueryResult<KiiObject>(query.Run(Path));
            }
            KiiCallbackPump.Post(delegate { callback(result, null); });
        }

        public int Count()
        {
            return CountNow(new KiiQuery());
        }

        public void Count(KiiCountCallback callback)
        {
            Count(new KiiQuery(), callback);
        }

        public void Count(KiiQuery query, KiiCountCallback callback)
        {
            int count = CountNow(query);
            KiiCallbackPump.Post(delegate { callback(this, query, count, null); });
        }

        private int CountNow(KiiQuery query)
        {
            lock (KiiStore.Gate)
            {
                return query.Run(Path).Count;
            }
        }
    }
}
