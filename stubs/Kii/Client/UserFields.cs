// Stand-in for the Kii client's UserFields: the user fields an update changes.
namespace KiiCorp.Cloud.Storage
{
    public class UserFields
    {
        public string Displayname { get; set; }
    }
}
