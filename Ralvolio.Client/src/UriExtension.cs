using System;

namespace Ralvolio.Client {
    static class UriExtension {
        internal static Uri Combine (this Uri baseUri, Uri uriToAdd) {
            // OriginalString is used, so a relative part keeps its text unchanged and any base
            // path is kept.
            return new Uri (baseUri.OriginalString.TrimEnd (new char[] { '/' }) + "/" + uriToAdd.OriginalString.TrimStart (new char[] { '/' }));
        }
    }
}
