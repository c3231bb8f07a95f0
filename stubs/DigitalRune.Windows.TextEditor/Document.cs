// Stand-in for the DigitalRune text editor's document: the editor's text seen as lines, with replace, read-only and markers.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DigitalRune.Windows.TextEditor.Highlighting;
using DigitalRune.Windows.TextEditor.Markers;

namespace DigitalRune.Windows.TextEditor.Document
{
	/// <summary>
	/// The text of an editor. Lines are numbered from 0; a segment's offset and length leave out
	/// the line break.
	/// </summary>
	public interface IDocument
	{
		string TextContent { get; set; }
		bool ReadOnly { get; set; }
		int TotalNumberOfLines { get; }
		IList<LineSegment> LineSegmentCollection { get; }
		MarkerStrategy MarkerStrategy { get; }
		LineSegment GetLineSegment(int lineNumber);
		string GetText(LineSegment segment);
		void Replace(int offset, int length, string text);
	}

	/// <summary>
	/// A document over the editor's text box; the lines are split again after each change.
	/// </summary>
	internal class TextDocument : IDocument
	{
		private readonly TextBoxBase textBox;
		private readonly MarkerStrategy markerStrategy = new MarkerStrategy();
		private List<LineSegment> lines;

		internal TextDocument(TextBoxBase textBox)
		{
			this.textBox = textBox;
			textBox.TextChanged += delegate { lines = null; };
		}

		public string TextContent
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		public bool ReadOnly
		{
			get { return textBox.ReadOnly; }
			set { textBox.ReadOnly = value; }
		}

		public MarkerStrategy MarkerStrategy
		{
			get { return markerStrategy; }
		}

		public IList<LineSegment> LineSegmentCollection
		{
			get
			{
				if (lines == null)
				{
					lines = SplitLines(textBox.Text);
				}
				return lines;
			}
		}

		public int TotalNumberOfLines
		{
			get { return LineSegmentCollection.Count; }
		}

		public LineSegment GetLineSegment(int lineNumber)
		{
			return LineSegmentCollection[lineNumber];
		}

		public string GetText(LineSegment segment)
		{
			return segment.Text;
		}

		/// <summary>
		/// The caret ends after the new text.
		/// </summary>
		public void Replace(int offset, int length, string text)
		{
			textBox.Select(offset, length);
			textBox.SelectedText = text;
		}

		internal int GetLineNumberForOffset(int offset)
		{
			IList<LineSegment> segments = LineSegmentCollection;
			int line = 0;
			while (line + 1 < segments.Count && segments[line + 1].Offset <= offset)
			{
				line++;
			}
			return line;
		}

		private static List<LineSegment> SplitLines(string text)
		{
			List<LineSegment> segments = new List<LineSegment>();
			int start = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\n')
				{
					int end = (i > start && text[i - 1] == '\r') ? i - 1 : i;
					segments.Add(new LineSegment(start, text.Substring(start, end - start)));
					start = i + 1;
				}
			}
			segments.Add(new LineSegment(start, text.Substring(start)));
			return segments;
		}
	}

	public class LineSegment
	{
		internal readonly string Text;
		private readonly int offset;

		internal LineSegment(int offset, string text)
		{
			this.offset = offset;
			Text = text;
		}

		public int Offset
		{
			get { return offset; }
		}

		public int Length
		{
			get { return Text.Length; }
		}

		/// <summary>
		/// The line's words in order: a run of letters, digits and '_' is one word, any other
		/// character a word of its own. Null past the last word.
		/// </summary>
		public TextWord GetWord(int index)
		{
			int i = 0;
			for (int word = 0; i < Text.Length; word++)
			{
				int start = i;
				while (i < Text.Length && (char.IsLetterOrDigit(Text[i]) || Text[i] == '_'))
				{
					i++;
				}
				if (i == start)
				{
					i++;
				}
				if (word == index)
				{
					return new TextWord(Text.Substring(start, i - start));
				}
			}
			return null;
		}
	}

	/// <summary>
	/// A place in the text: X the column, Y the line, both from 0.
	/// </summary>
	public struct TextLocation
	{
		public readonly int X;
		public readonly int Y;

		internal TextLocation(int column, int line)
		{
			X = column;
			Y = line;
		}
	}

	public class DocumentEventArgs : EventArgs
	{
		internal DocumentEventArgs()
		{
		}
	}
}

namespace DigitalRune.Windows.TextEditor.Highlighting
{
	public class TextWord
	{
		public readonly string Word;

		internal TextWord(string word)
		{
			Word = word;
		}
	}
}
