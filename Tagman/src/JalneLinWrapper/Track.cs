/*
 * Holds one recognized track with its artist, title, score, source count and candidate releases;
 * ToString joins the artist and the title.
 */
using System.Collections.Generic;
using System.Text;

namespace Tagman.JalneLinWrapper
{
    public class Track
    {
        string _id = null;
        string _mid = null;
        string _name = null;
        string _artistName = null;
        List<Release> _releases = null;
        double _score;
        double _sources;

        public string Id { get { return _id; } set { _id = value; } }
        public string Mid { get { return _mid; } set { _mid = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string ArtistName { get { return _artistName; } set { _artistName = value; } }
        /// <summary>
        /// Releases stays null until it is assigned; CreateTracks gives each track it builds a new
        /// list.
        /// </summary>
        public System.Collections.Generic.List<Release> Releases { get { return _releases; } set { _releases = value; } }
        public double Score { get { return _score; } set { _score = value; } }
        public double Sources { get { return _sources; } set { _sources = value; } }

        /// <summary>
        /// Gives "Artist - Title". With no artist the text starts with " - ", and with no title
        /// only the artist appears.
        /// </summary>
        public override string ToString()
        {
            var str = new StringBuilder();

            if (!string.IsNullOrEmpty(ArtistName))
            {
                str.Append(ArtistName);
            }

            if (!string.IsNullOrEmpty(Name))
            {
                str.Append(" - " + Name);
            }

            return str.ToString();
        }
    }
}
