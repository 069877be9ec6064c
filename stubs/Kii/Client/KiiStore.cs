// Stand-in for the Kii Cloud service itself: users and bucket objects kept in one JSON file on this machine
// (folder: env KII_STORE_DIR, else ~/.local/share/headless-unity/kii). Loaded lazily, written after each change,
// read again when the file was changed from outside or KII_STORE_DIR names another folder. Before the file
// exists, the service holds the operator's data from the file env KII_SEED names, if any.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Nodes = System.Text.Json.Nodes;

namespace KiiCorp.Cloud.Storage
{
    internal static class KiiStore
    {
        // Held by every client call and around each server function, so a function sees and writes one state.
        internal static readonly object Gate = new object();

        // Reads and writes counted, for KiiServerCodeExecResult.ExecutedSteps.
        internal static int Operations;

        private static string loadedPath;
        private static DateTime loadedStamp;
        private static Nodes.JsonObject root;

        internal static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("KII_STORE_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "headless-unity", "kii");
                }
                return Path.Combine(dir, "kii-store.json");
            }
        }

        private static Nodes.JsonObject Root
        {
            get
            {
                string path = FilePath;
                DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
                if (root == null || path != loadedPath || stamp != loadedStamp)
                {
                    if (path != loadedPath)
                    {
                        // Another store is another service: nobody is logged in to it yet.
                        KiiUser.CurrentUser = null;
                    }
                    // A service not used yet starts from the operator's data (env KII_SEED names a file in this format).
                    string seed = stamp == DateTime.MinValue ? Environment.GetEnvironmentVariable("KII_SEED") : path;
                    root = string.IsNullOrEmpty(seed) || !File.Exists(seed) ? new Nodes.JsonObject() : (Nodes.JsonObject)Nodes.JsonNode.Parse(File.ReadAllText(seed));
                    loadedPath = path;
                    loadedStamp = stamp;
                }
                Operations++;
                return root;
            }
        }

        internal static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        internal static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonOrg.JsonObject.Write(Root));
            File.Move(temp, path, true);
            loadedStamp = File.GetLastWriteTimeUtc(path);
        }

        private static Nodes.JsonObject Section(Nodes.JsonObject parent, string key, bool create)
        {
            Nodes.JsonObject section = parent[key] as Nodes.JsonObject;
            if (section == null && create)
            {
                section = new Nodes.JsonObject();
                parent[key] = section;
            }
            return section;
        }

        // Users: id -> { username, displayname, email, passwordSalt, passwordHash, fields, created, modified }.

        internal static Nodes.JsonObject GetUser(string id)
        {
            Nodes.JsonObject users = Section(Root, "users", false);
            return users == null || id == null ? null : users[id] as Nodes.JsonObject;
        }

        internal static string FindUser(string key, string value)
        {
            Nodes.JsonObject users = Section(Root, "users", false);
            if (users != null && value != null)
            {
                foreach (KeyValuePair<string, Nodes.JsonNode> user in users)
                {
                    Nodes.JsonNode found = user.Value[key];
                    if (found != null && string.Equals((string)found, value, StringComparison.OrdinalIgnoreCase))
                    {
                        return user.Key;
                    }
                }
            }
            return null;
        }

        internal static string CreateUser(string username, string password, string displayname, Nodes.JsonObject fields)
        {
            if (FindUser("username", username) != null)
            {
                throw new ConflictException("USER_ALREADY_EXISTS: username " + username + " is taken");
            }
            string id = Guid.NewGuid().ToString("N");
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            long now = Now();
            Nodes.JsonObject user = new Nodes.JsonObject();
            user["username"] = username;
            user["displayname"] = displayname;
            user["passwordSalt"] = Convert.ToBase64String(salt);
            user["passwordHash"] = Hash(password, salt);
            user["fields"] = fields ?? new Nodes.JsonObject();
            user["created"] = now;
            user["modified"] = now;
            Section(Root, "users", true)[id] = user;
            Save();
            return id;
        }

        internal static bool CheckPassword(Nodes.JsonObject user, string password)
        {
            byte[] salt = Convert.FromBase64String((string)user["passwordSalt"]);
            return password != null && Hash(password, salt) == (string)user["passwordHash"];
        }

        private static string Hash(string password, byte[] salt)
        {
            return Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, 10000, HashAlgorithmName.SHA256, 32));
        }

        // Buckets: path ("buckets/<name>" or "users/<id>/buckets/<name>") -> object id -> { fields, created, modified, body }.

        internal static string AppBucket(string name)
        {
            return "buckets/" + name;
        }

        internal static string UserBucket(string userId, string name)
        {
            return "users/" + userId + "/buckets/" + name;
        }

        internal static Nodes.JsonObject GetObject(string bucketPath, string id)
        {
            Nodes.JsonObject bucket = Section(Section(Root, "buckets", true), bucketPath, false);
            return bucket == null ? null : bucket[id] as Nodes.JsonObject;
        }

        // A missing bucket reads as an empty one.
        internal static List<KeyValuePair<string, Nodes.JsonObject>> Objects(string bucketPath)
        {
            List<KeyValuePair<string, Nodes.JsonObject>> list = new List<KeyValuePair<string, Nodes.JsonObject>>();
            Nodes.JsonObject bucket = Section(Section(Root, "buckets", true), bucketPath, false);
            if (bucket != null)
            {
                foreach (KeyValuePair<string, Nodes.JsonNode> entry in bucket)
                {
                    list.Add(new KeyValuePair<string, Nodes.JsonObject>(entry.Key, (Nodes.JsonObject)entry.Value));
                }
            }
            return list;
        }

        // Stores a copy of the fields under the id (a new id when null); returns the record.
        internal static Nodes.JsonObject PutObject(string bucketPath, string id, Nodes.JsonObject fields, out string newId)
        {
            Nodes.JsonObject bucket = Section(Section(Root, "buckets", true), bucketPath, true);
            newId = id ?? Guid.NewGuid().ToString("N");
            Nodes.JsonObject record = bucket[newId] as Nodes.JsonObject;
            long now = Now();
            if (record == null)
            {
                record = new Nodes.JsonObject();
                record["created"] = now;
                bucket[newId] = record;
            }
            record["fields"] = fields.DeepClone();
            record["modified"] = now;
            Save();
            return record;
        }

        internal static bool DeleteObject(string bucketPath, string id)
        {
            Nodes.JsonObject bucket = Section(Section(Root, "buckets", true), bucketPath, false);
            if (bucket == null || !bucket.Remove(id))
            {
                return false;
            }
            Save();
            return true;
        }
    }
}
