/*
 * Relative paths of the server's auth and about endpoints. HttpClient joins each of them to its
 * base address through UriExtension.Combine.
 */
using System;

namespace Ralvolio.Client {
    static class RelativeEndPointUrls {
        /// <summary>
        /// Both the company-login check and the user-login check use this endpoint; each reads a
        /// different JSON property from the reply.
        /// </summary>
        public static Uri LoginRequirements = new Uri ("/rest/auth/state/1", UriKind.Relative);
        public static Uri UserLogin = new Uri ("/rest/auth/login", UriKind.Relative);
        public static Uri CompanyLogin = new Uri ("/rest/auth/device", UriKind.Relative);
        public static Uri Logout = new Uri ("/rest/auth/logout", UriKind.Relative);
        public static Uri AuthenticationInfo = new Uri ("/rest/auth/info/1", UriKind.Relative);
        public static Uri UseOnceToken = new Uri ("/rest/auth/token", UriKind.Relative);
        public static Uri DatabaseIdentifier = new Uri ("/rest/about/dbinfo", UriKind.Relative);
        public static Uri ServerMetaInfo = new Uri ("/rest/about/meta", UriKind.Relative);
    }
}
