/*
 * Builds an XCommand tree, line by line, from a text file with brace-delimited blocks. A line
 * starting with "xof" creates the root, whose arguments are the rest of that line. A line
 * containing " {" opens a child of the current command and takes its command word and optional
 * name from before the brace. A line starting with "}" returns to the parent, and any other line
 * adds arguments to the current command. commandStack holds the enclosing commands, and "//"
 * comments are stripped before any of this matching.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EvviRex.ObjectReader
{
class XParser
    {
        StreamReader xFile;
        /// <summary>
        /// rootCommand is replaced whenever an xof line is seen; currentCommand is the command that
        /// other lines attach to.
        /// </summary>
        XCommand rootCommand;
        XCommand currentCommand;
        Stack<XCommand> commandStack;
        
        public XParser()
        {

        }

        public XCommand Read(String filename)
        {
            xFile = new StreamReader(filename);

            commandStack = new Stack<XCommand>();
            
            
            while (!xFile.EndOfStream)
            {
                ReadNextLine();
            }
            
            xFile.Close();

            return rootCommand;
        }

        private void ReadNextLine()
        {
            String line = xFile.ReadLine();
            line = line.Trim();

            // For example, "Mesh { // body" becomes "Mesh { ", and a line starting with "//"
            // becomes empty and is skipped.
            if (line.Contains("//"))
            {
                int ind = line.IndexOf("//");
                if (ind > 0) // Just in case it would start with "//"
                {
                    line = line.Substring(0, ind);
                }
                else
                {
                    line = String.Empty;
                }
            }

            if (line.Length == 0)
            {
                return;
            }

            else if (line.StartsWith("xof"))
            {
                rootCommand = new XCommand();
                rootCommand.Command = "xof";
                // Substring(4) skips "xof " so that, for example, "xof 0302txt 0032" gives the
                // arguments "0302txt" and "0032".
                AddArguments(rootCommand, line.Substring(4));

                currentCommand = rootCommand;
                return;
            }
            
            else // To prevent issues like {Light_Off {
            {
                line = EnsureSpaceBeforeBracket(line);
            }
            ProcessLine(line);
                
        }

        /// <summary>
        /// Inserts a space before the first "{" when the preceding character is not a space, so
        /// "Frame{" becomes "Frame {" and matches the " {" test in ProcessLine. A brace at index 0
        /// or 1 is left alone, and only the first brace is examined.
        /// </summary>
        String EnsureSpaceBeforeBracket(String line)
        {
            int ind = line.IndexOf("{");
            if (ind > 1)
            {
                if (line[ind - 1] != ' ')
                {
                    line = line.Insert(ind, " ");
                }
            }

            return line;

        }

        private void ProcessLine(String line)
        {

                // Check if it's a command
                if (line.Contains(" {"))
                {
                    XCommand command = new XCommand();
                    // The parent is pushed before descending, so the matching "}" pops back to it.
                    commandStack.Push(currentCommand);
                    currentCommand.Children.Add(command);
                    currentCommand = command;

                    int bracketPosition = line.IndexOf("{");
                    AddCommand(currentCommand, line.Substring(0, bracketPosition));

                    // Text after "{" on the same line becomes arguments, and a line that also ends
                    // in "}" closes the block at once. For example, "TextureFilename { \"a.bmp\";
                    // }" sets the command "TextureFilename", adds the argument "\"a.bmp\"" and
                    // pops.
                    if (bracketPosition + 1 < line.Length)
                    {
                        String rest = line.Substring(bracketPosition + 1);
                        if (line.EndsWith("}"))
                        {
                            rest = rest.Substring(0, rest.Length - 1);
                        }
                        AddArguments(currentCommand, rest);
                    }

                    if (line.EndsWith("}"))
                    {
                        currentCommand = commandStack.Pop();
                    }

                }

                // Check if it's a command end
                else if (line.StartsWith("}"))
                {
                    
                    // Anything after "}" on a closing line is ignored.
                    currentCommand = commandStack.Pop();
                }
                else
                {
                    AddArguments(currentCommand, line);
                }
            
        }




        /// <summary>
        /// Adds the command name to the command. For example
        /// "Frame XXXYYYScene67783EEE"
        /// </summary>
        /// <param name="command"></param>
        /// <param name="line"></param>
        private static void AddCommand(XCommand command, String line)
        {
            // The first token is the command and the second the name; any further tokens are
            // ignored. For example, "Frame Body " gives Command "Frame" and Name "Body".
            String[] delimitators = new String[] { " ", "{", "\t" };
            String[] name = line.Split(delimitators, StringSplitOptions.RemoveEmptyEntries);

            command.Command = name[0];

            if (name.Length > 1)
            {
                command.Name = name[1];
            }
            
        }

        private static void AddArguments(XCommand command, String args)
        {
            String[] delimitators = new String[] { " ", ",", ";", "\t" };
            // Splits on spaces, commas, semicolons and tabs. Tokens from one that starts with a
            // quote to one that ends with a quote are joined with single spaces into one argument
            // that keeps its quotes, so "\"my file.bmp\";" yields "\"my file.bmp\"". A quote left
            // open at the end of the line contributes no argument.
            String[] objArgs = args.Split(delimitators, StringSplitOptions.RemoveEmptyEntries);

            bool hasQuotes = false;
            String quotedArgs = String.Empty;

            foreach(String arg in objArgs)
            {
                if (hasQuotes)
                {
                    quotedArgs += " " + arg;
                    if (arg.EndsWith("\""))
                    {
                        hasQuotes = false;
                        command.Arguments.Add(quotedArgs);
                    }
                }
                else if (arg.StartsWith("\"") && !arg.EndsWith("\""))
                {
                    hasQuotes = true;
                    quotedArgs = arg;
                }
                else
                {
                    command.Arguments.Add(arg);
                }
            }
        }

  

    }
}
