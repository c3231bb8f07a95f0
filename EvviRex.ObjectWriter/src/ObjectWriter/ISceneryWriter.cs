using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectWriter
{
	/// <summary>
	/// A writer that compiles a whole scenery (all its models and their placements) into one file.
	/// </summary>
	public interface ISceneryWriter
	{
		void Write(string fileName, Scenery scenery);
		bool CheckSettingsCorrectForUsage(bool visualFeedback);
	}
}
