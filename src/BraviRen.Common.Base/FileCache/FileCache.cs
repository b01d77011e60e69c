/*
 * Creates a working directory under a base path when constructed, then resolves file names against
 * it. The directory is either the fixed name temp or, with auto naming, the first of temp, temp1,
 * temp2 and so on that does not yet exist. Path is set only after that directory exists.
 */
using System;
using System.IO;

namespace BraviRen.Common.Base
{
    public class FileCache
    {
        private string _Path;
        private string _DirectoryName = "temp";
        public string Path { get { return _Path; } set { _Path = value; } }

        /// <summary>
        /// 在指定路径根目录下创建默认名称目录
        /// </summary>
        /// <param name="BasePath"></param>
        /// <param name="AutoNameIfExist">如果默认目录已存在，则自动命名</param>
        public FileCache(string BasePath, bool AutoNameIfExist)
        {
            try
            {
                string TempPath = string.Empty;

                //如果允许自动命名
                if (AutoNameIfExist)
                {
                    TempPath = GetNextValidPath(BasePath);
                }
                else
                {
                    TempPath = System.IO.Path.Combine(BasePath, _DirectoryName);
                }
                if (!Directory.Exists(TempPath))
                {
                    Directory.CreateDirectory(TempPath);
                }

                Path = TempPath;
            }
            catch (Exception exp)
            {
                // The exception is handed to NOP and rethrown with throw;, so callers see the
                // original error and stack trace.
                ObjectUtility.NOP(exp);
                throw;
            }
        }

        /// <summary>
        /// 以写的方式打开或创建文件
        /// </summary>
        public FileStream CreateOrOpenFileForWrite(string FileName, FileMode Mode)
        {
            string PathName = System.IO.Path.Combine(Path, FileName);
            // Write-only access; Mode decides whether an existing file is truncated, appended to
            // or rejected, and whether a missing one is created.
            return File.Open(PathName, Mode, FileAccess.Write);
        }

        /// <summary>
        /// 检测文件是否存在
        /// </summary>
        public bool Exists(string FileName)
        {
            string PathName = System.IO.Path.Combine(Path, FileName);
            return File.Exists(PathName);
        }

        protected string GetNextValidPath(string BasePath)
        {
            string TempName = _DirectoryName;
            string TempPath = System.IO.Path.Combine(BasePath, TempName);
            int count = 1;
            // With temp and temp1 present, the loop tries temp1, then temp2, and returns temp2; no
            // temp0 is ever tried.
            while (Directory.Exists(TempPath))
            {
                TempPath = System.IO.Path.Combine(BasePath, TempName + count.ToString());
                count++;
            }
            return TempPath;
        }
    }
}
