using System;
using System.IO;

namespace DrawControl3dWrapper
{
    /// <summary>
    /// Appends lines, each with its time, to one log file.
    /// </summary>
    public class Log
    {
        private string _FileName;

        public Log(string fileName)
        {
            _FileName = fileName;
        }

        public void log(string text)
        {
            File.AppendAllText(_FileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
        }

        public string GetFilename()
        {
            return _FileName;
        }
    }
}
