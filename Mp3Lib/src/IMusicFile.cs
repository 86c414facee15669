using System;
using System.Drawing;

namespace Mp3Lib
{
  /// <summary>
  /// Общий интерфейс для файлов музыки с метаданными
  /// </summary>
  public interface IMusicFile
  {
    /// <summary>
    /// Автор
    /// </summary>
    string Artist { get; }

    /// <summary>
    /// Альбом
    /// </summary>
    string Album { get; }

    /// <summary>
    /// Название
    /// </summary>
    string Title { get; }

    /// <summary>
    /// Жанр
    /// </summary>
    string Genre { get; }

    /// <summary>
    /// Номер трека в альбоме
    /// </summary>
    short? TrackNum { get; }

    /// <summary>
    /// Год выпуска
    /// </summary>
    short? Year { get; }

    /// <summary>
    /// Обложка
    /// </summary>
    System.Windows.Media.ImageSource Image { get; }

    /// <summary>
    /// Обложка
    /// </summary>
    Bitmap Picture { get; }

    /// <summary>
    /// Событие об изменении состояния объекта
    /// </summary>
    event EventHandler Changed;

    /// <summary>
    /// Сохранить изменения в файле
    /// ДЛЯ WAV ФАЙЛОВ:
    /// изменение обложки поддерживается только в режиме изменения тегов, а не пересоздания
    /// </summary>
    /// <param name="artist">Автор</param>
    /// <param name="album">Альбом</param>
    /// <param name="title">Название</param>
    /// <param name="genre">Жанр</param>
    /// <param name="trackNum">Номер трека в альбоме</param>
    /// <param name="year">Год выпуска</param>
    /// <param name="albumart">Обложка</param>
    /// <param name="changeAlbum">Указывают создать новый альбом</param>
    /// <param name="clearOtherTags">Удалить ли остальные теги</param>
    /// <param name="setId3TagV1">Записать тег ID3v1</param>
    void Save(string artist, string title, string album, string genre, short? trackNum, short? year, Bitmap albumart, bool changeAlbum, bool clearOtherTags, bool setId3TagV1);

    /// <summary>
    /// Очистить все теги
    /// </summary>
    void Clear();
  }
}
