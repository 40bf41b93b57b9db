/*
 * Contract shared by all match events: id and time in seconds, display and statistics text, what
 * the statistics app may edit or create, an editing dialog, a numeric type code, and save, delete
 * and update operations.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Windows.Forms;

namespace SELVIVEX.Classes.Events
{
    public interface iEvent
    {
        int Id { get; set;  }
        int Seconds { get; set; }
        string Minute { get; }
        [Newtonsoft.Json.JsonIgnore]
        string Description { get; }
        string StatsDescription { get; }
        bool CanStatisticEdit { get; }
        bool CanStatisticCreate { get; }
        bool HasStatisticData { get; }

        Form EventDialog();
        int GetEventType();
        int Save();
        void Delete();
        void Update();
    }
}
