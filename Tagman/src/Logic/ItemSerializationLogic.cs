/*
 * Saves a list of MusicFileSerializationInfo as JSON in a single file, loads it back, and can
 * delete the file. The path is fixed at construction. Loading returns null when the path is empty
 * or the file does not exist.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Tagman.Model;

namespace Tagman.Logic
{
    public class ItemSerializationLogic
    {
        private readonly string _path;

        public string Path => _path;

        public ItemSerializationLogic(string path)
        {
            _path = path;
        }

        public void Serialize(IList<MusicFileSerializationInfo> collection)
        {
            var serializedData = JsonConvert.SerializeObject(collection);

            // WriteAllText creates the file or replaces its whole content, so each save fully
            // overwrites the previous one.
            File.WriteAllText(_path, serializedData);
        }

        public List<MusicFileSerializationInfo> Deserialize()
        {
            return !string.IsNullOrEmpty(_path) && File.Exists(_path) ?
                JsonConvert.DeserializeObject<List<MusicFileSerializationInfo>>(File.ReadAllText(_path)) :
                null;
        }

        public void Clean()
        {
            if (!string.IsNullOrEmpty(_path) && File.Exists(_path))
            {
                File.Delete(_path);
            }
        }
    }
}
