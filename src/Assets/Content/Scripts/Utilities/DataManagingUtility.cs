/*
 * Reads and writes objects of type T as BinaryFormatter files, either under the persistent data
 * folder or under the streaming assets path, and checks for or deletes those files. The
 * persistent-folder methods join the folder and the file name by plain concatenation, so names
 * need a leading slash. The streaming-asset methods go through GetStreamingAssetPath, which on
 * Android first copies the asset out to the persistent folder and then returns the path of that
 * copy.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Assets.Content.Scripts.Utilities
{
    public static class DataManagingUtility<T>
    {
        private static readonly string Path = DataFileNames.MainGameFolderName;

        #region SaveData

        /// <summary>
        /// use it when need to save new Data
        /// </summary>
        public static void SaveDataWithBinarryFormatter(T data, string fileName)
        {
            if (!Directory.Exists(Path))
            {
                Directory.CreateDirectory(Path);
            }

            BinaryFormatter bf = new BinaryFormatter();
            // Path + fileName gives, for example, the folder plus "/stats.binary"; without the
            // leading slash the name would be glued onto the folder name.
            FileStream file = File.Create(Path + fileName);
            bf.Serialize(file, data);
            file.Close();
        }

        public static void SaveDataToStreamingAssetsWithBinarryFormatter(T data, string fileName)
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(GetStreamingAssetPath(fileName));
            bf.Serialize(file, data);
            file.Close();
        }

        #endregion

        #region LoadData

        public static T LoadDataWithBinarryFormatter(string fileName)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // FileMode.Open throws if the file is missing, so DataExists should be checked first.
            using (FileStream file = File.Open(Path + fileName, FileMode.Open))
            {
                return (T)bf.Deserialize(file);
            }
        }

        /// <summary>
        /// TType is unrelated to T and is resolved against UnityEngine.Object; Resources.Load
        /// returns null when nothing is found at filePath.
        /// </summary>
        public static TType LoadDataFromResources<TType>(string filePath) where TType : Object
        {
            return Resources.Load<TType>(filePath);
        }

        public static T LoadDataFromStreamingAssetsWithBinarryFormatter(string fileName)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(GetStreamingAssetPath(fileName), FileMode.Open))
            {
                return (T)bf.Deserialize(file);
            }
        }

        #endregion


        public static void ClearData(string fileName)
        {
            File.Delete(Path + fileName);
        }

        public static bool DataExists(string fileName)
        {
            return File.Exists(Path + fileName);
        }

        public static bool DataInStreamingAssetsExists(string fileName)
        {
            return File.Exists(GetStreamingAssetPath(fileName));
        }
        private static string GetStreamingAssetPath(string fileName)
        {
            string path = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                string oriPath = global::System.IO.Path.Combine(Application.streamingAssetsPath, fileName + ".bytes");
                WWW reader = new WWW(oriPath);
                // Spins until the read completes, blocking the calling thread.
                while (!reader.isDone) { }
                string realPath = Application.persistentDataPath + "/" + fileName;
                // A missing asset reads no bytes and writes no file, so the existence check stays
                // false.
                if (reader.bytes.Length > 0)
                    File.WriteAllBytes(realPath, reader.bytes);
                path = realPath;
            }
            else
            {
                path = global::System.IO.Path.Combine(Application.streamingAssetsPath, fileName + ".bytes");
            }

            return path;
        }
    }
}
