using System.Collections.Generic;

namespace JalneLin.CoverLoaders
{
    /// <summary>
    /// Reply shape of a cover-art lookup; property names must match the JSON keys.
    /// </summary>
    public class CoverItemResponse
    {
        /// <summary>
        /// Refers to the root CoverLoaders namespace, not JalneLin.CoverLoaders.
        /// </summary>
        public List<global::CoverLoaders.CoverItem> Data { get; set; }
        public string Msg { get; set; }
        public bool Success { get; set; }
    }
}
