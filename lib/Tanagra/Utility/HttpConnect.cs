using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Tanagra.Utility
{
    /// <summary>
    /// Calls to the servers named in the Servers section of BackMeUp.xml (ConfigManager.ConfigFile.Backup):
    /// the account server (Servers/AccountServerUrl) and the licence server; and OAuth 1.0 signing
    /// of links to the account pages.
    /// </summary>
    public class HttpConnect : IDisposable
    {
        #region Account server

        /// <summary>
        /// Asks the server to change the user's name: GET url?modify=user&amp;first=..&amp;last=..
        /// The reply (see ResponseParser), or "" when the server can't be reached.
        /// </summary>
        public string ModifyUser(string user, string firstName, string lastName)
        {
            return AskServer("AccountServer", "modify=" + Uri.EscapeDataString(user ?? String.Empty)
                + "&first=" + Uri.EscapeDataString(firstName ?? String.Empty)
                + "&last=" + Uri.EscapeDataString(lastName ?? String.Empty)) ?? String.Empty;
        }

        /// <summary>
        /// Signs in ("login") or opens an account ("create") at the account server:
        /// GET url?action=user&amp;password=..more. True when the server says ok; then ConfigManager's
        /// UserName is the address, and the names, e-mail and storage the server tells are kept
        /// (Session, Account). reply is the server's answer, null when it can't be reached.
        /// </summary>
        public static bool Login(string action, string user, string password, string more, out string reply)
        {
            reply = AskServer("AccountServer", action + "=" + Uri.EscapeDataString(user) + "&password=" + Uri.EscapeDataString(password) + more);
            ResponseParser parser = new ResponseParser(reply);
            if (!parser.isValidStatus())
            {
                return false;
            }
            ConfigManager.Instance.UserName = user;
            foreach (string key in new string[] { "FirstName", "LastName", "ClientEmail", "MaxStorage", "AvailableStorage" })
            {
                ConfigManager.Instance.SaveSettingStr(ConfigManager.ConfigFile.Session, "Account", key, parser.GetValue(key));
            }
            return true;
        }

        /// <summary>
        /// Asks a server named in the Servers section of BackMeUp.xml (setting &lt;server&gt;Url):
        /// GET url?query. Its trimmed answer, or null when it has no address or can't be reached.
        /// </summary>
        public static string AskServer(string server, string query)
        {
            string url = ConfigManager.Instance.GetSettingStr(ConfigManager.ConfigFile.Backup, "Servers", server + "Url", String.Empty);
            if (url.Length == 0)
            {
                return null;
            }
            try
            {
                using (WebClient client = new WebClient())
                {
                    return client.DownloadString(url + "?" + query).Trim();
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### HttpConnect::AskServer() - " + server + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Whether the licence server accepts the product key; an empty key, or a server that
        /// can't be reached, counts as refused.
        /// </summary>
        public static bool IsKeyAccepted(string key)
        {
            string answer = String.IsNullOrEmpty(key) ? null : AskServer("LicenceServer", "key=" + Uri.EscapeDataString(key));
            return answer != null && answer.StartsWith("accepted");
        }

        public void Dispose()
        {
        }

        #endregion

        #region OAuth

        /// <summary>
        /// The URL with the characters a URL may not hold escaped; "" when the text is no
        /// absolute URL.
        /// </summary>
        public static string UrlEncoding(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.AbsoluteUri : String.Empty;
        }

        /// <summary>
        /// Signs a request (OAuth 1.0, HMAC-SHA1, RFC 5849) with a fresh nonce and timestamp.
        /// normalizedParameters gets the oauth_* parameters as a query ("a=1&amp;b=2", sorted),
        /// signature the signature (Base64). False without a consumer key or an absolute URL.
        /// </summary>
        public bool GenerateOAuthSignature(string url, string method, string consumerKey, string consumerSecret,
            string token, string tokenSecret, out string normalizedParameters, out string signature)
        {
            normalizedParameters = signature = String.Empty;
            Uri uri;
            if (String.IsNullOrEmpty(consumerKey) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }

            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            foreach (string pair in uri.Query.TrimStart('?').Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(new char[] { '=' }, 2);
                parameters.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(kv[0]), kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : String.Empty));
            }
            parameters.Add(new KeyValuePair<string, string>("oauth_consumer_key", consumerKey));
            parameters.Add(new KeyValuePair<string, string>("oauth_nonce", Guid.NewGuid().ToString("N")));
            parameters.Add(new KeyValuePair<string, string>("oauth_signature_method", "HMAC-SHA1"));
            parameters.Add(new KeyValuePair<string, string>("oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()));
            if (!String.IsNullOrEmpty(token))
            {
                parameters.Add(new KeyValuePair<string, string>("oauth_token", token));
            }
            parameters.Add(new KeyValuePair<string, string>("oauth_version", "1.0"));

            List<string> encoded = new List<string>();
            foreach (KeyValuePair<string, string> p in parameters)
            {
                encoded.Add(Encode(p.Key) + "=" + Encode(p.Value));
            }
            encoded.Sort(StringComparer.Ordinal);
            normalizedParameters = String.Join("&", encoded.ToArray());

            string baseString = method.ToUpperInvariant() + "&" + Encode(uri.GetLeftPart(UriPartial.Path)) + "&" + Encode(normalizedParameters);
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret ?? String.Empty) + "&" + Encode(tokenSecret ?? String.Empty))))
            {
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }
            return true;
        }

        /// <summary>
        /// Percent-encoding of RFC 3986: all but letters, digits and -._~.
        /// </summary>
        private static string Encode(string text)
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
                {
                    result.Append(c);
                }
                else
                {
                    result.Append('%').Append(b.ToString("X2"));
                }
            }
            return result.ToString();
        }

        #endregion
    }
}
