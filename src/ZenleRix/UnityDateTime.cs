/*
 * Serializable wrapper that stores a DateTime as a UTC string in the "u" format, so Unity can save
 * it. Conversions to and from DateTime are implicit. Reads parse the stored string back.
 */
using System;
using System.Globalization;
using UnityEngine;
using DateTime = System.DateTime;

namespace ZenleRix
{
    [Serializable]
    public struct UnityDateTime
    {
        [SerializeField]
        private string days;

        public UnityDateTime(DateTime dateTime)
        {
            // Converted to UTC before formatting, so the "u" string with its trailing Z describes
            // the same moment whatever the source kind.
            days = dateTime.ToUniversalTime().ToString("u", CultureInfo.InvariantCulture);
        }

        public DateTime DateTime
        {
            get
            {
                // A default or unset value has no string, and it reads as the current local time.
                if (string.IsNullOrEmpty(days))
                {
                    return DateTime.Now;
                }
                DateTime result;
                if (DateTime.TryParseExact(days, "u", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out result))
                {
                    return result;
                }
                // This fallback accepts strings that are not in the "u" form, using the current
                // culture.
                if (DateTime.TryParse(days, out result))
                {
                    return result;
                }
                // Text that cannot be parsed also reads as the current local time, not as an
                // error.
                return DateTime.Now;
            }

            set { days = value.ToUniversalTime().ToString("u", CultureInfo.InvariantCulture); }
        }

        public static implicit operator DateTime(UnityDateTime unityDateTime)
        {
            return unityDateTime.DateTime;
        }

        public static implicit operator UnityDateTime(DateTime dateTime)
        {
            return new UnityDateTime(dateTime);
        }

        public static bool TryParse(string str, out UnityDateTime unityDateTime)
        {
            DateTime dateTime;
            // AssumeUniversal together with AdjustToUniversal yields UTC values even when the
            // input has no zone marker.
            if (DateTime.TryParseExact(str, "u", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dateTime))
            {
                unityDateTime = dateTime;
                return true;
            }
            if (DateTime.TryParse(str, out dateTime))
            {
                unityDateTime = dateTime;
                return true;
            }
            // On failure the output is the default struct, whose DateTime reads as the current
            // time.
            unityDateTime = new UnityDateTime();
            return false;
        }

        public static UnityDateTime Parse(string str)
        {
            UnityDateTime unityDateTime;
            if (TryParse(str, out unityDateTime))
            {
                return unityDateTime;
            }
            Debug.LogError("Can't parse DateTime " + str);
            // After logging, Parse falls back to the current UTC time instead of throwing.
            return DateTime.UtcNow;
        }

        public override string ToString()
        {
            // Prints the parsed value in the current culture's format, not the stored "u" string.
            return DateTime.ToString();
        }
    }
}
