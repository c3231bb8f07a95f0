#region Using

using System.Configuration;

#endregion

namespace EvviRex.LibraryCreatorXML
{
	/// <summary>
	/// User settings of the library creator: the save dialog's defaults and the XML-to-BGL pairs
	/// of earlier exports ("xml|bgl;" each).
	/// </summary>
	public sealed class LibraryCreatorXMLSettings : ApplicationSettingsBase
	{
		[UserScopedSetting()]
		[DefaultSettingValue("True")]
		public bool AutoCreateEZSceneryTXT
		{
			get { return (bool)this["AutoCreateEZSceneryTXT"]; }
			set { this["AutoCreateEZSceneryTXT"] = value; }
		}

		[UserScopedSetting()]
		[DefaultSettingValue("True")]
		public bool RelativePaths
		{
			get { return (bool)this["RelativePaths"]; }
			set { this["RelativePaths"] = value; }
		}

		[UserScopedSetting()]
		[DefaultSettingValue("")]
		public string PreviousExport
		{
			get { return (string)this["PreviousExport"]; }
			set { this["PreviousExport"] = value; }
		}
	}
}
