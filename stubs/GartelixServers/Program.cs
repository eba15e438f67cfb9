// Stand-in for the online servers the client asks (config/BackMeUp.xml, sections Servers and ErrorReport): the account server (sign-up, sign-in, names, news choice), the licence server (refuses every key), the billing server (unpaid), the update server (the newest version from its setting) and the feedback and error report address.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace GartelixServers
{
    /// <summary>
    /// Answers GET &lt;Url&gt;&lt;server&gt;?query in plain text as MonitorShellBase.AskServer and
    /// HttpConnect read it: the first line is "ok" or why the request is refused, further lines
    /// carry key=value data. The settings (App.config) may be given on the command line as
    /// key=value. Accounts are kept in the Accounts file, one a line: e-mail, password hash,
    /// informed flag, first name, last name, storage bytes, used bytes (tab separated).
    /// </summary>
    public static class Program
    {
        #region Members

        private static readonly Dictionary<string, string> mSettings = new Dictionary<string, string>();
        private static string mAccountsFile;

        #endregion

        #region Main

        public static void Main(string[] args)
        {
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
                mSettings[key] = ConfigurationManager.AppSettings[key];
            foreach (string arg in args)
            {
                string[] pair = arg.Split(new char[] { '=' }, 2);
                if (pair.Length == 2)
                    mSettings[pair[0]] = pair[1];
            }
            mAccountsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, mSettings["Accounts"]);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(mSettings["Url"]);
            listener.Start();
            Console.WriteLine("Listening on " + mSettings["Url"]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string server = context.Request.Url.AbsolutePath.Trim('/');
                string answer = Answer(server, context.Request);
                Console.WriteLine(server + ": " + (answer ?? "not found").Split('\n')[0]);
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "not found");
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        #endregion

        #region Servers

        private static string Answer(string server, HttpListenerRequest request)
        {
            switch (server)
            {
                case "account":
                    return Account(request.QueryString);
                case "licence":
                    return "refused";
                case "billing":
                    return "unpaid";
                case "update":
                    return mSettings["UpdateVersion"];
                case "feedback":
                    return Feedback(request);
                default:
                    return null;
            }
        }

        /// <summary>
        /// create=e-mail&amp;password=..&amp;informed=.. makes an account, login=e-mail&amp;password=..
        /// signs in, modify=e-mail&amp;first=..&amp;last=.. names it, email=..&amp;informed=.. keeps the news
        /// choice, options=.. tells the client's options (updates allowed). Done: "ok" and the
        /// account's names, e-mail and storage.
        /// </summary>
        private static string Account(NameValueCollection query)
        {
            if (query["options"] != null)
                return "ok";
            List<string[]> accounts = ReadAccounts();
            string email = query["create"] ?? query["login"] ?? query["modify"] ?? query["email"] ?? String.Empty;
            string[] account = accounts.Find(a => String.Equals(a[0], email, StringComparison.OrdinalIgnoreCase));
            if (query["create"] != null)
            {
                if (account != null)
                    return "An account with this e-mail address exists already.";
                account = new string[] { email, Hash(query["password"]), query["informed"] ?? bool.FalseString, "", "", mSettings["AccountStorage"], "0" };
                accounts.Add(account);
            }
            else if (account == null || (query["login"] != null && account[1] != Hash(query["password"])))
                return "The e-mail address or the password is not correct.";
            else if (query["modify"] != null)
            {
                account[3] = query["first"] ?? "";
                account[4] = query["last"] ?? "";
            }
            else if (query["email"] != null)
                account[2] = query["informed"] ?? bool.FalseString;
            WriteAccounts(accounts);
            return "ok\nFirstName=" + account[3] + "\nLastName=" + account[4] + "\nClientEmail=" + account[0]
                + "\nMaxStorage=" + account[5] + "\nAvailableStorage=" + (UInt64.Parse(account[5]) - UInt64.Parse(account[6]));
        }

        /// <summary>
        /// A feedback or error report (posted as text by ErrorReport.Submit) is kept at the end of
        /// the Feedback file.
        /// </summary>
        private static string Feedback(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, mSettings["Feedback"]), reader.ReadToEnd() + Environment.NewLine);
            return "ok";
        }

        #endregion

        #region Accounts file

        private static List<string[]> ReadAccounts()
        {
            List<string[]> accounts = new List<string[]>();
            if (File.Exists(mAccountsFile))
                foreach (string line in File.ReadAllLines(mAccountsFile))
                    if (line.Length > 0)
                        accounts.Add(line.Split('\t'));
            return accounts;
        }

        private static void WriteAccounts(List<string[]> accounts)
        {
            List<string> lines = new List<string>();
            foreach (string[] account in accounts)
                lines.Add(String.Join("\t", account));
            File.WriteAllLines(mAccountsFile, lines.ToArray());
        }

        private static string Hash(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? String.Empty)));
        }

        #endregion
    }
}
