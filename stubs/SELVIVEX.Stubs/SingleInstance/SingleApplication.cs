// A stand-in for the SingleInstance library's SingleApplication, written from its caller
// (Program.Main): Run() tells whether this is the only running copy of the program.
using System;
using System.IO;
using System.Reflection;

namespace SingleInstance
{
    public static class SingleApplication
    {
        private static FileStream lockFile;

        /// <summary>
        /// True for the first copy of the program run by this user; false while another copy
        /// runs. The first copy holds a lock on a file in the temp folder until it ends (the
        /// operating system drops the lock with the process).
        /// </summary>
        public static bool Run()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            string path = Path.Combine(Path.GetTempPath(),
                entry.GetName().Name + "." + Environment.UserName + ".lock");
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                fs.Lock(0, 1);
            }
            catch (IOException)
            {
                if (fs != null)
                {
                    fs.Dispose();
                }
                return false;
            }

            lockFile = fs;
            return true;
        }
    }
}
