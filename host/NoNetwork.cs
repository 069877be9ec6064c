// There is no network headless: a WebRequest the game makes outside WWW (AssetbundleUpdateManager asks a
// server for a file's size with an HTTP HEAD) fails at once, as on a device offline, and never leaves the machine.
using System;
using System.Net;

namespace Host
{
    internal sealed class NoNetwork : IWebRequestCreate
    {
        private static bool installed;

        internal static void Install()
        {
            if (installed)
            {
                return;
            }
            installed = true;
#pragma warning disable SYSLIB0014
            WebRequest.RegisterPrefix("http://", new NoNetwork());
            WebRequest.RegisterPrefix("https://", new NoNetwork());
#pragma warning restore SYSLIB0014
        }

        public WebRequest Create(Uri uri)
        {
            throw new WebException("No network in the headless player: " + uri, WebExceptionStatus.NameResolutionFailure);
        }
    }
}
