using System.IO;
using System.Linq;

namespace Common
{
    public static class GetFileSize
    {
        /// <summary>
        ///     获取文件夹下所有文件的大小之和，单位 Bytes
        /// </summary>
        /// <param name="dirPath">文件夹路径</param>
        /// <returns>文件夹大小</returns>
        public static long GetDirectorySpace(string dirPath)
        {
            return new DirectoryInfo(dirPath).GetFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
        }
    }
}
