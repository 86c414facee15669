// Stand-in for the outside program MftIndexReader.exe: lists the files with one extension below a drive or path.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace MftIndexReader
{
    public static class Program
    {
        /// <summary>
        /// D=&lt;drive&gt; F=&lt;outfile&gt; [P=&lt;path&gt;] E=&lt;ext&gt;, one argument each: writes the count, then one full path a
        /// line; on error exit 1 with the message in the out file.
        /// </summary>
        public static int Main(string[] args)
        {
            var values = args.Where(a => Regex.IsMatch(a, "^[DFPE]=")).ToDictionary(a => a.Substring(0, 1), a => a.Substring(2));
            if (!values.TryGetValue("F", out var outFile))
            {
                Console.Error.WriteLine("MftIndexReader D=<drive> F=<outfile> [P=<path>] E=<ext>");
                return 2;
            }
            try
            {
                var drive = values["D"].EndsWith(":") ? values["D"] + Path.DirectorySeparatorChar : values["D"];
                var root = values.TryGetValue("P", out var path) ? Path.Combine(drive, path) : drive;
                var options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true, MatchCasing = MatchCasing.CaseInsensitive, AttributesToSkip = FileAttributes.ReparsePoint };
                var files = Directory.GetFiles(root, "*" + values["E"], options);
                File.WriteAllLines(outFile, new[] { files.Length.ToString() }.Concat(files), Encoding.UTF8);
                return 0;
            }
            catch (Exception e)
            {
                File.WriteAllText(outFile, e.Message, Encoding.UTF8);
                return 1;
            }
        }
    }
}
