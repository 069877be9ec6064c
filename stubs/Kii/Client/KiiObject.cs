// Stand-in for the Kii client's KiiObject: one object of a bucket (fields, Uri, save / refresh / delete, body download).
using System;
using System.IO;
using Nodes = System.Text.Json.Nodes;
using JsonOrg;

namespace KiiCorp.Cloud.Storage
{
    public class KiiObject
    {
        private const float OfflineTimeout = 3f;

        private Nodes.JsonObject fields = new Nodes.JsonObject();
        private long modified = -1;

        internal KiiObject(string bucketPath, string id)
        {
            BucketPath = bucketPath;
            Id = id;
        }

        internal string BucketPath { get; private set; }
        internal string Id { get; private set; }

        public Uri Uri
        {
            get { return new Uri("kiicloud://" + BucketPath + "/objects/" + Id); }
        }

        public object this[string key]
        {
            set { fields[key] = JsonObject.ToNode(value); }
        }

        // kiicloud://buckets/<name>/objects/<id> or kiicloud://users/<user id>/buckets/<name>/objects/<id>.
        public static KiiObject CreateByUri(Uri uri)
        {
            string text = uri.ToString();
            int mark = text.LastIndexOf("/objects/", StringComparison.Ordinal);
            if (!text.StartsWith("kiicloud://", StringComparison.OrdinalIgnoreCase) || mark < 0)
            {
                throw new ArgumentException("Not a Kii object URI: " + text);
            }
            return new KiiObject(text.Substring(11, mark - 11), text.Substring(mark + 9));
        }

        public bool Has(string key)
        {
            return fields.ContainsKey(key);
        }

        public string GetString(string key)
        {
            return JsonObject.AsString(Field(key));
        }

        public int GetInt(string key)
        {
            return (int)GetDouble(key);
        }

        public double GetDouble(string key)
        {
            double value;
            if (!JsonObject.TryNumber(Field(key), out value))
            {
                throw new InvalidCastException("Field " + key + " of " + Uri + " is not a number.");
            }
            return value;
        }

        public bool GetBoolean(string key)
        {
            Nodes.JsonNode node = Field(key);
            bool value;
            if (!bool.TryParse(JsonObject.AsString(node), out value))
            {
                throw new InvalidCastException("Field " + key + " of " + Uri + " is not a Boolean.");
            }
            return value;
        }

        // overwrite false: refused (ConflictException) when the stored object changed since this one last read or wrote it.
        public void SaveAllFields(bool overwrite, KiiObjectCallback callback)
        {
            if (Offline(callback))
            {
                return;
            }
            Exception error = null;
            lock (KiiStore.Gate)
            {
                Nodes.JsonObject stored = KiiStore.GetObject(BucketPath, Id);
                if (!overwrite && stored != null && (long)stored["modified"] != modified)
                {
                    error = new ConflictException("OBJECT_VERSION_IS_STALE: " + Uri);
                }
                else
                {
                    string id;
                    modified = (long)KiiStore.PutObject(BucketPath, Id, fields, out id)["modified"];
                }
            }
            Answer(callback, error);
        }

        public void Refresh(KiiObjectCallback callback)
        {
            if (Offline(callback))
            {
                return;
            }
            Exception error = null;
            lock (KiiStore.Gate)
            {
                Nodes.JsonObject stored = KiiStore.GetObject(BucketPath, Id);
                if (stored == null)
                {
                    error = new NotFoundException("OBJECT_NOT_FOUND: " + Uri);
                }
                else
                {
                    Load(stored);
                }
            }
            Answer(callback, error);
        }

        /// <summary>
        /// Unlike SaveAllFields and Refresh in this stub, Delete answers from the store even
        /// without the network, whereas the real client's delete is a request to the service and
        /// fails when the device is offline.
        /// </summary>
        public void Delete(KiiObjectCallback callback)
        {
            Exception error = null;
            lock (KiiStore.Gate)
            {
                if (!KiiStore.DeleteObject(BucketPath, Id))
                {
                    error = new NotFoundException("OBJECT_NOT_FOUND: " + Uri);
                }
            }
            Answer(callback, error);
        }

        // The body is kept base64 in the stored object ("body"); it is written into the given stream.
        public void DownloadBody(Stream outputStream, KiiObjectBodyDownloadCallback callback, KiiObjectBodyProgressCallback progressCallback)
        {
            // This stub also skips the network check here: the body is written into the stream at
            // once even when offline, whereas the real client's download needs the service.
            Exception error = null;
            byte[] body = null;
            lock (KiiStore.Gate)
            {
                Nodes.JsonObject stored = KiiStore.GetObject(BucketPath, Id);
                if (stored == null || stored["body"] == null)
                {
                    error = new NotFoundException((stored == null ? "OBJECT_NOT_FOUND: " : "OBJECT_BODY_NOT_FOUND: ") + Uri);
                }
                else
                {
                    body = Convert.FromBase64String((string)stored["body"]);
                }
            }
            if (body != null)
            {
                outputStream.Write(body, 0, body.Length);
            }
            KiiCallbackPump.Post(delegate
            {
                if (error == null && progressCallback != null)
                {
                    progressCallback(this, 1f);
                }
                callback(this, outputStream, error);
            });
        }

        internal void Load(Nodes.JsonObject stored)
        {
            fields = (Nodes.JsonObject)stored["fields"].DeepClone();
            modified = (long)stored["modified"];
        }

        private Nodes.JsonNode Field(string key)
        {
            Nodes.JsonNode node;
            if (!fields.TryGetPropertyValue(key, out node))
            {
                throw new ArgumentException("Field " + key + " is not in " + Uri + ".");
            }
            return node;
        }

        // Without the network a save or a read fails (the callback gets the error), as with the real client, once
        // the device gives up on the request: OfflineTimeout seconds later, well after a window's closing tween.
        private bool Offline(KiiObjectCallback callback)
        {
            if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
            {
                return false;
            }
            Exception error = new CloudException(0, "network unreachable: " + Uri);
            if (callback != null)
            {
                KiiCallbackPump.PostAfter(OfflineTimeout, delegate { callback(this, error); });
            }
            return true;
        }

        private void Answer(KiiObjectCallback callback, Exception error)
        {
            if (callback != null)
            {
                KiiCallbackPump.Post(delegate { callback(this, error); });
            }
        }
    }
}
