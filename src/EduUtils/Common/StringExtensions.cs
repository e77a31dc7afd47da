using System;
using System.Text;

namespace EduUtils.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// The UTF-8 bytes of the text, as Base64.
        /// </summary>
        public static string Base64Encode(this string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// The UTF-8 text that the Base64 stands for; throws FormatException when it is not Base64.
        /// </summary>
        public static string Base64Decode(this string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
