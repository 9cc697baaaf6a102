using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace External
{
    public class Params
    {
        Dictionary<string, string> dicParams = null;

        public Params(string[] paras)
        {
            string param = paras[0];
            dicParams = new Dictionary<string, string>();
            string[] k;
            string value;
            string key;

            param = param.Replace("syexternal://", "").Trim(new char[] { '/', '\\' });
            k = Regex.Split(param, @"&(?=\w+:)");
            for (var i = 0; i < k.Length; i++)
            {
                param = k[i];
                key = param.Substring(0, param.IndexOf(':'));
                value = param.Replace(key + ":", "");

                dicParams.Add(key, value);
            }
        }

        public string this[string index]
        {
            get
            {
                return dicParams[index].ToString();
            }
            set
            {
                dicParams.Add(index, value);
            }
        }
    }
}
