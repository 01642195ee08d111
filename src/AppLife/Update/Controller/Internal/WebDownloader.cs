/*
 * Fetches an update file from an http, ftp or file URI into a caller's stream, reporting progress
 * as it goes and resuming from a byte offset where the scheme allows it. WriteStreamData drives
 * each download: it parses the source, asks GetContentLength for the total size, then hands off to
 * DoDownload, wrapping security and web failures in DownloadException. Each request built here
 * carries the same stored proxy and, when set, the credentials from the base class.
 * IsFileAvailable and IsHandledException let the base class probe for a file and tell a missing
 * file apart from other failures.
 */
namespace AppLife.Update.Controller.Internal
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Net;
    using System.Security;
    using Ralbevio.AppLife.Update.Controller;

    internal class WebDownloader : DownloadBase
    {
        /// <summary>
        /// Proxy given to every request this class creates, set once by the constructor; when null,
        /// requests go out without a proxy. It also decides how GetContentLength sizes ftp files.
        /// </summary>
        private IWebProxy proxy;

        /// <summary>
        /// Probes the source by opening and at once closing a response: any response means true and
        /// a WebException means false, while other exceptions, such as a malformed URI, reach the
        /// caller. Credentials are attached only when a user name is set.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId="res")]
        protected override bool IsFileAvailable(string source)
        {
            try
            {
                WebRequest req = WebRequest.Create(new System.Uri(source));
                if (this.GetUserName().Length > 0)
                {
                    req.Credentials = this.GetCredentials();
                }
                req.Proxy = proxy;

                using (WebResponse res = req.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }
        /// <summary>
        /// Downloads source into content starting at offset and returns the byte count DoDownload
        /// reports, or 0 when no transfer ran. Cancellation is checked once more just before the
        /// transfer starts.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override long WriteStreamData(string source, Stream content, long offset)
        {
            long length = 0;
            ICredentials cred = this.GetCredentials();
            Uri uri = null;

            try
            {
                uri = new Uri(source);
            }
            catch (UriFormatException x)
            {
                throw new DownloadException(Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadException_InvalidHttpUri, x);
            }

            if (uri != null)
            {
                // The total length is primed with -2 so the transfer runs only if the length query
                // replaced that value; a -1 result, meaning unknown length, still lets the
                // transfer run.
                this.SetTotalLength(-2);

                try
                {
                    this.SetTotalLength(this.GetContentLength(uri, cred));
                }
                catch (System.Security.SecurityException x)
                {
                    throw new DownloadException(Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadException_HttpSecurity, x);
                }
                catch (WebException x)
                {
                    throw new DownloadException(Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadException_ReadHttpLength, x);
                }

                if (this.GetTotalLength() != -2 && !this.IsCancelled())
                {
                    try
                    {
                        length = this.DoDownload(uri, cred, content, offset);
                    }
                    catch (System.Security.SecurityException x)
                    {
                        throw new DownloadException(Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadException_HttpSecurity, x);
                    }
                    catch (WebException x)
                    {
                        throw new DownloadException(Ralbevio.AppLife.Update.Controller.Properties.Resources.DownloadException_ReadHttp, x);
                    }
                }
            }

            // The downloaded count is reset to 0 on the way out, so the next call starts from a
            // clean count.
            this.SetBytesDownloaded(0);

            return length;
        }
        /// <summary>
        /// Asks how many bytes the source holds, choosing a request method per scheme: HEAD for
        /// http, GET for file URIs, and for ftp either SIZE or, behind a proxy, a LIST. Any
        /// exception becomes -1, meaning the size is unknown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private long GetContentLength(Uri source, ICredentials credential)
        {
            try
            {
                WebRequest req = WebRequest.Create(source);

                if (credential != null) { req.Credentials = credential; }
                req.Proxy = this.proxy;

                if (req is HttpWebRequest)
                {
                    req.Method = "HEAD";
                }
                else if (req is FtpWebRequest)
                {
                    // With a proxy set, only the first LIST line is parsed; its Size is returned
                    // when the parsed entry's Server equals Ftp.FtpSessionPhase.Transfer, and -1
                    // otherwise.
                    if (this.proxy != null)
                    {
                        req.Method = "LIST";
                        using ( WebResponse resp = req.GetResponse() )
                        {
                            using ( StreamReader reader = new StreamReader(resp.GetResponseStream()) )
                            {
                                string line = reader.ReadLine();
                                Ftp.FtpUpdateFile r;

                                if (Ftp.FtpResponseParser.TryParse(line, out r))
                                {
                                    if (r.Server == Ftp.FtpSessionPhase.Transfer)
                                    {
                                        return r.Size;
                                    }
                                }

                                return -1;
                            }
                        }
                    }

                    req.Method = "SIZE";
                }
                else if (req is FileWebRequest)
                {
                    req.Method = "GET";
                }

                using ( WebResponse resp = req.GetResponse() )
                {
                    return resp.ContentLength;
                }
            }
            catch (Exception )
            {
                return -1;
            }
        }
        /// <summary>
        /// Streams the source into destination in 4096-byte reads, resuming at offset, and returns
        /// the running byte count, which includes the offset. For example, offset 1000 followed by
        /// reads of 4096, 904 and 0 bytes returns 6000. Progress is raised after every read, the
        /// final zero-byte read included.
        /// </summary>
        private long DoDownload(Uri source, ICredentials credential, Stream destination, long offset)
        {            
            WebRequest req = WebRequest.Create(source);

            if (credential != null) { req.Credentials = credential; }
            req.Proxy = this.proxy;

            // Resuming sends an http Range from offset or sets ContentOffset for ftp; any other
            // scheme cannot resume, so a positive offset there throws NotSupportedException.
            HttpWebRequest httpRequest = req as HttpWebRequest;
            if (httpRequest != null)
            {
                if (offset > 0)
                {
                    httpRequest.AddRange((int)offset);
                }
            }
            else
            {
                FtpWebRequest ftpRequest = req as FtpWebRequest;
                if (ftpRequest != null)
                {
                    if(offset > 0)
                    {
                        ftpRequest.ContentOffset = offset;
                    }
                }
                else
                {
                    if (offset > 0)
                    {
                        throw new NotSupportedException();
                    }
                }
            }

            WebResponse webResponse = null;
            try
            {
                try
                {
                    webResponse = req.GetResponse();
                }
                catch (WebException x)
                {
                    // A 416 status means the server will not serve the range, reported as
                    // NotSupportedException; every other WebException is rethrown for
                    // WriteStreamData to wrap.
                    HttpWebResponse httpResponse = x.Response as HttpWebResponse;
                    if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                    {
                        throw new NotSupportedException();
                    }
                    else
                    {
                        throw;
                    }
                }

                // An http server that ignores the range answers with the full body instead of 206,
                // and that body would be appended after the bytes already in destination, so
                // anything but PartialContent is refused.
                if (offset > 0)
                {
                    HttpWebResponse httpResponse = webResponse as HttpWebResponse;
                    if (httpResponse != null)
                    {
                        if (httpResponse.StatusCode != HttpStatusCode.PartialContent)
                        {
                            throw new NotSupportedException();
                        }
                    }
                }

                using (Stream stream = webResponse.GetResponseStream())
                {
                    int size = 4096; // 4K buffer
                    byte[] buffer = new byte[size];

                    this.SetBytesDownloaded(offset);

                    int readed;
                    do
                    {
                        // Cancellation is checked before each read; bytes already written stay in
                        // destination.
                        if (this.IsCancelled()) { break; }

                        readed = stream.Read(buffer, 0, size);

                        destination.Write(buffer, 0, readed);

                        this.SetBytesDownloaded(this.GetBytesDownloaded() + readed);
                        this.OnProgress(new ProgressEventArgs(this.GetBytesDownloaded(), this.GetTotalLength()));
                    }
                    while (readed > 0);
                }
            }
            finally
            {
                // The response is closed whether the transfer finished or one of the checks above
                // threw.
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }

            return this.GetBytesDownloaded();
        }
        /// <summary>
        /// Decides whether a failure means the file is simply not there: ftp
        /// ActionNotTakenFileUnavailable, http 404 or 410, and ftp
        /// ActionNotTakenFileUnavailableOrBusy return true. Any other http status returns false
        /// without consulting the base class; exceptions carrying no http or ftp response fall
        /// through to the base class.
        /// </summary>
        protected override bool IsHandledException(Exception exceptionToCheck)
        {
            WebException x = exceptionToCheck as WebException;
            if (x != null)
            {
                FtpWebResponse ftpResponse = x.Response as FtpWebResponse;
                if((ftpResponse != null) && 
                   (ftpResponse.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable))
                {
                    return true;
                }

                HttpWebResponse httpResponse = x.Response as HttpWebResponse;
                if(httpResponse != null)
                {
                    if(httpResponse.StatusCode == HttpStatusCode.NotFound)
                    {
                        return true;
                    }

                    return httpResponse.StatusCode == HttpStatusCode.Gone;
                }

                if (ftpResponse != null)
                {
                    return ftpResponse.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailableOrBusy;
                }
            }

            return base.IsHandledException(exceptionToCheck);
        }

        /// <summary>
        /// Passes connection and cache settings to the base class and keeps the proxy for all later
        /// requests.
        /// </summary>
        internal WebDownloader(UpdateController controller, string feedEntryId, string updatingSource, string user, string password, MessageKind cacheInfo, IWebProxy proxy)
            : base(controller, feedEntryId, updatingSource, user, password, cacheInfo)
        {
            this.proxy = proxy;
        }
    }
}
