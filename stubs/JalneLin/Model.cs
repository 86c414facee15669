// Stand-in for the maker's music service client: the reply types of the service.
using System.Collections.Generic;

namespace JalneLin.Model
{
    public class Release
    {
        public string ArtistName { get; set; }
        public string Title { get; set; }
        public string Id { get; set; }
        public string Mid { get; set; }
        public string Asin { get; set; }
        public List<string> MediumIds { get; set; }
    }

    public class Track
    {
        public string ArtistName { get; set; }
        public string Title { get; set; }
        public double? Score { get; set; }
        public int? Sources { get; set; }
        public List<TrackRelease> Releases { get; set; }
    }

    public class TrackRelease
    {
        public string ArtistName { get; set; }
        public string Title { get; set; }
        public string Id { get; set; }
        public string Mid { get; set; }
        public string Asin { get; set; }
        public int? Position { get; set; }
        public List<string> MediumIds { get; set; }
        public List<ReleaseInfo> ReleaseInfos { get; set; }
    }

    public class ReleaseInfo
    {
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public int? Year { get; set; }
    }
}
