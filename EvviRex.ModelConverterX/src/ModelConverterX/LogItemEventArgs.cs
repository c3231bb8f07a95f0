/*
 * Event data that carries one message string, set once when constructed.
 */
using System;

namespace EvviRex.ModelConverterX
{
	public class LogItemEventArgs : EventArgs
	{
		public readonly string message;

		public LogItemEventArgs(string message)
		{
			this.message = message;
		}
	}
}
