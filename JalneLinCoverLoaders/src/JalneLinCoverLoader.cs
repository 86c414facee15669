/*
 * Looks up covers for an artist and title in the service's cover search and turns the JSON reply
 * into cover items. It blocks the calling thread until the reply arrives.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;

namespace JalneLin.CoverLoaders
{
    /// <summary>
    /// Asks the music service's cover search; a reply without success or data gives no covers.
    /// </summary>
    public class JalneLinCoverLoader : global::CoverLoaders.CoverLoader
    {
        /// <summary>
        /// One client is shared by all loaders and all calls.
        /// </summary>
        private static readonly HttpClient s_http = new HttpClient();

        public override List<global::CoverLoaders.CoverItem> Search(string artist, string title)
        {
            // Null artist or title becomes an empty query value, and both values are escaped.
            var url = JalneLinService.ServiceAddress + "coversearch?artist=" + Uri.EscapeDataString(artist ?? "") + "&title=" + Uri.EscapeDataString(title ?? "");
            var response = JsonConvert.DeserializeObject<CoverItemResponse>(s_http.GetStringAsync(url).GetAwaiter().GetResult());
            // Any reply that is null, unsuccessful or without data gives an empty list, so callers
            // never get null from it.
            return response != null && response.Success && response.Data != null ? response.Data : new List<global::CoverLoaders.CoverItem>();
        }
    }
}
