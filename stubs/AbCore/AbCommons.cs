// Small replacement of the maker's common library: licence type and command-line arguments.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AbCommons.Enums
{
    public enum LicenseTypeEnum
    {
        Trial = 200
    }
}

namespace AbCommons.Collections
{
    public static class DictionaryHelper
    {
        public static Dictionary<string, string> CommandLineArgsToDictionary(string[] args, List<string> expectedKeys)
        {
            var result = new Dictionary<string, string>();
            foreach (var arg in args ?? new string[0])
            {
                var index = arg.IndexOf('=');
                if (index <= 0) continue;
                var name = arg.Substring(0, index).Trim();
                var key = expectedKeys?.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
                if (key != null) result[key] = arg.Substring(index + 1).Trim().Trim('"');
            }
            return result;
        }
    }
}
