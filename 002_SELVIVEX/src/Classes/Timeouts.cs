using SELVIVEX.Classes.Events;

namespace SELVIVEX.Classes
{
    /// <summary>
    /// The second of each team timeout of a match, taken from its timeout events: A is the home
    /// team, B the guest team, then the half and the first or second timeout in it. -1 means the
    /// timeout was not taken.
    /// </summary>
    public class Timeouts
    {
        private readonly Match match;

        public int A11 { get; set; }
        public int A12 { get; set; }
        public int A21 { get; set; }
        public int A22 { get; set; }
        public int B11 { get; set; }
        public int B12 { get; set; }
        public int B21 { get; set; }
        public int B22 { get; set; }

        public Timeouts(Match match)
        {
            this.match = match;
            Clear();
        }

        private void Clear()
        {
            A11 = A12 = A21 = A22 = -1;
            B11 = B12 = B21 = B22 = -1;
        }

        /// <summary>
        /// Reads the seconds again from the match's events.
        /// </summary>
        public void Refresh()
        {
            Clear();
            foreach (iEvent evt in match.Events.Items)
            {
                if (evt is Timeout)
                {
                    match.AddTimeout(evt);
                }
            }
        }
    }
}
