// Stand-in for the maker's translation editor: opens or creates a language file and lists its entries.
using System;
using System.IO;
using System.Linq;
using AbSettings;

namespace AbFlexTransEditor
{
    public static class Program
    {
        /// <summary>
        /// "default" (the default.lang of the app's lang folder) or: filepath="&lt;file&gt;" appName="&lt;app&gt;" showinstructions=true.
        /// </summary>
        public static int Main(string[] args)
        {
            var values = args.Where(a => a.Contains('=')).ToDictionary(a => a.Substring(0, a.IndexOf('=')).ToLowerInvariant(), a => a.Substring(a.IndexOf('=') + 1));
            // The app this editor ships beside, unless another is named.
            G.S.AppName = values.TryGetValue("appname", out var appName) ? appName : "Tagman";
            var path = values.TryGetValue("filepath", out var file) ? file : G.GetLocalAppDataLangPath() + "default.lang";
            if (!File.Exists(path))
            {
                AbFlexTrans.AbFlexTrans.WriteToFile(new AbFlexTrans.AbFlexTrans(), path);
                Console.WriteLine("Created " + path);
            }
            var language = AbFlexTrans.AbFlexTrans.LoadFromFile(path);
            Console.WriteLine(path + ": " + language.Entries.Count + " entries");
            foreach (var entry in language.Entries)
            {
                Console.WriteLine(entry.Key + "=" + entry.Value);
            }
            if (values.TryGetValue("showinstructions", out var show) && show == "true")
            {
                Console.WriteLine("Each line of the file is key=value; edit the values in a text editor and restart the app.");
            }
            return 0;
        }
    }
}
