// Stand-in for the Kii client's CloudException family: the errors the service answers with (HTTP status and body).
using System;

namespace KiiCorp.Cloud.Storage
{
    public class CloudException : Exception
    {
        public CloudException(int status, string body) : base("Kii error " + status + ": " + body)
        {
            Status = status;
            Body = body;
        }

        public int Status { get; private set; }
        public string Body { get; private set; }
    }

    // Wrong username or password at login; a server function that failed.
    public class BadRequestException : CloudException
    {
        public BadRequestException(string body) : base(400, body)
        {
        }
    }

    // A missing object, body or server function.
    public class NotFoundException : CloudException
    {
        public NotFoundException(string body) : base(404, body)
        {
        }
    }

    // A taken username or email address; an object changed by someone else since it was read.
    public class ConflictException : CloudException
    {
        public ConflictException(string body) : base(409, body)
        {
        }
    }
}
