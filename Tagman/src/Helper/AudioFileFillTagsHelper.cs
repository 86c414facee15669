/*
 * Static helpers for tag patterns and for filling an audio file's tags from values parsed out of
 * its file name and folder name. One method escapes a small set of regex metacharacters, and
 * another replaces placeholder codes such as {I} with localized field names. FillAudioFile sets
 * six tag properties, and each value comes from GetCorrectValue, which chooses between the two
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using Tagman.Model;
using Tagman.ViewModel;

namespace Tagman.Helper
{
    internal class AudioFileFillTagsHelper
    {
        internal static string GenerateEscapeRegexPattern(string pattern)
        {
            // Backslash is escaped first so that the backslashes added by the later replacements
            // are not doubled again. Only these six characters are escaped; for example a.b(c)
            // becomes a\.b\(c\), while characters such as *, ? or ] pass through unchanged.
            return pattern.Replace(@"\", @"\\")
                .Replace(".", @"\.")
                .Replace("[", @"\[")
                .Replace("+", @"\+")
                .Replace("(", @"\(")
                .Replace(")", @"\)");
        }

        internal static string GenerateUserFriendlyPattern(string pattern)
        {
            // Codes that are not listed here, or typed with other casing, stay in the text as
            // written.
            return pattern.Replace("{I}", C.L.Artist)
                .Replace("{A}", C.L.Album)
                .Replace("{T}", C.L.Title)
                .Replace("{G}", C.L.Genre)
                .Replace("{N}", C.L.TrackNumber)
                .Replace("{Y}", C.L.Year)
                .Replace("{P}", C.L.Placeholder);
        }

        internal static void FillAudioFile(AudioFile file, Dictionary<Tag, string> fileNameTags, Dictionary<Tag, string> folderNameTags, bool folderFirst)
        {
            if (file == null) return;

            // When both dictionaries are null or empty the file is left untouched. Otherwise all
            // six properties are overwritten, and a tag that neither dictionary holds becomes
            // null.
            if ((fileNameTags != null && fileNameTags.Count > 0) || (folderNameTags != null && folderNameTags.Count > 0))
            {
                file.Artist = GetCorrectValue(Tag.Artist, fileNameTags, folderNameTags, folderFirst);
                file.Title = GetCorrectValue(Tag.Title, fileNameTags, folderNameTags, folderFirst);
                file.Album = GetCorrectValue(Tag.Album, fileNameTags, folderNameTags, folderFirst);
                file.Genre = GetCorrectValue(Tag.Genre, fileNameTags, folderNameTags, folderFirst);
                file.TrackNo = GetCorrectValue(Tag.TrackNo, fileNameTags, folderNameTags, folderFirst);
                file.Year = GetCorrectValue(Tag.Year, fileNameTags, folderNameTags, folderFirst);
            }
        }

        /// <summary>
        /// The file-name value is taken first. The folder-name value replaces it when the file-name
        /// value is null or empty, or when folderFirst is true. For example, with file {Artist: X}
        /// and folder {Artist: Y} the result is X, or Y with folderFirst set. A tag absent from
        /// both gives null.
        /// </summary>
        private static string GetCorrectValue(Tag tag,
            Dictionary<Tag, string> fileNameTags, Dictionary<Tag, string> folderNameTags, bool folderFirst)
        {
            string newValue = null;
            if ((fileNameTags != null && fileNameTags.Count > 0) || (folderNameTags != null && folderNameTags.Count > 0))
            {
                if (fileNameTags != null && fileNameTags.ContainsKey(tag))
                {
                    newValue = fileNameTags[tag];
                }
                if (folderNameTags != null && folderNameTags.ContainsKey(tag))
                {
                    if (string.IsNullOrEmpty(newValue))
                    {
                        newValue = folderNameTags[tag];
                    }
                    else
                    {
                        if (folderFirst) newValue = folderNameTags[tag];
                    }
                }
            }

            return newValue;
        }
    }
}
