using System.Collections.Generic;
using System.Linq;
using Tagman.Model;

namespace Tagman.ViewModel
{
	/// <summary>
	/// Reads tags from the file name without its extension.
	/// </summary>
	public class FileNameSchema : NameSchema
	{
		public FileNameSchema(int id, string pattern) : base(id, pattern)
		{
		}

		public override Dictionary<Tag, string> GetValues(string path)
		{
			return Match(System.IO.Path.GetFileNameWithoutExtension(SplitPath(path).LastOrDefault() ?? ""));
		}
	}
}
