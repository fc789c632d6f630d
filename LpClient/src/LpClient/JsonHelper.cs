using MiniJSON;

namespace LpClient
{
    /// <summary>
    /// Writes lists, arrays and dictionaries of plain values as JSON text.
    /// </summary>
    public static class JsonHelper
    {
        public static string Serialize(object value)
        {
            return Json.Serialize(value);
        }
    }
}
