// Small replacement of the maker's GUI library: formats a value with a text of the app's language class.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace AbGui.Converters
{
    /// <summary>
    /// Holds the default language type apart from the converter, so setting it loads no WPF type.
    /// </summary>
    public class LocalizedStringFormat
    {
        public static Type DefaultLanguageTypeToApplyToConversions { get; set; }
    }

    /// <summary>
    /// The parameter (or else the value) names a string property of the language type's static Instance;
    /// that text is the format applied to the value.
    /// </summary>
    public class StringToLocalizedStringFormatConverter : LocalizedStringFormat, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = DefaultLanguageTypeToApplyToConversions;
            var name = (parameter ?? value) as string;
            if (type == null || string.IsNullOrEmpty(name))
                return value;
            var instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            var format = type.GetProperty(name)?.GetValue(instance) as string;
            return format == null ? value : string.Format(format, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
