// Stand-in for the online object store of the Backup Online destination (reached by S3HttpFileStore): an HTTP object store over a folder.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace OnlineStore
{
    /// <summary>
    /// Keeps each account's objects as files under its folder (folder/account/key, the key's
    /// slashes its subfolders) and answers, for http://127.0.0.1:port/:
    /// GET / "ok"; GET /account?space "used available" (bytes; the account may hold quota bytes);
    /// GET /account/folder/ the folder's entries, one a line ("name/" for a folder, "name TAB size"
    /// for an object); GET /account/key the object; PUT /account/key stores the body (507 past the
    /// quota); DELETE /account/key removes the object or the folder with all it holds.
    /// </summary>
    public class ObjectStore
    {
        #region Members

        private readonly string mFolder;
        private readonly ulong mQuota;
        private readonly HttpListener mListener = new HttpListener();
        private Thread mThread;

        #endregion

        public ObjectStore(string folder, int port, ulong quota)
        {
            mFolder = Path.GetFullPath(folder);
            mQuota = quota;
            mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>
        /// OnlineStore.exe FOLDER [PORT [QUOTA]]: serves FOLDER on PORT (47802), QUOTA bytes an
        /// account (2 GB), until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            ObjectStore store = new ObjectStore(args[0], args.Length > 1 ? int.Parse(args[1]) : 47802,
                args.Length > 2 ? ulong.Parse(args[2]) : 2UL << 30);
            store.Start();
            Console.WriteLine("OnlineStore: " + store.mFolder + " on " + string.Join(" ", store.mListener.Prefixes));
            store.mThread.Join();
        }

        #region Serving

        public void Start()
        {
            Directory.CreateDirectory(mFolder);
            mListener.Start();
            mThread = new Thread(Serve);
            mThread.IsBackground = true;
            mThread.Start();
        }

        public void Stop()
        {
            mListener.Close();
        }

        private void Serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.WriteLine("OnlineStore: " + context.Request.HttpMethod + " " + context.Request.Url + " - " + e.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string[] segments = request.Url.AbsolutePath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string path = mFolder;
            foreach (string segment in segments)
            {
                string name = Uri.UnescapeDataString(segment);
                if (name == ".." || name.IndexOf('/') >= 0)
                {
                    response.StatusCode = 400;
                    return;
                }
                path = Path.Combine(path, name);
            }
            if (segments.Length == 0)
            {
                Write(response, "ok");
            }
            else if (request.HttpMethod == "GET" && request.Url.Query == "?space")
            {
                ulong used = Used(path);
                Write(response, used + " " + (mQuota > used ? mQuota - used : 0));
            }
            else if (request.HttpMethod == "GET" && Directory.Exists(path))
            {
                StringBuilder list = new StringBuilder();
                foreach (string dir in Directory.GetDirectories(path))
                {
                    list.Append(Path.GetFileName(dir)).Append("/\n");
                }
                foreach (FileInfo file in new DirectoryInfo(path).GetFiles())
                {
                    list.Append(file.Name).Append('\t').Append(file.Length).Append('\n');
                }
                Write(response, list.ToString());
            }
            else if (request.HttpMethod == "GET" && File.Exists(path))
            {
                using (Stream file = File.OpenRead(path))
                {
                    response.ContentLength64 = file.Length;
                    file.CopyTo(response.OutputStream);
                }
            }
            else if (request.HttpMethod == "PUT" && segments.Length > 1)
            {
                if (Used(Path.Combine(mFolder, Uri.UnescapeDataString(segments[0]))) + (ulong)request.ContentLength64 > mQuota)
                {
                    response.StatusCode = 507;
                    return;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (Stream file = File.Create(path))
                {
                    request.InputStream.CopyTo(file);
                }
                response.StatusCode = 201;
            }
            else if (request.HttpMethod == "DELETE" && Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            else if (request.HttpMethod == "DELETE" && File.Exists(path))
            {
                File.Delete(path);
            }
            else
            {
                response.StatusCode = 404;
            }
        }

        private static void Write(HttpListenerResponse response, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Bytes of the objects in a folder, 0 for none.
        /// </summary>
        private static ulong Used(string folder)
        {
            ulong used = 0;
            if (Directory.Exists(folder))
            {
                foreach (FileInfo file in new DirectoryInfo(folder).GetFiles("*", SearchOption.AllDirectories))
                {
                    used += (ulong)file.Length;
                }
            }
            return used;
        }

        #endregion
    }
}
