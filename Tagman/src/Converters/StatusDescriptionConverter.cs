namespace Tagman.Converters
{
    using System;
    using System.Windows.Data;
    using Tagman;
    using Tagman.ViewModel;

    /// <summary>
    /// WPF converter that turns a Status value into its display text; the attribute declares Status
    /// as the source type and string as the target type for binding tools.
    /// </summary>
    [ValueConversion(typeof(Status), typeof(string))]
    public class StatusDescriptionConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Compares the status against each listed member in turn and returns the C.L string
        /// property whose name matches that member.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null binding source yields null rather than a description, so the target shows
            // nothing.
            if (value == null)
            {
                return null;
            }
            // The value must be a boxed Status; unboxing any other type throws
            // InvalidCastException here.
            Status status = (Status) value;

            if(status==Status.NoChanges) return C.L.NoChangesDescription;
            if(status==Status.Recognized) return C.L.RecognizedDescription;
            if(status==Status.EditedManually) return C.L.EditedDescription;
            if(status==Status.Verified) return C.L.VerifiedDescription;
            if (status == Status.NotFound) return C.L.NotFoundDescription;
            if (status == Status.FileReadOnly) return C.L.FileReadOnlyDescription;
            if (status == Status.FileLockedByOtherProcess) return C.L.FileLockedByOtherProcessDescription;
            if (status == Status.ID3v1AlbumTooLong) return C.L.ID3v1AlbumTooLongDescription;
            if (status == Status.ID3v1ArtistTooLong) return C.L.ID3v1ArtistTooLongDescription;
            if (status == Status.ID3v1InvalidGenreString) return C.L.ID3v1InvalidGenreStringDescription;
            if (status == Status.ID3v1TitleTooLong) return C.L.ID3v1TitleTooLongDescription;
            if (status == Status.ID3v1BadTrackNumFormat) return C.L.ID3v1BadTrackNumFormatDescription;

            if (status == Status.Error) return C.L.ErrorStatusDescription;
            if (status == Status.FileNotExist) return C.L.FileNotExistStatusDescription;
            if (status == Status.ConnectionError) return C.L.ConnectionErrorStatusDescription;
            if (status == Status.ImageError) return C.L.ImageError;
            if (status == Status.RenameError) return C.L.RenameError;
            if(status==Status.RenameErrorMissingTags) return C.L.RenameErrorMissingTags;
            // Any status not matched above gets the generic undefined text instead of an
            // exception.
            return C.L.UndefinedStatus;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only one-way binding works; a TwoWay binding that pushes text back throws here.
            throw new NotSupportedException();
        }

        #endregion
    }
}
