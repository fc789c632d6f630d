using System.Text;
using UnityEngine;

namespace LpClient.IAP
{
    /// <summary>
    /// Log lines of the purchase flow; the parts are joined into one line with a common prefix.
    /// </summary>
    public static class PurchaseLog
    {
        private const string Prefix = "[Purchase] ";

        public static void Info(params object[] parts)
        {
            Debug.Log(Join(parts));
        }

        public static void Error(params object[] parts)
        {
            Debug.LogError(Join(parts));
        }

        private static string Join(object[] parts)
        {
            var builder = new StringBuilder(Prefix);
            if (parts != null)
            {
                foreach (var part in parts)
                {
                    builder.Append(part);
                }
            }
            return builder.ToString();
        }
    }
}
