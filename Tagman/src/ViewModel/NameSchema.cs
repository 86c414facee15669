/*
 * Turns a name pattern into an anchored regular expression. Placeholders are replaced by named
 * groups that subclasses read through Match, one value per Tag. The placeholders are {I}, {T}, {A}
 * and {G}, which take any text lazily. {N} takes digits, {Y} takes exactly four digits, and {P}
 * takes text without keeping it.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tagman.Helper;
using Tagman.Model;

namespace Tagman.ViewModel
{
	/// <summary>
	/// A name pattern such as "{I}-{T}", matched as a regular expression.
	/// </summary>
	public abstract class NameSchema
	{
		private static readonly Dictionary<string, string> Groups = new Dictionary<string, string>
		{
			{ "{I}", "(?<Artist>.+?)" }, { "{T}", "(?<Title>.+?)" }, { "{A}", "(?<Album>.+?)" },
			{ "{G}", "(?<Genre>.+?)" }, { "{N}", @"\s*(?<TrackNo>\d+)\s*" }, { "{Y}", @"\s*(?<Year>\d{4})\s*" }, { "{P}", ".*?" }
		};

		private readonly Regex _regex;

		protected NameSchema(int id, string pattern)
		{
			Id = id;
			Pattern = pattern;
			var regex = AudioFileFillTagsHelper.GenerateEscapeRegexPattern(pattern);
			// Placeholders left in the escaped pattern are swapped for their groups.
			foreach (var group in Groups) regex = regex.Replace(group.Key, group.Value);
			// Anchored at both ends, so the whole text must match, not just part of it.
			_regex = new Regex("^" + regex + "$");
		}

		public int Id { get; }

		public string Pattern { get; }

		public string Name
		{
			get { return AudioFileFillTagsHelper.GenerateUserFriendlyPattern(Pattern); }
		}

		public abstract Dictionary<Tag, string> GetValues(string path);

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// The path's parts without empty ones, split at either separator.
		/// </summary>
		protected static string[] SplitPath(string path)
		{
			return (path ?? "").Split(new[] { '\\', '/' }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		protected Dictionary<Tag, string> Match(string text)
		{
			var values = new Dictionary<Tag, string>();
			var match = _regex.Match(text ?? "");
			// No match gives an empty dictionary, never null.
			if (!match.Success) return values;
			foreach (Tag tag in System.Enum.GetValues(typeof(Tag)))
			{
				// Tags without a group in this pattern get a failed group and are skipped.
				var group = match.Groups[tag.ToString()];
				// Values are trimmed, and values made only of spaces are left out.
				if (group.Success && group.Value.Trim().Length > 0) values[tag] = group.Value.Trim();
			}
			return values;
		}
	}
}
