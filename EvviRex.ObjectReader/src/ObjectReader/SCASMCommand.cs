/*
 * Parses one line of script text into a command name and a list of arguments. The constructor
 * checks the line with validCommand and drops any trailing comment with stripComment. It then
 * splits "Name(args)" at the first opening parenthesis and breaks the arguments on spaces and
 * tabs, keeping bracketed and quoted runs together. A line without parentheses becomes a bare
 * command with a null argument list, and an invalid or comment-only line leaves both null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.ObjectReader
{
    public class SCASMCommand
    {
        /// <summary>
        /// Stays null when the line fails validCommand or is empty after its comment is removed.
        /// </summary>
        private string mCommand;
        /// <summary>
        /// Null unless the line contains an opening parenthesis.
        /// </summary>
        private List<string> mArguments;
        /// <summary>
        /// Not set by the constructor; callers assign it through LineNumber.
        /// </summary>
        private int mLineNumber;

        public SCASMCommand(string s)
        {
            if (validCommand(s))
            {
                s = stripComment(s);
                if (s != String.Empty)
                {
                    int i;
                    bool b;
                    string ss;
                    if (s.Contains("("))
                    {
                        mArguments = new List<string>();
                        int index = s.IndexOf('(');
                        mCommand = s.Substring(0, index);
                        // Trimming ')' and spaces from both ends drops the closing parenthesis, so
                        // "Move( 1 [a b] \"x y\" )" gives Move with the arguments 1, [a b] and "x
                        // y".
                        string argstring = s.Substring(index + 1).Trim(new char[] { ')', ' ' });
                        // i counts open square brackets and b is true inside double quotes; a
                        // space or tab ends a token only when both are at rest.
                        i = 0;
                        b = false;
                        ss = "";
                        for (int j = 0; j < argstring.Length; j++)
                        {
                            char c = argstring[j];
                            ss += c;
                            if (c == '[') { i++; }
                            else if (c == ']') { i--; }
                            else if (c == '"') { b = !b; }
                            else if (c == ' ' || c == '\t')
                            {
                                if (!b && i == 0)
                                {
                                    // The separator was already appended to ss, so trimming
                                    // removes it, and the empty result left by repeated spaces is
                                    // skipped.
                                    ss = ss.Trim();
                                    if (ss.Length > 0)
                                    {
                                        mArguments.Add(ss);
                                    }
                                    ss = "";
                                }
                            }
                        }
                        // The last token has no separator after it, so it is flushed here.
                        ss = ss.Trim();
                        if (ss.Length > 0)
                        {
                            mArguments.Add(ss);
                        }
                    }
                    else
                    {
                        mCommand = s;
                    }
                }
            }
        }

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


        public static bool validCommand(string s)
        {
            s = stripComment(s);
            // Only presence is compared, not count or order: "Foo(" fails, while "Foo" and ")Foo("
            // pass.
            if (s.Contains("(") == s.Contains(")")) { return true; }
            return false;
        }

        /// <summary>
        /// gets rid of the comments in the command passed over
        /// </summary>
        /// <param name="s">the given command</param>
        /// <returns>returns command minus its comment</returns>
        public static string stripComment(string s)
        {
            s = s.Trim(new char[] { ' ', '\t' });
            if (s.Contains(";"))
            {
                int semiPos = s.IndexOf(";");
                int quotePos2 = s.IndexOf("\"", semiPos + 1);
                int quotesBefore = s.Substring(0, semiPos).Count(c => c == '"');
                // A semicolon after an odd number of quotes, with a quote after it, is text, so the
                // line is kept whole. With no quotes before it the comment is
                // stripped. Only the first semicolon is tested.
                if (quotesBefore % 2 == 1 && quotePos2 >= 0) { return s; }
                // For example "Show(1) ; note" becomes "Show(1)".
                s = s.Remove(s.IndexOf(";")).Trim();
                if (s.Length > 0) { return s; }
                return String.Empty;
            }
            return s;
        }

        public static string stripAfterBracket(string s)
        {
            // Cuts everything after the first closing parenthesis, so "Foo(1) x" becomes "Foo(1)";
            // a string with none, or one ending in it, comes back unchanged.
            if (s.Contains(")"))
            {
                if (s.IndexOf(")") < (s.Length - 1))
                {
                    s = s.Remove(s.IndexOf(")") + 1).Trim();
                    if (s.Length > 0) { return s; }
                    return String.Empty;
                }
                return s;
            }
            return s;
        }
    }
}
