/*
 * Builds by hand the JSON request bodies for the auth calls, and wraps bare response arrays so
 * that JsonUtility can parse them. The three Format methods pass every value through EscapeString
 * before placing it inside quotes.
 */
using ActionQuiz.ResponseObjects;
using System.Text;
using UnityEngine;

namespace ActionQuiz
{
    public static class JsonHelper
    {
        /// <summary>
        /// Places json as the single value of a new object: Wrap("room", "{\"name\":\"A\"}") yields
        /// { "room": {"name":"A"}}. Neither argument is escaped, so json must already be valid
        /// JSON.
        /// </summary>
        internal static string Wrap(string object_name, string json)
        {
            return $"{{ \"{object_name}\": {json}}}";
        }

        internal static string FormatAuth(string email, string password)
        {
            return $"{{ \"user\": {{ \"email\": \"{EscapeString(email)}\", \"password\": \"{EscapeString(password)}\" }} }}";
        }

        internal static string FormatSignUp(string email, string password, string password_confirmation, string registration_id)
        {
            return $"{{ \"user\": {{ \"email\": \"{EscapeString(email)}\", \"password\": \"{EscapeString(password)}\" , \"password_confirmation\": \"{EscapeString(password_confirmation)}\" , \"registration_code\": \"{EscapeString(registration_id)}\" }} }}";
        }

        internal static string FormatReset(string email)
        {
            return $"{{ \"user\": {{ \"email\": \"{EscapeString(email)}\" }} }}";
        }

        /// <summary>
        /// Escapes a value for use inside a JSON string literal: a quote becomes \", a backslash
        /// becomes \\, and null returns an empty string.
        /// </summary>
        private static string EscapeString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"':
                        sb.Append("\\\"");
                        break;
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

    }
}
