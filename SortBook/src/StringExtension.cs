/*
 * Puts a newline after every visible character so text stacks vertically, and leaves rich-text
 * tags intact. Characters from '<' through the closing '>' get no newline. For example, "a<b>c"
 * becomes "a\n<b>c\n".
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public static class StringExtension
{
    public static string AddNewLine(this string ori)
    {
        List<char> result = new List<char>();

        char[] chars = ori.ToCharArray();

        int count = chars.Length;

        bool IfHtml = false;
        for (int i = 0; i < count; i++)
        {
            result.Add(chars[i]);

            if (chars[i] == '<')
            {
                IfHtml = true;
            }
            else if (chars[i] == '>')
            {
                IfHtml = false;
            }
            if (!IfHtml && chars[i] != '>')
            {
                result.Add('\n');
            }
        }

        return new string(result.ToArray());
    }
}
