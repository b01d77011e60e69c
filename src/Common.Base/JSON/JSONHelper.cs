/*
 * Wraps Newtonsoft.Json to convert objects to and from JSON strings or files, catching every
 * exception so callers get default values instead of errors. Deserialize and ReadArray return
 * default(T) on failure, Serialize returns null, and WriteArray gives no sign at all. Callers must
 * check results for null or default rather than rely on exceptions.
 */
using System;

namespace BraviRen.Common.Base.JSON
{
    /// <summary>
    /// JSON 序列化/反序列化辅助类
    /// </summary>
    public static class JSONHelper
    {
        /// <summary>
        /// 反序列化
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception)
            {
                // For reference types this is null and for value types such as int it is 0, so a
                // failed parse of an int looks the same as a real 0.
                return default(T);
            }
        }

        /// <summary>
        /// 序列化
        /// </summary>
        public static string Serialize<T>(T t)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(t);
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// 序列化并写出到指定文件
        /// </summary>
        /// <param name="model">数据原</param>
        /// <param name="path">输出路径</param>
        public static void WriteArray<T>(T model, string path)
        {
            try
            {
                Newtonsoft.Json.JsonSerializer useJson = new Newtonsoft.Json.JsonSerializer();
                // Passing false overwrites any existing file instead of appending to it.
                using (System.IO.TextWriter tw = new System.IO.StreamWriter(path, false))
                {
                    using (Newtonsoft.Json.JsonTextWriter jsonWrite = new Newtonsoft.Json.JsonTextWriter(tw))
                    {
                        useJson.Serialize(jsonWrite, model);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 从指定文件反序列化
        /// </summary>
        /// <param name="path">文件路径</param>
        public static T ReadArray<T>(string path)
        {
            // Stays default(T) if opening or parsing throws, so the return after the catch also
            // yields default(T) on failure.
            T obj = default(T);
            try
            {
                Newtonsoft.Json.JsonSerializer useJson = new Newtonsoft.Json.JsonSerializer();
                using (System.IO.TextReader tr = new System.IO.StreamReader(path))
                {
                    using (Newtonsoft.Json.JsonTextReader jsonRead = new Newtonsoft.Json.JsonTextReader(tr))
                    {
                        obj = useJson.Deserialize<T>(jsonRead);
                    }
                }
                return obj;
            }
            catch (Exception)
            {
            }
            return obj;
        }
    }
}
