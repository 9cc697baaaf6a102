/*
 * Parses a custom-protocol launch argument into key/value pairs, which are read through a string
 * indexer.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace External
{
    public class Params
    {
        Dictionary<string, string> dicParams = null;

        public Params(string[] args)
        {
            // Only the first argument is read; with no arguments this throws.
            string param = args[0];
            dicParams = new Dictionary<string, string>();
            string[] pieces;
            string value;
            string key;

            param = param.Replace("syexternal://", "").Trim(new char[] { '/', '\\' });
            // Splits only on an & followed by word characters and a colon, so
            // action:compare&original:a&b.docx gives action:compare and original:a&b.docx.
            pieces = Regex.Split(param, @"&(?=\w+:)");
            for (var i = 0; i < pieces.Length; i++)
            {
                param = pieces[i];
                // The key is the text before the first colon. A piece with no colon makes
                // Substring throw, and a repeated key makes Add throw.
                key = param.Substring(0, param.IndexOf(':'));
                value = param.Replace(key + ":", "");

                dicParams.Add(key, value);
            }
        }

        public string this[string key]
        {
            get
            {
                return dicParams[key];
            }
            set
            {
                dicParams.Add(key, value);
            }
        }
    }
}
