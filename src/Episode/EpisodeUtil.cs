/*
 * String helpers for episode script lines, where plain text is mixed with brace commands such as
 * "{x:1,y:2}".
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System;
using Core;

namespace Scenes.Episode
{
    public static class EpisodeUtil
    {
        /// <summary>
        /// Splits a line into text and command pieces in order, removing each piece from the front;
        /// "Hi{show:1}bye" gives "Hi", "{show:1}", "bye", and an empty line gives an empty list.
        /// </summary>
        public static List<string> ParseLineContent(string voContent)
        {
            List<string> contents = new List<string>();

            while (true)
            {
                if (voContent == string.Empty) break;

                if (IsCommandContent(voContent))
                {
                    var commandRegex = new Regex(@"{.*?}");
                    var command = commandRegex.Match(voContent).Captures[0].ToString();
                    contents.Add(command);
                    voContent = commandRegex.Replace(voContent, string.Empty, 1);
                }
                else
                {
                    // splits[0] is the text before the next command; since that text starts the
                    // string, removing its first occurrence removes exactly the front.
                    string[] splits = Regex.Split(voContent, @"\{.*?\}");
                    var text = splits[0];
                    contents.Add(text);
                    var textRegex = new Regex(Regex.Escape(text));
                    voContent = textRegex.Replace(voContent, string.Empty, 1);
                }
            }
            return contents;
        }

        public static bool IsCommandContent(string content)
        {
            if (content.StartsWith("{")) return true;
            return false;
        }

        /// <summary>
        /// Strips one "{", one "}" and all spaces, then splits on commas and colons, so "{ x:1, y:2
        /// }" gives (x,1),(y,2). Each part needs a colon or argSplits[1] is out of range, and
        /// anything after a second colon is dropped.
        /// </summary>
        public static List<KeyValuePair<string, string>> ParseCommandContent(string content)
        {
            var resultList = new List<KeyValuePair<string, string>>();

            var leftBracketRegex = new Regex(Regex.Escape("{"));
            content = leftBracketRegex.Replace(content, string.Empty, 1);

            var rightBracketRegex = new Regex(Regex.Escape("}"));
            content = rightBracketRegex.Replace(content, string.Empty, 1);

            var spaceRegex = new Regex(Regex.Escape(" "));
            content = spaceRegex.Replace(content, string.Empty);

            var splits = content.Split(',');
            foreach (var split in splits)
            {
                var argSplits = split.Split(':');
                resultList.Add( new KeyValuePair<string, string>(argSplits[0], argSplits[1]));
            }

            return resultList;
        }

        /// <summary>
        /// Only keys already among the defaults are overwritten, and the same dictionary is
        /// returned; defaults {times:1} with args (emote,fun_01),(times,3) give {times:3}. A
        /// repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, string> ParseArgs(Dictionary<string, string> results, List<KeyValuePair<string, string>> args)
        {
            foreach (var arg in args)
            {
                if (results.ContainsKey(arg.Key))
                {
                    results[arg.Key] = arg.Value;
                }
            }
            return results;
        }

        public static string NormalizeText(string content)
        {
            return content.Replace("(player)", App.core.player.name);
        }

        /// <summary>
        /// Keeps only the text pieces, so "Hi{show:1}bye" gives "Hibye".
        /// </summary>
        public static string ExtractText(string rawData)
        {
            string text = string.Empty;
            var list = ParseLineContent(rawData);
            foreach (var item in list)
            {
                if (IsCommandContent(item)) continue;
                text += item;
            }
            return text;
        }
    }
}
