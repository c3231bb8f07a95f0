/*
 * Holds one raw feature's tags, node identifiers, relations and identifier as strings; the
 * constructor starts every collection empty.
 */
using System.Collections.Generic;

namespace EvviRex.scenProc
{
	public class OSMFeature
	{
		public Dictionary<string,string> Tags { get; set;}
		public List<string> Nodes { get; set;}
		public string ID {get;set;}
		public Dictionary<string,string> Relations{get;set;}
		public OSMFeature()
		{
			Tags = new Dictionary<string, string>();
			Nodes = new List<string>();
			Relations = new Dictionary<string, string>();
		}
	}
}
