using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public static class StringExtension
{
    public static string AddNewLine(this string ori)
    {
        List<char> _temp = new List<char>();

        char[] chars = ori.ToCharArray();

        int count = chars.Length;

        bool IfHtml = false;
        for (int i = 0; i < count; i++)
        {
            _temp.Add(chars[i]);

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
                _temp.Add('\n');
            }
        }

        return new string(_temp.ToArray());
    }
}
