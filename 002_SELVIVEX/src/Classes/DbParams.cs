/*
 * Describes the database files the app uses. Each DbParams pairs a file path with SQL statements,
 * in order, that build that file's tables. MainDb describes the shared match index under
 * MatchesPath. MatchDb describes a per-match database in a folder named by the match id, and
 * CurrentMatch applies MatchDb to Globals.CurrentMatch. Nothing here opens a file or runs a
 * statement.
 */
using ValtaVik;

namespace SELVIVEX.Classes
{
    public class DbParams
    {
        /// <summary>
        /// Full path of the database file, built from Globals.MatchesPath.
        /// </summary>
        public string File;
        /// <summary>
        /// Statements to run in array order; each insert relies on the create before it.
        /// </summary>
        public string[] InitScripts;
        
        /// <summary>
        /// Keeps the given array reference, so later changes to it by the caller show through here.
        /// </summary>
        public DbParams(string file, string[] initScripts){
            File = file;
            InitScripts = initScripts;
        }

        public static DbParams MainDb()
        {
            // MatchesPath is concatenated with no separator, so it must end in one. For example,
            // "Matches\\" gives "Matches\\Main.db3".
            var file = Globals.MatchesPath + "Main.db3";
            // The tables use IF NOT EXISTS. The Globals table must exist before its version row is
            // inserted, so the order matters. Tekme holds one summary row per match.
            string[] initScripts = new string[]
            {
                "CREATE TABLE IF NOT EXISTS Globals (key TEXT PRIMARY KEY, value TEXT)",
                "INSERT INTO Globals (key, value) VALUES ('version', '1')",
                "CREATE TABLE IF NOT EXISTS Tekme (id INTEGER, dt INTEGER, lokacija TEXT, domaci TEXT, gosti TEXT, status INTEGER)"
            };

            var p = new DbParams(file, initScripts);
            return p;
        }

        public static DbParams MatchDb(int idMatch)
        {
            // For idMatch 42 this gives MatchesPath + "42\\Match.db3", a Match.db3 file inside a
            // folder named after the id.
            var _filePath = Globals.MatchesPath + idMatch + "\\Match.db3";
            // These are plain CREATE TABLE statements without IF NOT EXISTS, so they suit only a
            // file that lacks these tables. On an existing match database the first statement
            // fails. Dogodki is the only table with a declared primary key, and Vloge is seeded
            // with a row whose id is 0.
            string[] _initScripts = new string[] {
                
                //MAIN TABLES

                "CREATE TABLE Globals (key TEXT PRIMARY KEY, value TEXT)",
                "INSERT INTO Globals (key, value) VALUES ('version', '1')",

                "CREATE TABLE Tekma (" +
                    "id INTEGER, " +
                    "dt INTEGER, " +
                    "lokacija TEXT, " +
                    "domaci TEXT, " +
                    "gosti TEXT, " +
                    "dvorana TEXT, " +
                    "id_trener_domaci INTEGER, " +
                    "id_trener_gosti INTEGER, " +
                    "id_trener_pomocnik_domaci INTEGER, " +
                    "id_trener_pomocnik_gosti INTEGER, " +
                    "id_vodja_mostva_domaci INTEGER, " +
                    "id_vodja_mostva_gosti INTEGER, " +
                    "id_fizioterapevt_domaci INTEGER, " +
                    "id_fizioterapevt_gosti INTEGER, " +
                    "id_zdravnik INTEGER, " +
                    "id_casomerilec INTEGER, " +
                    "id_spremljevalec INTEGER, " +
                    "id_delegat INTEGER, " +
                    "id_sodnik_1 INTEGER, " +
                    "id_sodnik_2 INTEGER, " +
                    "kategorija TEXT, " +
                    "custom INTEGER, " +
                    "opomba TEXT, " +
                    "status INTEGER, " +
                    "id_podpisnik INTEGER, " +
                    "st_gledalcev INTEGER, " +
                    "kategorija_kljucna_beseda TEXT, " +
                    "vrsta_tekme INTEGER, " +
                    "id_podpisnik_delegat INTEGER, " + 
                    "id_podpisnik_sodnik INTEGER, " +
                    "id_podpisnik_sodnik2 INTEGER, " +
                    "podpisnik_tip_domaci INTEGER, " +
                    "id_podpisnik_domaci INTEGER, " +
                    "podpisnik_tip_gosti INTEGER, " +
                    "id_podpisnik_gosti INTEGER, " +
                    "id_zapisnikar INTEGER, " +
                    "zdravnik TEXT" +
                    ")",
    "CREATE TABLE Trenerji (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, geslo TEXT)",
    "CREATE TABLE TrenerjiPomocniki (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, geslo TEXT)",
    "CREATE TABLE Casomerilci (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, geslo TEXT)",
    "CREATE TABLE VodjeMostev (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, geslo TEXT)",
    "CREATE TABLE Fizioterapevti (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, geslo TEXT)",
    "CREATE TABLE Zdravniki (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, geslo TEXT)",
    "CREATE TABLE Zapisnikarji (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, geslo TEXT)",
    "CREATE TABLE Sodniki (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, geslo TEXT, up_ime TEXT, nov INTEGER)",
    "CREATE TABLE Delegati (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, geslo TEXT, up_ime TEXT, nov INTEGER)",
    "CREATE TABLE Spremljevalci (id INTEGER, ime TEXT, licenca TEXT, domaci INTEGER, nov INTEGER, imepriimek TEXT, geslo TEXT)",
    "CREATE TABLE Igralci (id INTEGER, ime TEXT, licenca INTEGER, st_dresa INTEGER, spremenjen INTEGER, domaci INTEGER, aktiven INTEGER, aktiven_na_tekmi INTEGER, kapitan INTEGER, id_vloga INTEGER, nov INTEGER)",
    "CREATE TABLE Dogodki (id INTEGER PRIMARY KEY, tip INTEGER, sekunda INTEGER, id_oseba INTEGER, id_oseba_tip INTEGER, pozicija_igralec INTEGER, pozicija_gol INTEGER, tip_obrambe INTEGER, id_vratar INTEGER, gol_7m INTEGER, dogodek INTEGER)",
    "CREATE TABLE Vloge (id INTEGER, naziv TEXT)",
                "INSERT INTO Vloge (id, naziv) VALUES (0, '')"
            };

            DbParams p = new DbParams(_filePath, _initScripts);
            return p;
        }

        public static DbParams CurrentMatch()
        {
            // Throws NullReferenceException when no match is current.
            return MatchDb(Globals.CurrentMatch.Id);
        }
    }
}
