/*
 * A node in a parsed command tree, holding a command word, an optional name, argument strings and
 * ordered child nodes. The constructor creates the two lists, and they have no setters, so callers
 * add to them in place.
 */
using System;
using System.Collections.Generic;

namespace EvviRex.ObjectReader
{
    public class XCommand
    {
        List<string> arguments;
        List<XCommand> children;

        public XCommand()
        {
            arguments = new List<string>();
            children = new List<XCommand>();
        }

        public String Command
        {
            get; set;
        }
        
        public String Name
        {
            get; set;
        }

      
        public List<String> Arguments
        {
            get { return arguments; }
        }

        public List<XCommand> Children
        {
            get { return children; }
        }

    }
}
