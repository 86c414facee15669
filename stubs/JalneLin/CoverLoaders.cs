// Stand-in for the maker's music service client: the cover loader base and the item of a cover search.
using System.Collections.Generic;

namespace CoverLoaders
{
    public abstract class CoverLoader
    {
        public abstract List<CoverItem> Search(string artist, string title);
    }

    public class CoverItem
    {
        public string Url { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string Source { get; set; }
    }
}
