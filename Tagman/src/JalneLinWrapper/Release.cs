/*
 * Holds the data for one release of a track: identifiers, title, artist, country, date parts,
 * medium ids, score, position and a downloaded image path. ToString builds a display line from the
 * title, country code and year.
 */
using System.Collections.Generic;
using System.Text;

namespace Tagman.JalneLinWrapper
{
    public class Release
    {
        string _id = null;
        string _gid = null;
        string _name = null;
        string _artistName = null;
        string _countryName = null;
        string _countryShortName = null;
        string _asin = null;
        /// <summary>
        /// The date parts are nullable. The JalneLinService mapping sets only the year, so day and
        /// month stay null there.
        /// </summary>
        short? _dateDay = null;
        short? _dateMonth = null;
        short? _dateYear = null;
        List<string> _mediumIds = null;
        /// <summary>
        /// Score is not nullable and stays 0 until set.
        /// </summary>
        double _score;
        short? _position = null;
        int? _mediumPosition = null;
        System.Uri _downloadedImage = null;


        public string Id { get { return _id; } set { _id = value; } }
        public string Gid { get { return _gid; } set { _gid = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string ArtistName { get { return _artistName; } set { _artistName = value; } }

        public string CountryName { get { return _countryName; } set { _countryName = value; } }
        public string CountryShortName { get { return _countryShortName; } set { _countryShortName = value; } }

        public string Asin { get { return _asin; } set { _asin = value; } }
        public short? DateDay { get { return _dateDay; } set { _dateDay = value; } }
        public short? DateMonth { get { return _dateMonth; } set { _dateMonth = value; } }
        public short? DateYear { get { return _dateYear; } set { _dateYear = value; } }
        public List<string> Mediumids { get { return _mediumIds; } set { _mediumIds = value; } }
        public double Score { get { return _score; } set { _score = value; } }
        public short? Position { get { return _position; } set { _position = value; } }
        public int? MediumPosition { get { return _mediumPosition; } set { _mediumPosition = value; } }

        public System.Uri DownloadedImagePath { get { return _downloadedImage; } set { _downloadedImage = value; } }

        /// <summary>
        /// Adds country and year in parentheses after the name. With both it gives, for example,
        /// "Greatest Hits (DE / 1999)"; with only a country, "(DE)"; with only a year, "(1999)";
        /// with neither, the bare name. An empty name makes the text start with a space, as in "
        /// (DE)". An empty name with no country or year gives an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            if (!string.IsNullOrEmpty(Name))
            {
                str.Append(Name);
            }

            if (!string.IsNullOrEmpty(CountryShortName))
            {
                if (DateYear != null)
                {
                    str.Append(" (" + CountryShortName + " / " + DateYear.Value + ")");
                }
                else
                {
                    str.Append(" (" + CountryShortName + ")");
                }
            }
            else if (DateYear != null)
            {
                str.Append(" (" + DateYear.Value + ")");
            }

            return str.ToString();
        }
    }
}
