using Newtonsoft.Json;
using System;
using System.IO;

namespace OAEShared
{
    /// <summary>
    /// Keeps one object as indented JSON in one file, through JsonHelper (which falls back to the
    /// "_" backup when the file is missing or half written).
    /// </summary>
    public class Serializer
    {
        private readonly string _fileName;

        public Serializer(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Returns true when an object was read; otherwise obj is null. Types with only a private
        /// parameterless constructor (Options) are built through it.
        /// </summary>
        public bool Load<T>(out T obj) where T : class
        {
            obj = null;
            try
            {
                JsonHelper.Load(_fileName, true, out obj);
            }
            catch (Exception ex)
            {
                ErrorLog.Instance.Add(new ErrorLogItem(ex, _fileName));
            }

            return obj != null;
        }

        public void Save(object obj)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
            JsonHelper.Save(_fileName, JsonConvert.SerializeObject(obj, Formatting.Indented));
        }
    }
}
