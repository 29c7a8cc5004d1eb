using System.Linq;

namespace Heist
{
    /// <summary>
    /// Splits the CSV text assets: rows by line, cells by comma. Blank lines are dropped.
    /// </summary>
    public static class CSVUtilities
    {
        public static string[][] csvTo2dArray(string csv)
        {
            return stringToArr(csv).Select(line => line.Split(',')).ToArray();
        }

        public static string[] stringToArr(string text)
        {
            return text.Split('\n').Select(line => line.TrimEnd('\r')).Where(line => line.Trim() != string.Empty).ToArray();
        }

        public static string firstCharToLower(string text)
        {
            return char.ToLower(text[0]) + text.Substring(1);
        }
    }
}
