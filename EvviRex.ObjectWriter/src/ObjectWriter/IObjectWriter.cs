using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectWriter
{
	/// <summary>
	/// Common contract of the exporters that AllObjectWriter lists: GetExtension and
	/// GetDescription return matching entries, and CheckSettingsCorrectForUsage tells whether Write
	/// can run with the current settings (with a message box when visualFeedback is set, else a
	/// log message).
	/// </summary>
	public interface IObjectWriter
	{
		void Write(string fileName, ObjectModel objectModel);
		string[] GetExtension();
		string[] GetDescription();
		bool CheckSettingsCorrectForUsage(bool visualFeedback);
	}
}
