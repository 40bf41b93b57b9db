/*
 * Calls a remote JSON web API in two ways: a GET that asks the server to issue an API key for a
 * user and disk hash, and a form-encoded POST that carries a signed action with a JSON data
 * object. Each reply is parsed as a JSON object whose "status" must be "OK"; otherwise its "data"
 * text is raised as ApiErrorException. On success, Request returns the "data" text. The username
 * and key come either from the caller or from an Activation's data, and the key is used only as
 * the HMAC key for the request signature.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Web;
using System.Security.Cryptography;

namespace SELVIVEX.Classes
{
    public class ApiErrorException : Exception
    {
        public ApiErrorException() : base() { }
        public ApiErrorException(string message) : base(message) { }
        public ApiErrorException(string message, Exception inner) : base(message, inner) { }
    }

    class Api
    {
        public string username;
        public string apikey;

        public Api(string username, string apikey)
        {
            this.username = username;
            this.apikey = apikey;
        }

        public Api(Activation activation)
        {
            this.username = activation.Data.Username;
            this.apikey = activation.Data.ApiKey;
        }

        public bool RequestApiKey(string password, string diskhash)
        {
            WebClient wc = new WebClient();
            string url = Globals.ApiUrl + "/RequestApiKey.aspx?username=" + this.username + "&password=" + HttpUtility.UrlEncode(password) + "&hash=" + HttpUtility.UrlEncode(diskhash);

            JObject json;
            try
            {
                string response = wc.DownloadString(url);
                json = JObject.Parse(response);
            }
            catch (Exception e)
            {
                // Network and parse failures both surface as a plain Exception carrying only the
                // original message, without the inner exception, so callers cannot tell them apart
                // by type.
                throw new Exception(e.Message);
            }
            finally
            {
                wc = null;
            }

            // Only a status of exactly "OK" counts as success, so a true result just means the
            // server accepted the credentials and hash.
            if (json["status"].ToString() != "OK")
                throw new ApiErrorException(json["data"].ToString());

            return true;
        }

        public string Request(string action)
        {
            JObject data = new JObject();
            // Actions without a payload still send and sign a non-empty JSON object with one fixed
            // property.
            data.Add("helo", "world");
            return Request(action, data);
        }

        public string Request(string action, string jsonPayload)
        {
            // JObject.Parse throws on invalid JSON or on a top-level array or value, before any
            // network traffic happens.
            JObject dataObject = JObject.Parse(jsonPayload);
            return Request(action, dataObject);
        }

        public string Request(string action, JObject data)
        {
            string url = Globals.ApiUrl + "/Request.aspx";

            DateTime dt = DateTime.Now;
            // The signature covers data.ToString(), which is the same text that is URL-encoded
            // into the data field, so the receiver can recompute it from the posted data and the
            // shared key.
            string signature = CalculateSignature(action, data.ToString(), dt);
            // The date is sent as UTC ticks, the count of 100-nanosecond intervals since
            // 0001-01-01, and the hash field comes from ActivationData.DiskHash on every call.
            string payload = "action=" + action + "&user=" + ValtaVik.Common.StringToUrlSafe(this.username) + "&signature=" + ValtaVik.Common.StringToUrlSafe(signature) + "&date=" + dt.ToUniversalTime().Ticks + "&hash=" + HttpUtility.UrlEncode(ActivationData.DiskHash()) + "&data=" + HttpUtility.UrlEncode(data.ToString());

            StreamWriter reqStream = null;
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.Method = "POST";
            // ContentLength is the character count of payload, so it matches the bytes actually
            // written only while every character encodes to one byte in the writer's UTF-8.
            request.ContentLength = payload.Length;
            request.ContentType = "application/x-www-form-urlencoded";
            request.KeepAlive = false;
            request.ProtocolVersion = HttpVersion.Version10;
            // 600000 ms is a ten-minute timeout for the response.
            request.Timeout = 600000;
            try
            {
                reqStream = new StreamWriter(request.GetRequestStream());
                reqStream.Write(payload);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
            finally
            {
                // Closing the writer flushes and closes the request stream, which has to happen
                // before GetResponse sends the request.
                if (reqStream != null)
                    reqStream.Close();
            }

            string results = "";
            // HTTP error statuses make GetResponse throw WebException, which propagates unwrapped,
            // unlike the write errors above.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                results = sr.ReadToEnd();
                sr.Close();
            }

            JObject json = JObject.Parse(results);

            if (json["status"].ToString() != "OK")
                throw new ApiErrorException(json["data"].ToString());

            return json["data"].ToString();
        }

        private string CalculateSignature(string action, string jsonPayload, DateTime dt)
        {
            // HMAC-SHA1 keyed with the ASCII bytes of the API key over the ASCII bytes of the JSON
            // text gives a 20-byte digest, which becomes 40 hex characters.
            HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(this.apikey));
            return ByteToString(hmac.ComputeHash(Encoding.ASCII.GetBytes(jsonPayload)));
        }
        private string ByteToString(byte[] data)
        {
            // BitConverter yields "AB-01"; removing dashes and lowercasing turns { 0xAB, 0x01 }
            // into "ab01".
            return BitConverter.ToString(data).Replace("-", "").ToLowerInvariant();
        }
    }
}
