// Stand-in for the Kii client's IdentityData: the email address an update binds to the user.
namespace KiiCorp.Cloud.Storage
{
    public class IdentityData
    {
        private IdentityData(string email)
        {
            Email = email;
        }

        internal string Email { get; private set; }

        public class Builder
        {
            private readonly string email;

            private Builder(string email)
            {
                this.email = email;
            }

            public static Builder CreateWithEmail(string email)
            {
                return new Builder(email);
            }

            public IdentityData Build()
            {
                return new IdentityData(email);
            }
        }
    }
}
