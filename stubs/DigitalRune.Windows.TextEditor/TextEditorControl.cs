// Stand-in for the DigitalRune TextEditorControl: a plain rich text box (no highlighting) with the editor's document, caret, events and completion list.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DigitalRune.Windows.TextEditor.Completion;
using DigitalRune.Windows.TextEditor.Document;

namespace DigitalRune.Windows.TextEditor
{
	/// <summary>
	/// Text editor. DocumentChanged follows every change of the text, ToolTipRequest the mouse
	/// moving onto another character, ContextMenuRequest a right click, and CompletionRequest each
	/// typed character and Ctrl+Space (with '\0'). While the completion list is open, Up and Down
	/// choose (the entry's description shows beside it), Enter, Tab or a double click insert, and
	/// Escape or a character that ends the word closes it.
	/// </summary>
	public class TextEditorControl : UserControl
	{
		private readonly RichTextBox textBox = new RichTextBox();
		private readonly TextDocument document;
		private readonly TextArea textArea;
		private readonly CompletionListBox completionList = new CompletionListBox();
		private readonly ToolTip toolTip = new ToolTip();
		private string fileName;
		private int completionStart;
		private int toolTipOffset = -1;
		private bool colouring;

		// Views of the full editor that this one does not draw.
		public bool IsIconBarVisible;
		public bool ShowLineNumbers;
		public bool ShowVRuler;

		public event EventHandler<DocumentEventArgs> DocumentChanged;
		public event EventHandler<ToolTipRequestEventArgs> ToolTipRequest;
		public event MouseEventHandler ContextMenuRequest;
		public event EventHandler<CompletionEventArgs> CompletionRequest;

		public TextEditorControl()
		{
			textBox.Dock = DockStyle.Fill;
			textBox.WordWrap = false;
			textBox.AcceptsTab = true;
			textBox.DetectUrls = false;
			textBox.Font = new Font(FontFamily.GenericMonospace, 9f);
			document = new TextDocument(textBox);
			textArea = new TextArea(document, textBox);
			textBox.TextChanged += TextBoxTextChanged;
			textBox.KeyDown += TextBoxKeyDown;
			textBox.KeyPress += TextBoxKeyPress;
			textBox.MouseMove += TextBoxMouseMove;
			textBox.MouseUp += TextBoxMouseUp;
			textBox.MouseLeave += delegate
			{
				toolTipOffset = -1;
				toolTip.Hide(textBox);
			};
			completionList.DoubleClick += delegate { InsertCompletion(); };
			completionList.KeyDown += TextBoxKeyDown;
			completionList.SelectedIndexChanged += delegate
			{
				ICompletionData data = completionList.SelectedData;
				if (data != null && completionList.Visible)
				{
					toolTip.Show(data.Description, completionList, completionList.Width + 2, 0);
				}
			};
			Controls.Add(completionList);
			Controls.Add(textBox);
		}

		public IDocument Document
		{
			get { return document; }
		}

		public TextArea ActiveTextAreaControl
		{
			get { return textArea; }
		}

		public override string Text
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		public bool CompletionWindowVisible
		{
			get { return completionList.Visible; }
		}

		public void LoadFile(string fileName)
		{
			this.fileName = fileName;
			textBox.Text = File.ReadAllText(fileName);
			textBox.Select(0, 0);
		}

		public void SaveFile(string fileName)
		{
			File.WriteAllText(fileName, textBox.Text);
		}

		/// <summary>
		/// Lists the provider's data below the caret for the word that ends at the caret. key is
		/// the character that asked for it; when keyIsTyped it is going into the text and counts as
		/// the word's next letter.
		/// </summary>
		public void ShowCompletionWindow(ICompletionDataProvider provider, char key, bool keyIsTyped)
		{
			ICompletionData[] data = provider.GenerateCompletionData(fileName, textArea, key);
			if (data == null || data.Length == 0)
			{
				return;
			}
			string text = textBox.Text;
			completionStart = textBox.SelectionStart;
			while (completionStart > 0 && IsWordChar(text[completionStart - 1]))
			{
				completionStart--;
			}
			completionList.Images = provider.ImageList;
			completionList.Items.Clear();
			completionList.Items.AddRange(data);
			completionList.Size = new Size(260, completionList.ItemHeight * Math.Min(8, data.Length) + 4);
			Point caret = textBox.GetPositionFromCharIndex(textBox.SelectionStart);
			int y = caret.Y + textBox.Font.Height + 2;
			if (y + completionList.Height > ClientSize.Height)
			{
				y = Math.Max(0, caret.Y - completionList.Height);
			}
			completionList.Location = new Point(Math.Max(0, Math.Min(caret.X, ClientSize.Width - completionList.Width)), y);
			completionList.Visible = true;
			completionList.BringToFront();
			SelectCompletion(text.Substring(completionStart, textBox.SelectionStart - completionStart) + (keyIsTyped ? key.ToString() : ""));
			textBox.Focus();
		}

		private static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}

		/// <summary>
		/// Selects the first entry that starts with the word typed so far.
		/// </summary>
		private void SelectCompletion(string word)
		{
			for (int i = 0; i < completionList.Items.Count; i++)
			{
				if (((ICompletionData)completionList.Items[i]).Text.StartsWith(word, StringComparison.OrdinalIgnoreCase))
				{
					completionList.SelectedIndex = i;
					return;
				}
			}
			if (completionList.SelectedIndex == -1)
			{
				completionList.SelectedIndex = 0;
			}
		}

		private void CloseCompletion()
		{
			completionList.Visible = false;
			toolTip.Hide(completionList);
			textBox.Focus();
		}

		/// <summary>
		/// Replaces the word typed so far with the chosen entry's text. The first '|' of a
		/// snippet marks the caret: it is dropped and the caret is put where it was.
		/// </summary>
		private void InsertCompletion()
		{
			ICompletionData data = completionList.SelectedData;
			CloseCompletion();
			if (data != null && textBox.SelectionStart >= completionStart)
			{
				string text = data.InsertText;
				int caret = data is SnippetCompletionData ? text.IndexOf('|') : -1;
				document.Replace(completionStart, textBox.SelectionStart - completionStart, caret == -1 ? text : text.Remove(caret, 1));
				if (caret != -1)
				{
					textBox.Select(completionStart + caret, 0);
				}
			}
		}

		/// <summary>
		/// Redraws the editor with the document's markers shown in their colours.
		/// </summary>
		public override void Refresh()
		{
			int start = textBox.SelectionStart;
			int length = textBox.SelectionLength;
			colouring = true;
			textBox.SelectAll();
			textBox.SelectionColor = textBox.ForeColor;
			foreach (Markers.Marker marker in document.MarkerStrategy.markers)
			{
				textBox.Select(marker.Offset, marker.Length);
				textBox.SelectionColor = marker.Color;
			}
			textBox.Select(start, length);
			colouring = false;
			base.Refresh();
		}

		private void TextBoxTextChanged(object sender, EventArgs e)
		{
			if (colouring)
			{
				return;
			}
			if (completionList.Visible)
			{
				if (textBox.SelectionStart < completionStart)
				{
					CloseCompletion();
				}
				else
				{
					SelectCompletion(textBox.Text.Substring(completionStart, textBox.SelectionStart - completionStart));
				}
			}
			if (DocumentChanged != null)
			{
				DocumentChanged(this, new DocumentEventArgs());
			}
		}

		private void TextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (completionList.Visible)
			{
				int move = 0;
				switch (e.KeyCode)
				{
					case Keys.Up: move = -1; break;
					case Keys.Down: move = 1; break;
					case Keys.PageUp: move = -8; break;
					case Keys.PageDown: move = 8; break;
					case Keys.Enter:
					case Keys.Tab:
						InsertCompletion();
						break;
					case Keys.Escape:
						CloseCompletion();
						break;
					default:
						return;
				}
				completionList.SelectedIndex = Math.Max(0, Math.Min(completionList.Items.Count - 1, completionList.SelectedIndex + move));
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			else if (e.Control && e.KeyCode == Keys.Space)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				RaiseCompletionRequest('\0');
			}
		}

		private void TextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			if (char.IsControl(e.KeyChar) || textBox.ReadOnly)
			{
				return;
			}
			if (completionList.Visible && !IsWordChar(e.KeyChar))
			{
				CloseCompletion();
			}
			RaiseCompletionRequest(e.KeyChar);
		}

		private void RaiseCompletionRequest(char key)
		{
			if (CompletionRequest != null)
			{
				CompletionRequest(this, new CompletionEventArgs(key));
			}
		}

		private void TextBoxMouseMove(object sender, MouseEventArgs e)
		{
			int offset = textBox.GetCharIndexFromPosition(e.Location);
			if (ToolTipRequest == null || offset == toolTipOffset)
			{
				return;
			}
			toolTipOffset = offset;
			int line = document.GetLineNumberForOffset(offset);
			LineSegment segment = document.GetLineSegment(line);
			// Below the last line the nearest character is still on it, so the height decides.
			bool inDocument = textBox.TextLength > 0 && e.Y < textBox.GetPositionFromCharIndex(segment.Offset).Y + textBox.Font.Height;
			ToolTipRequestEventArgs args = new ToolTipRequestEventArgs(inDocument, new TextLocation(offset - segment.Offset, line));
			ToolTipRequest(this, args);
			if (args.ToolTipShown)
			{
				toolTip.Show(args.ToolTipText, textBox, e.X + 12, e.Y + 20);
			}
			else
			{
				toolTip.Hide(textBox);
			}
		}

		private void TextBoxMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && ContextMenuRequest != null)
			{
				ContextMenuRequest(this, e);
			}
		}
	}

	/// <summary>
	/// The editing area: it holds the caret.
	/// </summary>
	public class TextArea
	{
		private readonly Caret caret;

		internal TextArea(TextDocument document, TextBoxBase textBox)
		{
			caret = new Caret(document, textBox);
		}

		public Caret Caret
		{
			get { return caret; }
		}
	}

	/// <summary>
	/// The caret's line and column, both from 0.
	/// </summary>
	public class Caret
	{
		private readonly TextDocument document;
		private readonly TextBoxBase textBox;

		internal Caret(TextDocument document, TextBoxBase textBox)
		{
			this.document = document;
			this.textBox = textBox;
		}

		public int Line
		{
			get { return document.GetLineNumberForOffset(textBox.SelectionStart); }
		}

		public int Column
		{
			get { return textBox.SelectionStart - document.GetLineSegment(Line).Offset; }
		}
	}

	public class ToolTipRequestEventArgs : EventArgs
	{
		private readonly bool inDocument;
		private readonly TextLocation logicalPosition;
		internal string ToolTipText;

		internal ToolTipRequestEventArgs(bool inDocument, TextLocation logicalPosition)
		{
			this.inDocument = inDocument;
			this.logicalPosition = logicalPosition;
		}

		/// <summary>
		/// True when the mouse is over the text, not below its last line.
		/// </summary>
		public bool InDocument
		{
			get { return inDocument; }
		}

		public TextLocation LogicalPosition
		{
			get { return logicalPosition; }
		}

		/// <summary>
		/// True once a handler has called ShowToolTip.
		/// </summary>
		public bool ToolTipShown
		{
			get { return ToolTipText != null; }
		}

		public void ShowToolTip(string text)
		{
			ToolTipText = text;
		}
	}
}
