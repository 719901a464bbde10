/*
 * Wraps one URL string, parsing it once with System.Uri in the constructor and answering scheme,
 * host, port, path and query from the parsed object. The raw string is kept as well, so getFullUrl
 * returns exactly what was passed in. Parsing failures surface from the constructor: a null string
 * becomes an ArgumentException and a malformed one a UriFormatException with the same message, so
 * any instance that exists holds a parsed urlObject.
 */
using System;

namespace 联网
{
    public class BaseUrlInfo
    {
        private string fullUrl;
        private Uri urlObject;

        /// <summary>
        /// Only the message of each Uri exception is carried over; the rethrown exception has no
        /// inner exception and a new stack trace.
        /// </summary>
        public BaseUrlInfo(string fullUrl)
        {
            this.fullUrl = fullUrl;
            try
            {
                urlObject = new Uri(this.fullUrl);
            }
            catch (ArgumentNullException e)
            {
                throw new ArgumentException(e.Message);
            }
            catch (UriFormatException e)
            {
                throw new UriFormatException(e.Message);
            }
        }

        public string getFullUrl()
        {
            return fullUrl;
        }

        public string getUrlProtocol()
        {
            if (urlObject != null)
            {
                return urlObject.Scheme;
            }
            return null;
        }
        public string getUrlHost()
        {
            if (urlObject != null)
            {
                return urlObject.Host;
            }
            return null;
        }
        public int getUrlPort()
        {
            int port = urlObject == null ? -1 : urlObject.Port;
            if (port <= -1)
            {
                port = -1;
                if (port <= -1 && fullUrl!=null)
                {
                    String fullUrl = this.fullUrl.ToLower();
            
                    if (fullUrl.StartsWith("http://"))
                    {
                        port = 80;
                    }
                    else if (fullUrl.StartsWith("https://"))
                    {
                        port = 443;
                    }
                    else if (fullUrl.StartsWith("ftp://") )
                    {
                        port = 21;
                    }
       
                }
   
            }
            return port;
        }
        public string getUrlPath()
        {
            if (urlObject != null)
            {
                return urlObject.AbsolutePath;
            }
            return null;
        }
        public string getUrlQuery()
        {
            if (urlObject != null)
            {
                return urlObject.Query;
            }
            return null;
        }
        public Boolean isUrlMatched()
        {
            return true;
        }
    }
}
