// Stand-in for the Kii client's Kii entry point: app buckets and server functions by name.
namespace KiiCorp.Cloud.Storage
{
    public static class Kii
    {
        public static KiiBucket Bucket(string name)
        {
            return new KiiBucket(KiiStore.AppBucket(name));
        }

        public static KiiServerCodeEntry ServerCodeEntry(string name)
        {
            return new KiiServerCodeEntry(name);
        }
    }
}
