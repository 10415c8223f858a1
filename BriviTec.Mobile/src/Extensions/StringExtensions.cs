/*
 * Encodes strings to Base64 and decodes them back, using UTF-8 unless told otherwise; decoding
 * reports failure through a bool instead of throwing.
 */
using System;
using System.Text;

namespace BriviTec.Mobile.Extensions
{
    public static class StringExtensions
    {
        public static string ToBase64(this string text) 
            => ToBase64(text, Encoding.UTF8);

        public static string ToBase64(this string text, Encoding encoding)
        {
            // Null or empty input comes back unchanged rather than encoded.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return Convert.ToBase64String(encoding.GetBytes(text));
        }

        public static bool TryParseBase64(this string text, out string decodedText)
            => TryParseBase64(text, Encoding.UTF8, out decodedText);

        public static bool TryParseBase64(this string text, Encoding encoding, out string decodedText)
        {
            // Null or empty input counts as a failed parse, yet decodedText still echoes the
            // input.
            if (string.IsNullOrEmpty(text))
            {
                decodedText = text;
                return false;
            }

            try
            {
                // Malformed Base64 throws here; the catch below turns any exception into false
                // with a null result.
                var data = Convert.FromBase64String(text);
                decodedText = encoding.GetString(data);
                return true;
            }
            catch (Exception)
            {
                decodedText = default;
                return false;
            }
        }
    }
}
