using System;

namespace SELVIVEX.Classes 
{
    /// <summary>
    /// Razred, katerega objekt predstavlja podatke tistega, ki je s sistemom povezan kot StatisticMan.
    /// </summary>
    class StatisticMan
    {
        public String Name
        {
            get
            {
                return this.name;
            }
        }
        public String IP
        {
            get
            {
                return this.ip;
            }
        }
        public DateTime DtConnected
        {
            get
            {
                return this.dtConnected;
            }
        }

        /// <summary>
        /// There are no setters, so the values are fixed after construction.
        /// </summary>
        private String name = "";
        private String ip = "";
        /// <summary>
        /// Both constructors overwrite MinValue with the connection time.
        /// </summary>
        private DateTime dtConnected = DateTime.MinValue;

        /// <summary>
        /// Konstruktor, v katerega se podajo podatki za StatisticMan. name (ime), ip naslov, cas povezave.
        /// </summary>
        /// <param name="name">Ime tistega, ki je povezan</param>
        /// <param name="ip">IP naslov tistega, ki je povezan</param>
        public StatisticMan(String name, String ip)
        {
            this.name = name;
            // The address string is stored as given, without parsing.
            this.ip = ip;
            // Local clock time taken at construction; it cannot be passed in.
            this.dtConnected = DateTime.Now;
        }

        /// <summary>
        /// Konstruktor, v katerega se podajo podatki za StatisticMan. name (ime), ip naslov kot IPAddress, cas povezave.
        /// </summary>
        /// <param name="name">Ime tistega, ki je povezan</param>
        /// <param name="iPAddress">IP naslov tistega, ki je povezan</param>
        public StatisticMan(String name, System.Net.IPAddress iPAddress)
        {
            this.name = name;
            // Stored as text, so both constructors expose IP the same way. A null iPAddress throws
            // here.
            this.ip = iPAddress.ToString();
            this.dtConnected = DateTime.Now;
        }
    }
}
