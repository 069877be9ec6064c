// Stand-in for the Kii client's KiiUser: log in, the current user (its fields as read at login), its buckets, updates.
using System;
using Nodes = System.Text.Json.Nodes;
using JsonOrg;

namespace KiiCorp.Cloud.Storage
{
    /// <summary>
    /// Reads and writes users in KiiStore's JSON file on this machine, holding KiiStore.Gate,
    /// instead of calling Kii Cloud over the network, and posts each callback through
    /// KiiCallbackPump. An instance keeps a deep copy of its stored record that only its own Update
    /// refreshes. A change made elsewhere, such as a server function renaming the user, therefore
    /// stays unseen in Displayname until the next login.
    /// </summary>
    public class KiiUser
    {
        private Nodes.JsonObject record;

        private KiiUser(string id, Nodes.JsonObject stored)
        {
            Id = id;
            record = (Nodes.JsonObject)stored.DeepClone();
        }

        public static KiiUser CurrentUser { get; internal set; }

        internal string Id { get; private set; }

        public string Username
        {
            get { return (string)record["username"]; }
        }

        public string Displayname
        {
            get { return (string)record["displayname"]; }
        }

        public Uri Uri
        {
            get { return new Uri("kiicloud://users/" + Id); }
        }

        // A custom field (for instance "areaName", set when the game's server registers the user).
        public string GetString(string key)
        {
            Nodes.JsonNode node;
            if (!((Nodes.JsonObject)record["fields"]).TryGetPropertyValue(key, out node))
            {
                throw new ArgumentException("Field " + key + " is not in user " + Username + ".");
            }
            return JsonObject.AsString(node);
        }

        public KiiBucket Bucket(string name)
        {
            return new KiiBucket(KiiStore.UserBucket(Id, name));
        }

        // A wrong username or password answers BadRequestException.
        public static void LogIn(string username, string password, KiiUserCallback callback)
        {
            KiiUser user = null;
            Exception error = null;
            lock (KiiStore.Gate)
            {
                string id = KiiStore.FindUser("username", username);
                Nodes.JsonObject stored = KiiStore.GetUser(id);
                if (stored == null || !KiiStore.CheckPassword(stored, password))
                {
                    error = new BadRequestException("invalid_grant: the username or the password is wrong");
                }
                else
                {
                    user = new KiiUser(id, stored);
                    CurrentUser = user;
                }
            }
            KiiCallbackPump.Post(delegate { callback(user, error); });
        }

        public void Update(UserFields fields, KiiUserCallback callback)
        {
            Update(null, fields, callback);
        }

        // An email address another user has answers ConflictException.
        public void Update(IdentityData identity, UserFields fields, KiiUserCallback callback)
        {
            Exception error = null;
            lock (KiiStore.Gate)
            {
                Nodes.JsonObject stored = KiiStore.GetUser(Id);
                string owner = identity == null ? null : KiiStore.FindUser("email", identity.Email);
                if (stored == null)
                {
                    error = new NotFoundException("USER_NOT_FOUND: " + Uri);
                }
                else if (owner != null && owner != Id)
                {
                    error = new ConflictException("USER_ALREADY_EXISTS: email " + identity.Email + " is taken");
                }
                else
                {
                    if (identity != null)
                    {
                        stored["email"] = identity.Email;
                    }
                    if (fields != null && fields.Displayname != null)
                    {
                        stored["displayname"] = fields.Displayname;
                    }
                    stored["modified"] = KiiStore.Now();
                    KiiStore.Save();
                    record = (Nodes.JsonObject)stored.DeepClone();
                }
            }
            KiiCallbackPump.Post(delegate { callback(this, error); });
        }
    }
}
