/*
 * Builds and checks a machine-bound activation record. ActivationData hashes the username, a fixed
 * key, the API key and a disk fingerprint from WMI with MD5, and IsValid recomputes that hash on
 * the current machine to compare it with the stored one. Activation keeps one record as a
 * four-line text file (type tag, username, API key, hash), loads it when constructed, and reports
 * a status from it. Both classes can append timestamped lines to one log file under
 * Globals.AppRWPath, but only while their logEnabled flag is true.
 */
using System;
using System.Management;
using System.IO;
using System.Net.NetworkInformation;

namespace SELVIVEX.Classes
{
    class ActivationData
    {
        public enum DataType { Unknown, Request, Activation };

        DataType type;

        public DataType Type
        {
            get { return type; }
        }

        string username = "";
        string apiKey = "";
        string hash = "";

        /// <summary>
        /// Mixed into every activation hash, so a hash computed with any other key value never
        /// matches in IsValid.
        /// </summary>
        string SecretKey = "ACTIVATION_SECRET_PLACEHOLDER";

        public string Username { get { return username; } }
        public string ApiKey { get { return apiKey; } }
        public string Hash { get { return hash; } }

        string ActivationLogFile;
        /// <summary>
        /// While false, SaveLog returns before touching the file system.
        /// </summary>
        bool logEnabled = false;

        private void SaveLog(string txt)
        {
            if (!logEnabled)
                return;

            string curTime = DateTime.Now.ToString("u");
            File.AppendAllText(ActivationLogFile, curTime + ":" + txt + Environment.NewLine);
        }


        /// <summary>
        /// Keeps the given hash as it is, without recomputing it. This lets a stored record be
        /// rebuilt and then checked by IsValid against a fresh hash.
        /// </summary>
        public ActivationData(DataType type, string username, string apiKey, string hash)
        {
            this.type = type;
            this.username = username;
            this.apiKey = apiKey;
            this.hash = hash;
            this.ActivationLogFile = Globals.AppRWPath + @"Resources\activationLog.txt";
        }

        /// <summary>
        /// Computes the hash from this machine. username and apiKey must be assigned before
        /// ActivationHash runs, because it reads them through the properties; otherwise empty
        /// strings would be hashed.
        /// </summary>
        public ActivationData(DataType type, string username, string apiKey)
        {
            this.type = type;
            this.username = username;
            this.apiKey = apiKey;
            this.hash = ActivationHash();
            this.ActivationLogFile = Globals.AppRWPath + @"Resources\activationLog.txt";
        }

        /// <summary>
        /// Request form: the API key is empty, so the hash covers username, key, an empty field and
        /// the disk hash.
        /// </summary>
        public ActivationData(string username)
        {
            type = DataType.Request;
            this.username = username;
            this.apiKey = "";
            this.hash = ActivationHash();
            this.ActivationLogFile = Globals.AppRWPath + @"Resources\activationLog.txt";
        }

        /// <summary>
        /// Fingerprints the first disk drive that WMI reports. The "||" separator keeps pairs such
        /// as "ab"+"c" and "a"+"bc" apart. If neither value is found, both parts are empty and the
        /// MD5 of "||" alone is returned.
        /// </summary>
        public static string DiskHash()
        {
            string diskModel = identifier("Win32_DiskDrive", "Model");
            string diskSerial = identifier("Win32_DiskDrive", "Signature");
            return ValtaVik.Common.Md5Hash(diskModel + "||" + diskSerial);
        }

        private string ActivationHash()
        {
            SaveLog("ActivationHash()");
            SaveLog("  username=" + Username + ", diskHash=" + DiskHash());
            // Field order is fixed: username, key, API key, disk hash. For username "u" and API
            // key "k1", the input is "u||<key>||k1||<disk hash>", so changing any one of them
            // changes the result.
            return ValtaVik.Common.Md5Hash(Username + "||" + SecretKey + "||" + ApiKey + "||" + DiskHash());
        }
        /// <summary>
        /// Recomputes the hash on the current machine and compares it with the stored one. A record
        /// copied to a machine with a different disk, or a record whose username or API key was
        /// edited, no longer matches.
        /// </summary>
        public bool IsValid()
        {
            SaveLog("IsValied()");
            string md5 = ActivationHash();
            SaveLog("  match: " + (Hash == md5));
            return Hash == md5;
        }

        public string[] Package()
        {
            if (type == DataType.Unknown)
                return null;
            return new string[] { type == DataType.Request ? "REQUEST" : "ACTIVATION", username, apiKey, hash };
        }

        /// <summary>
        /// Returns the property from the first WMI instance that can be read. If the property is
        /// null, ToString throws; the exception is swallowed and the next instance is tried. The
        /// result is "" when no instance gives a value.
        /// </summary>
        private static string identifier(string wmiClass, string wmiProperty)
        {
            string result = "";
            ManagementClass mc = new ManagementClass(wmiClass);
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if (result == "")
                {
                    try
                    {
                        result = mo[wmiProperty].ToString();
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }



        /// <summary>
        /// Picks the physical address of the fastest interface whose address has at least 12
        /// characters. On equal speeds the first one found wins, because the comparison is strictly
        /// greater than. The result is empty if no interface qualifies.
        /// </summary>
        private string GetMacAddress()
        {
            SaveLog("GetMacAddress()");
            string macAddress = string.Empty;
            long maxSpeed = -1;

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string tempMac = nic.GetPhysicalAddress().ToString();
                if (nic.Speed > maxSpeed &&
                    !string.IsNullOrEmpty(tempMac) &&
                    tempMac.Length >= 12)
                {
                    maxSpeed = nic.Speed;
                    macAddress = tempMac;
                }
            }

            SaveLog("  macAddress: " + macAddress);
            return macAddress;
        }



    }

    class Activation
    {
        public enum ActivationStatus { NotActivated, ActivatedOk, RequestSent };

        ActivationData activationData;
        public ActivationData Data { get { return activationData; } }

        string ActivationFile;
        string ActivationLogFile;
        bool logEnabled = false;

        /// <summary>
        /// Loads the stored record right away, so Data is null when the file is missing or does not
        /// have exactly four lines.
        /// </summary>
        public Activation()
        {
            ActivationFile = Globals.AppRWPath + @"Resources\activation.txt";
            ActivationLogFile = Globals.AppRWPath + @"Resources\activationLog.txt";
            SaveLog("Start");
            LoadActivationData();
        }

        /// <summary>
        /// The order of checks matters: a stored Request is reported as RequestSent before any hash
        /// check. Each read of Status reruns the WMI disk query through IsValid.
        /// </summary>
        public ActivationStatus Status
        {
            get
            {
                SaveLog("Status()");
                if (IsActivationRequest())
                {
                    SaveLog("  Activation request");
                    return ActivationStatus.RequestSent;
                }
                if (IsValidActivation())
                {
                    SaveLog("  Activated ok");
                    return ActivationStatus.ActivatedOk;
                }
                SaveLog("  Not activated");
                return ActivationStatus.NotActivated;
            }
        }


        private void LoadActivationData()
        {
            SaveLog("LoadActivationData()");
            activationData = null;

            if (!File.Exists(ActivationFile))
            {
                SaveLog("  No activation data");
                return;
            }
            string[] buf = File.ReadAllLines(ActivationFile);

            // WriteAllLines in Save ends every line with a newline, and ReadAllLines yields no
            // extra empty element for it, so a saved record reads back as exactly four lines. Any
            // other line count leaves Data null, which gives NotActivated.
            if (buf.Length != 4)
                return;
            // An unrecognised tag keeps the record with type Unknown. Status then depends only on
            // whether its hash still matches.
            ActivationData.DataType type = ActivationData.DataType.Unknown;
            if (buf[0] == "REQUEST")
                type = ActivationData.DataType.Request;
            if (buf[0] == "ACTIVATION")
                type = ActivationData.DataType.Activation;

            string username = buf[1];
            string apikey = buf[2];
            string hash = buf[3];
            SaveLog("  Activation data: username: " + username);

            activationData = new ActivationData(type, username, apikey, hash);
        }


        /// <summary>
        /// Replaces the record in memory only; Save must be called to write it to the activation
        /// file.
        /// </summary>
        public void Set(ActivationData activationData)
        {
            SaveLog("Set()");
            SaveLog("  activation data: username: " + activationData.Username + ", type: " + activationData.Type);
            this.activationData = activationData;
        }




        private bool IsValidActivation()
        {
            SaveLog("IsValidActivation()");
            if (Data == null)
            {
                SaveLog("  data == null");
                return false;
            }
            SaveLog("  data.isvalid() = " + Data.IsValid());
            return Data.IsValid();
        }
      
        void SaveLog(string txt)
        {
            if (!logEnabled)
                return;

            string curTime = DateTime.Now.ToString("u");
            File.AppendAllText(ActivationLogFile, curTime + ":" + txt + Environment.NewLine);
        }

        /// <summary>
        /// Overwrites the activation file with Package's four lines. Data must be set first,
        /// because the log line reads Data.Username before anything else.
        /// </summary>
        public void Save()
        {
            SaveLog("Save()");
            SaveLog("  activation data: username: " + Data.Username + ", type: " + Data.Type);
            string [] buf = Data.Package();
            File.WriteAllLines(ActivationFile, buf);
        }

        private bool IsActivationRequest()
        {
            SaveLog("IsActivationRequest()");
            if (Data == null)
            {
                SaveLog("  Data == null");
                return false;
            }

            SaveLog("  " + Data.Type + " ? " + ActivationData.DataType.Request + " = " + (Data.Type == ActivationData.DataType.Request));

            return Data.Type == ActivationData.DataType.Request;
        }

    }
}
