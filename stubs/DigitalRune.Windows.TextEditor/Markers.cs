// Stand-in for the DigitalRune text editor's text markers: the editor shows them by colouring their text.
using System.Collections.Generic;
using System.Drawing;

namespace DigitalRune.Windows.TextEditor.Markers
{
	public enum MarkerType
	{
		WaveLine
	}

	public class Marker
	{
		internal readonly int Offset;
		internal readonly int Length;
		internal readonly MarkerType Type;
		internal readonly Color Color;

		public Marker(int offset, int length, MarkerType markerType, Color color)
		{
			Offset = offset;
			Length = length;
			Type = markerType;
			Color = color;
		}
	}

	/// <summary>
	/// The markers of a document.
	/// </summary>
	public class MarkerStrategy
	{
		internal readonly List<Marker> markers = new List<Marker>();

		internal MarkerStrategy()
		{
		}

		public void AddMarker(Marker marker)
		{
			markers.Add(marker);
		}

		public void Clear()
		{
			markers.Clear();
		}
	}
}
