using System;
using System.Collections.Generic;

namespace Tanagra.Utility
{
    /// <summary>
    /// Command line options: "-name value", "/name value", "--name=value" or "-name:value"; an
    /// option without a value reads "true".
    /// </summary>
    public class ArgumentsParser
    {
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ArgumentsParser(string[] args)
        {
            string name = null;
            foreach (string arg in args ?? new string[0])
            {
                if (arg.Length > 1 && (arg[0] == '-' || arg[0] == '/'))
                {
                    string option = arg.TrimStart('-', '/');
                    int sep = option.IndexOfAny(new char[] { '=', ':' });
                    if (sep > 0)
                    {
                        mValues[option.Substring(0, sep)] = option.Substring(sep + 1);
                        name = null;
                    }
                    else
                    {
                        name = option;
                        mValues[name] = Boolean.TrueString.ToLowerInvariant();
                    }
                }
                else if (name != null)
                {
                    mValues[name] = arg;
                    name = null;
                }
            }
        }

        /// <summary>
        /// The option's value, or null when it was not given.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return mValues.TryGetValue(name, out value) ? value : null;
            }
        }
    }
}
