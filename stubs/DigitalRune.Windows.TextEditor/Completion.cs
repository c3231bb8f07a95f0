// Stand-in for the DigitalRune text editor's code completion: providers, completion data, snippets and a list box that shows them.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DigitalRune.Windows.TextEditor.Completion
{
	public class CompletionEventArgs : EventArgs
	{
		/// <summary>
		/// The typed character, or '\0' when completion was asked for with Ctrl+Space.
		/// </summary>
		public readonly char Key;

		internal CompletionEventArgs(char key)
		{
			Key = key;
		}
	}

	public interface ICompletionDataProvider
	{
		/// <summary>
		/// The images that the data's ImageIndex points at; may be null.
		/// </summary>
		ImageList ImageList { get; }

		ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped);
	}

	public abstract class AbstractCompletionDataProvider : ICompletionDataProvider
	{
		public virtual ImageList ImageList
		{
			get { return null; }
		}

		public abstract ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped);
	}

	/// <summary>
	/// One entry of the completion list: Text is shown, InsertText goes into the document.
	/// </summary>
	public interface ICompletionData
	{
		string Text { get; }
		string Description { get; }
		int ImageIndex { get; }
		string InsertText { get; }
	}

	public class DefaultCompletionData : ICompletionData
	{
		private readonly string text;
		private readonly string description;
		private readonly int imageIndex;

		public DefaultCompletionData(string text, string description, int imageIndex)
		{
			this.text = text;
			this.description = description;
			this.imageIndex = imageIndex;
		}

		public string Text { get { return text; } }
		public string Description { get { return description; } }
		public int ImageIndex { get { return imageIndex; } }
		public string InsertText { get { return text; } }
	}

	/// <summary>
	/// A named piece of text with a description.
	/// </summary>
	public class Snippet
	{
		internal readonly string Name;
		internal readonly string Text;
		internal readonly string Description;

		public Snippet(string name, string text, string description)
		{
			Name = name;
			Text = text;
			Description = description;
		}
	}

	/// <summary>
	/// Shows the snippet's name and inserts its text, less the first '|', which marks the caret.
	/// </summary>
	public class SnippetCompletionData : ICompletionData
	{
		private readonly Snippet snippet;
		private readonly int imageIndex;

		public SnippetCompletionData(Snippet snippet, int imageIndex)
		{
			this.snippet = snippet;
			this.imageIndex = imageIndex;
		}

		public string Text { get { return snippet.Name; } }
		public string Description { get { return snippet.Description; } }
		public int ImageIndex { get { return imageIndex; } }
		public string InsertText { get { return snippet.Text; } }
	}

	/// <summary>
	/// The completion window: a list of completion data, each with its provider's image.
	/// </summary>
	internal class CompletionListBox : ListBox
	{
		internal ImageList Images;

		internal CompletionListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = 18;
			IntegralHeight = false;
			Visible = false;
		}

		internal ICompletionData SelectedData
		{
			get { return SelectedItem as ICompletionData; }
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < Items.Count)
			{
				ICompletionData data = (ICompletionData)Items[e.Index];
				if (Images != null && data.ImageIndex >= 0 && data.ImageIndex < Images.Images.Count)
				{
					e.Graphics.DrawImage(Images.Images[data.ImageIndex], e.Bounds.Left + 1, e.Bounds.Top + 1, 16, 16);
				}
				using (Brush brush = new SolidBrush(e.ForeColor))
				{
					e.Graphics.DrawString(data.Text, e.Font, brush, e.Bounds.Left + 20, e.Bounds.Top + 2);
				}
			}
			e.DrawFocusRectangle();
		}
	}
}
