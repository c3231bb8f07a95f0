/*
 * Enumerations for texture file formats and square texture sizes, each size carrying a readable
 * label through its Description attribute.
 */
using System.ComponentModel;

namespace EvviRex.TextureObject
{
	public enum TextureFormat : int { BMP, JPG, PNG, DDS, DXTBMP, RGB }
	/// <summary>
	/// Each size's value is the power of two giving its side length, e.g. _64 = 6 since 2^6 = 64.
	/// </summary>
	public enum TextureSizes : int
	{
		[Description("64 x 64" )] _64 = 6,
		[Description("128 x 128")] _128 = 7,
		[Description("256 x 256")] _256 = 8,
		[Description("512 x 512")] _512 = 9,
		[Description("1024 x 1024")] _1024 = 10,
		[Description("2048 x 2048")] _2048 = 11,
		
	}
}
