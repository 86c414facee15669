/*
 * Passes cover searches, cover downloads and audio recognition to an inner JalneLin service. It
 * converts between that service's model types and this namespace's Track and Release. Recognition
 * results are grouped by artist. CreateTracks turns each artist's raw tracks into Track objects,
 * with one Release per release-info entry. IsLatin decides whether an artist's entry is added to
 * the returned dictionary in the first group or after it. The inner service is created once in the
 * constructor and shared by every call, including the temp folder setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;
using Tagman.ViewModel;

namespace Tagman.JalneLinWrapper
{
    /// <summary>
    /// Wraps JalneLin.JalneLinService and converts its model types into this namespace's Track and
    /// Release.
    /// </summary>
    public class JalneLinService
    {
        private static int i = 0;
        private JalneLin.JalneLinService _service;
        private List<CoverLoaders.CoverLoader> _coverLoaders;

        public JalneLinService(List<CoverLoaders.CoverLoader> coverLoaders = null)
        {
            // The cover loader list, which may be null, is handed to the inner service unchanged.
            _coverLoaders = coverLoaders;
            _service = new JalneLin.JalneLinService(_coverLoaders);
        }

        public void SetNewTempFolder(string tempFolder)
        {
            if (_service != null)
            {
                _service.TempFolder = tempFolder;
            }
        }

        public string LastResponse => _service.LastResponse;

        public List<CoverLoaders.CoverItem> SearchForCover(Release release)
        {
            // Only the artist name and title are copied into the request; all identifiers are left
            // unset.
            var r = new JalneLin.Model.Release
            {
                ArtistName = release.ArtistName,
                Title = release.Name
            };

            return _service.SearchForCover(r);
        }

        public BitmapImage GetCover(Release release)
        {
            if (release == null)
            {
                throw new ArgumentNullException(nameof(release));
            }

            // Unlike SearchForCover, only identifiers are copied here: Id, Gid as Mid, the medium
            // ids and the ASIN.
            var r = new JalneLin.Model.Release
            {
                Id = release.Id,
                Mid = release.Gid,
                MediumIds = release.Mediumids,
                Asin = release.Asin
            };

            return _service.GetCover(r);
        }

        public Dictionary<string, List<Track>> RecognizeMp3FileByArtists(string filePath)
        {
            var orderedResults = new Dictionary<string, List<Track>>();
            var specialResults = new Dictionary<string, List<Track>>();

            var tracksByArtists = _service.RecognizeMp3FileByArtists(filePath, JalneLin.JalneLinService.MergeMethod.Score );
            // Results arrive keyed by artist name; a null or empty result gives an empty
            // dictionary.
            if (tracksByArtists != null && tracksByArtists.Count > 0)
            {
                foreach (string artist in tracksByArtists.Keys)
                {
                    var tracks = CreateTracks(tracksByArtists[artist]);
                    // An artist whose tracks all lack releases ends up with an empty list and is
                    // dropped.
                    if (tracks != null && tracks.Count > 0)
                    {
                        // The keys come from a single dictionary, so Add never meets a duplicate
                        // artist.
                        if (IsLatin(artist))
                        {
                            orderedResults.Add(artist, tracks);
                        }
                        else
                        {
                            specialResults.Add(artist, tracks);
                        }
                    }
                }
            }

            // Artists with non-Latin names are inserted only after every Latin-script artist, so
            // they come later in insertion order.
            if (specialResults.Count > 0)
            {
                foreach (var keyvaluepair in specialResults)
                {
                    orderedResults.Add(keyvaluepair.Key, keyvaluepair.Value);
                }
            }

            return orderedResults;
        }

        /// <summary>
        /// Converts raw tracks to Track objects and skips any track with no releases. A missing
        /// Score or Sources becomes 0. Each raw release expands into one Release per release-info
        /// entry, carrying that entry's country and year. For example, a release with three infos
        /// yields three Release objects sharing the same ids and title. A release without infos
        /// yields one Release with no country or year. Null input gives an empty list.
        /// </summary>
        System.Collections.Generic.List<Track> CreateTracks(System.Collections.Generic.List<JalneLin.Model.Track> tracks)
        {
            var list = new System.Collections.Generic.List<Track>();

            if (tracks != null && tracks.Count > 0)
            {
                foreach (var track in tracks)
                {
                    if (track.Releases != null && track.Releases.Count > 0)
                    {
                        var t = new Track
                        {
                            ArtistName = track.ArtistName,
                            Name = track.Title
                        };

                        if (track.Score != null)
                        {
                            t.Score = track.Score.Value;
                        }
                        else
                        {
                            t.Score = 0;
                        }

                        if (track.Sources != null)
                        {
                            t.Sources = track.Sources.Value;
                        }
                        else
                        {
                            t.Sources = 0;
                        }

                        t.Releases = new System.Collections.Generic.List<Release>();    
                        foreach (JalneLin.Model.TrackRelease trackRelease in track.Releases)
                        {
                            if (trackRelease.ReleaseInfos != null && trackRelease.ReleaseInfos.Count > 0)
                            {
                                foreach (var releaseInfo in trackRelease.ReleaseInfos)
                                {
                                     // The short? casts keep a missing year or position null.
                                     var release = new Release
                                    {
                                        ArtistName = trackRelease.ArtistName,
                                        Asin = trackRelease.Asin,
                                        Gid = trackRelease.Mid,
                                        Id = trackRelease.Id,
                                        Name = trackRelease.Title,
                                        CountryName = releaseInfo.CountryName,
                                        CountryShortName = releaseInfo.CountryCode,
                                        DateYear = (short?)releaseInfo.Year,
                                        Position = (short?)trackRelease.Position,
                                        Mediumids = trackRelease.MediumIds,
                                    };

                                     t.Releases.Add(release);
                                }
                            }
                            else
                            {
                                var release = new Release
                                {
                                    ArtistName = trackRelease.ArtistName,
                                    Asin = trackRelease.Asin,
                                    Gid = trackRelease.Mid,
                                    Id = trackRelease.Id,
                                    Name = trackRelease.Title,
                                    Position = (short?)trackRelease.Position,
                                    Mediumids = trackRelease.MediumIds,
                                };

                                t.Releases.Add(release);
                            }

                        }

                        list.Add(t);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Round-trips the string through ISO-8859-1. Any character that code page lacks is
        /// replaced during encoding, so the decoded string differs and the result is false.
        /// </summary>
        private static bool IsValidIso_Latin1(string input) 
        {
            // Get the byte array with the proper encoding 
            byte[] inputAsIso_Latin1Bytes = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(input);

            // Get a string again from the that byte array 
            string inputAsString = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(inputAsIso_Latin1Bytes);

            // Check each character, if your string is the same then it's a ISO-8859-1 character         
            return string.Equals(input, inputAsString);
        }
        
        /// <summary>
        /// Runs the same round-trip test against ISO-8859-2.
        /// </summary>
        private static bool IsValidIso_Latin2(string input)
        {
            // Get the byte array with the proper encoding 
            byte[] inputAsIso_Latin2Bytes = System.Text.Encoding.GetEncoding("ISO-8859-2").GetBytes(input);

            // Get a string again from the that byte array 
            string inputAsString = System.Text.Encoding.GetEncoding("ISO-8859-2").GetString(inputAsIso_Latin2Bytes);

            // Check each character, if your string is the same then it's a ISO-8859-2 character         
            return string.Equals(input, inputAsString);
        }
        
        /// <summary>
        /// Returns true when no character lies outside the Basic Latin, Latin-1 Supplement and
        /// Latin Extended-A and -B blocks, so an empty string counts as Latin. For example, "Björk"
        /// passes, while a Cyrillic or CJK name fails. Digits, spaces and ASCII punctuation are in
        /// Basic Latin and pass.
        /// </summary>
        private static bool IsLatin(string input)
        {
            Regex regex = new Regex(@"[^\p{IsBasicLatin}\p{IsLatin-1Supplement}\p{IsLatinExtended-A}\p{IsLatinExtended-B}]");

            return !regex.IsMatch(input);
        }
    }
}
