using System;
using System.Collections.Generic;

namespace EvviRex
{
    /// <summary>
    /// This class represents a single line of SCASM and provides methods to retrieve Arguments from it.
    /// </summary>
    public class SCASMCommand
    {
        /// <summary>
        /// A command with no arguments has a null argument list, and so does an empty, comment-only
        /// or unbalanced line, which also leaves the command null.
        /// </summary>
        string mCommand;
        List<string> mArguments;
        int mLineNumber;

        public string Command
        {
            get { return mCommand; }
            set { mCommand = value; }
        }

        public List<string> Arguments
        {
            get { return mArguments; }
        }

        public int LineNumber
        {
            get { return mLineNumber; }
            set { mLineNumber = value; }
        }

        /// <summary>
        /// Parses a single line. Lines whose brackets are unbalanced are treated as part of a
        /// multi-line statement and leave every field unset.
        /// </summary>
        public SCASMCommand(string s)
        {
            if (validCommand(s))
            {
                s = stripComment(s);

                if (s != string.Empty)
                {
                    if (s.Contains("("))
                    {
                        // Init Arguments
                        mArguments = new List<string>();

                        // Split into Command and Arguments
                        string[] split = s.Split(new char[] { '(', ')', ' ', '\t' });
                        mCommand = split[0];

                        // flags for dealing with brakets
                        bool inBracket = false;
                        bool inQuote = false;

                        string bracketString = "";
                        string quoteString = "";

                        // split arguments
                        for (int i = 1; i < split.Length - 1; i++)
                        {
                            // only use non-empty parts of the string
                            if (split[i].Trim(new char[] { '\0', ' ' }).Length > 0)
                            {
                                // check if we are in a bracket expression. the string starting with [ and ending with ]is to be treated as one argument
                                if (split[i].StartsWith("[") && split[i].EndsWith("]"))
                                {
                                    mArguments.Add(split[i].Trim());
                                }
                                else if (split[i].StartsWith("["))
                                {
                                    inBracket = true;
                                    bracketString = split[i];
                                }
                                else if (split[i].EndsWith("]"))
                                {
                                    inBracket = false;
                                    bracketString += " " + split[i];
                                    mArguments.Add(bracketString.Trim());
                                    bracketString = "";
                                }
                                else if (inBracket)
                                {
                                    bracketString += " " + split[i];
                                }
                                // check if we are in qoutes. the string starting with " and ending with "is to be treated as one argument
                                else if (split[i].StartsWith("\"") && !split[i].EndsWith("\""))
                                {
                                    inQuote = true;
                                    // This starts with a leading space, which is removed by the
                                    // Trim when the argument is added.
                                    quoteString += " " + split[i];
                                }
                                else if (inQuote && split[i].EndsWith("\""))
                                {
                                    inQuote = false;
                                    quoteString += " " + split[i];
                                    mArguments.Add(quoteString.Trim());
                                    quoteString = "";
                                }
                                else if (inQuote)
                                {
                                    quoteString += " " + split[i];
                                }
                                // if not then add as single argument
                                else
                                {
                                    mArguments.Add(split[i].Trim(new char[] { ' ', '\0' }));
                                }
                            }
                        }
                    }
                    else
                    {
                        mCommand = s;
                    }
                }
            }
        }

        public static bool validCommand(string s)
        {
            // a command is only valid if it contains both an opening and a closing bracket or neither. otherwise its some multi line statement

            s = stripComment(s);
            // Only whether '(' and ')' are present is checked, not their count or order.
            if (s.Contains("("))
            {
                if (s.Contains(")"))
                {
                    return true;
                }
            }
            else if (!s.Contains(")"))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Strip away the comment at the end of a line, if any.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string stripComment(string s)
        {
            s = s.Trim(new char[] { ' ', '\t' });
            if (s.Contains(";"))
            {
                // a comment is only found if the ';' is in front of an eventual '"' otherwise the ; is somewhere inside a string argument
                int semicolonPosition = s.IndexOf(";");
                int quotesBefore = s.Substring(0, semicolonPosition).Split('"').Length - 1;
                // The first ';' is inside a string when an odd number of quotes comes before it
                // and a quote follows it. With no quote before it the ';' is treated as a
                // comment.
                int secondQuotePosition = s.IndexOf("\"", semicolonPosition + 1);

                // When the first ';' lies inside a quoted string, the line is returned unchanged,
                // including any real comment that comes later.
                if (quotesBefore % 2 == 1 && secondQuotePosition > semicolonPosition)
                {
                    // ; is found inside "...;...", no comment here
                    return s;
                }
                else
                {
                    // cut away the last part of the command: the comment
                    s = s.Remove(s.IndexOf(";")).Trim();
                    if (s.Length > 0)
                    {
                        return s;
                    }
                    return String.Empty;
                }
            }
            return s;
        }

        /// <summary>
        /// Strip away the last part of a command wich is after it's opening and closing brackets.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string stripAfterBracket(string s)
        {
            if (s.Contains(")"))
            {
                // Everything after the first ')' is removed, unless that ')' is already the last
                // character.
                if (s.IndexOf(")") < s.Length - 1)
                {
                    s = s.Remove(s.IndexOf(")") + 1).Trim();
                    if (s.Length > 0)
                    {
                        return s;
                    }
                    return String.Empty;
                }
                else
                {
                    return s;
                }
            }
            return s;
        }
    }
}
