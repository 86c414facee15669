// Stand-in for the maker's web services on loopback: the music service over a catalogue folder, and the update query.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CoverLoaders;
using JalneLin;
using JalneLin.CoverLoaders;
using JalneLin.Model;
using Newtonsoft.Json;

namespace StandInServer
{
    /// <summary>
    /// Music service, below the url given at start (read by JalneLin.JalneLinService and JalneLinCoverLoader):
    /// GET recognize?fp=&lt;fingerprint&gt; → JSON list of Track, every catalogue track with that fingerprint;
    /// GET coversearch?artist=&lt;artist&gt;&amp;title=&lt;album or title&gt; → CoverItemResponse JSON;
    /// GET cover?id=&lt;release id&gt; → the release's embedded cover image, 404 when it has none.
    /// </summary>
    public class Server
    {
        private static readonly string[] s_extensions = { ".mp3", ".flac", ".wav" };
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _url;
        private readonly List<Entry> _catalogue;
        private readonly Dictionary<string, string> _apps;
        private readonly string _downloadLink;

        private Server(string url, string catalogue, IDictionary<string, string> apps, string downloadLink)
        {
            _url = url;
            _catalogue = Directory.EnumerateFiles(catalogue, "*", SearchOption.AllDirectories)
                .Where(path => s_extensions.Contains(Path.GetExtension(path).ToLowerInvariant()))
                .Select(Read).ToList();
            _apps = new Dictionary<string, string>(apps ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
            _downloadLink = downloadLink ?? "";
        }

        public int CatalogueCount => _catalogue.Count;

        /// <summary>
        /// Reads the catalogue folder and serves at url (and at updateUrl when given); apps maps app name to its newest version.
        /// </summary>
        public static Server Start(string url, string catalogue, string updateUrl = null, IDictionary<string, string> apps = null, string downloadLink = null)
        {
            var server = new Server(url, catalogue, apps, downloadLink);
            server._listener.Prefixes.Add(url);
            if (updateUrl != null && updateUrl != url)
            {
                server._listener.Prefixes.Add(updateUrl);
            }
            server._listener.Start();
            new Thread(server.Listen) { IsBackground = true }.Start();
            return server;
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            try
            {
                switch (context.Request.Url.Segments.Last())
                {
                    case "recognize":
                        ReplyJson(context, 200, Recognize(query["fp"]));
                        break;
                    case "coversearch":
                        ReplyJson(context, 200, SearchCovers(query["artist"], query["title"]));
                        break;
                    case "cover":
                        var entry = _catalogue.FirstOrDefault(e => e.ReleaseId == query["id"] && e.Cover != null);
                        if (entry == null)
                        {
                            Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("No cover for this release"));
                        }
                        else
                        {
                            Reply(context, 200, entry.CoverMimeType, entry.Cover);
                        }
                        break;
                    case "query":
                        Update(context, query["app"]);
                        break;
                    default:
                        Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("Unknown request"));
                        break;
                }
            }
            catch (Exception e)
            {
                Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
            }
        }

        private List<Track> Recognize(string fingerprint)
        {
            var matches = _catalogue.Where(e => e.Fingerprint == fingerprint).ToList();
            return matches.GroupBy(e => (e.Artist, e.Title)).Select(g => new Track
            {
                ArtistName = g.Key.Artist,
                Title = g.Key.Title,
                Sources = g.Count(),
                Score = 100.0 * g.Count() / matches.Count,
                Releases = g.Select(e => new TrackRelease
                {
                    ArtistName = e.AlbumArtist,
                    Title = e.Album,
                    Id = e.ReleaseId,
                    Mid = e.Mid,
                    Asin = e.Asin,
                    Position = e.Track == 0 ? null : (int?)e.Track,
                    MediumIds = new List<string> { e.ReleaseId + "-" + Math.Max(e.Disc, 1) },
                    ReleaseInfos = string.IsNullOrEmpty(e.Country) && e.Year == 0 ? new List<ReleaseInfo>() : new List<ReleaseInfo>
                    {
                        new ReleaseInfo { CountryCode = e.Country, CountryName = CountryName(e.Country), Year = e.Year == 0 ? null : (int?)e.Year }
                    }
                }).ToList()
            }).OrderByDescending(t => t.Score).ToList();
        }

        private CoverItemResponse SearchCovers(string artist, string title)
        {
            var covers = _catalogue
                .Where(e => e.Cover != null && (Same(artist, e.AlbumArtist) || Same(artist, e.Artist)) && (Same(title, e.Album) || Same(title, e.Title)))
                .GroupBy(e => e.ReleaseId).Select(g => g.First())
                .Select(e => new CoverItem { Url = _url + "cover?id=" + e.ReleaseId, Width = e.CoverSize.Width, Height = e.CoverSize.Height, Source = Path.GetFileName(e.Path) })
                .ToList();
            return new CoverItemResponse { Success = covers.Count > 0, Msg = "Covers found: " + covers.Count, Data = covers };
        }

        /// <summary>
        /// Update query (the ApiEndpoint setting, asked by AbApi.AbApiCall):
        /// GET query?app=&lt;AppName&gt;&amp;version=&lt;AppVersion&gt; → {"Version":"x.y.z","DownloadLink":"..."}, the newest
        /// version given at start for that app (the caller compares it with its own); 404 {"Error":...} for an app not given.
        /// </summary>
        private void Update(HttpListenerContext context, string app)
        {
            if (app != null && _apps.TryGetValue(app, out var version))
            {
                ReplyJson(context, 200, new { Version = version, DownloadLink = _downloadLink });
            }
            else
            {
                ReplyJson(context, 404, new { Error = "Unknown app " + app });
            }
        }

        private static bool Same(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static string CountryName(string code)
        {
            try
            {
                return string.IsNullOrEmpty(code) ? null : new RegionInfo(code).EnglishName;
            }
            catch (ArgumentException)
            {
                return code;
            }
        }

        private static void ReplyJson(HttpListenerContext context, int status, object value)
        {
            Reply(context, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }

        private static Entry Read(string path)
        {
            using (var file = TagLib.File.Create(path))
            {
                var tag = file.Tag;
                var albumArtist = tag.FirstAlbumArtist ?? tag.FirstPerformer;
                var hash = SHA1.HashData(Encoding.UTF8.GetBytes(albumArtist + "\n" + tag.Album));
                var picture = tag.Pictures.FirstOrDefault(p => p.Type == TagLib.PictureType.FrontCover) ?? tag.Pictures.FirstOrDefault();
                return new Entry
                {
                    Path = path,
                    Fingerprint = Fingerprint.Of(path),
                    Artist = tag.JoinedPerformers,
                    Title = tag.Title,
                    Album = tag.Album,
                    AlbumArtist = albumArtist,
                    Track = tag.Track,
                    Disc = tag.Disc,
                    Year = tag.Year,
                    Country = tag.MusicBrainzReleaseCountry,
                    ReleaseId = Convert.ToHexString(hash, 0, 8).ToLowerInvariant(),
                    Mid = new Guid(hash.AsSpan(0, 16)).ToString(),
                    Asin = "B0" + Convert.ToHexString(hash, 16, 4),
                    Cover = picture?.Data.Data,
                    CoverMimeType = picture?.MimeType,
                    CoverSize = picture == null ? default : ImageSize(picture.Data.Data)
                };
            }
        }

        /// <summary>
        /// Width and height from a PNG or JPEG header; 0 for other formats.
        /// </summary>
        private static (int Width, int Height) ImageSize(byte[] d)
        {
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P')
            {
                return (d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
            }
            for (var i = 2; d.Length > 1 && d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length && d[i] == 0xFF; i += 2 + (d[i + 2] << 8 | d[i + 3]))
            {
                if (d[i + 1] >= 0xC0 && d[i + 1] <= 0xCF && d[i + 1] != 0xC4 && d[i + 1] != 0xC8 && d[i + 1] != 0xCC)
                {
                    return (d[i + 7] << 8 | d[i + 8], d[i + 5] << 8 | d[i + 6]);
                }
            }
            return (0, 0);
        }

        private class Entry
        {
            public string Path, Fingerprint, Artist, Title, Album, AlbumArtist, Country, ReleaseId, Mid, Asin, CoverMimeType;
            public uint Track, Disc, Year;
            public byte[] Cover;
            public (int Width, int Height) CoverSize;
        }
    }
}
