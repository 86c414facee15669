using System.Collections.Generic;
using System.Linq;
using Tagman.Model;

namespace Tagman.ViewModel
{
	/// <summary>
	/// Reads tags from the last folders of the path; each '\' in the pattern is one folder level.
	/// </summary>
	public class FolderNameSchema : NameSchema
	{
		public FolderNameSchema(int id, string pattern) : base(id, pattern)
		{
		}

		public override Dictionary<Tag, string> GetValues(string path)
		{
			var folders = SplitPath(path).Reverse().Skip(1).Reverse().ToList();
			var levels = Pattern.Split('\\').Length;
			if (folders.Count < levels) return new Dictionary<Tag, string>();
			return Match(string.Join(@"\", folders.Skip(folders.Count - levels)));
		}
	}
}
