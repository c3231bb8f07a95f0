// Stand-in for the CSGL12 constant classes GLconst and GLextConst (OpenGL enum values, const so that they serve as case labels).
namespace CSGL12
{
	public class GLconst
	{
		public const int GL_ALPHA_TEST = 0x0BC0;
		public const int GL_BGRA_EXT = 0x80E1;
		public const int GL_BLEND = 0x0BE2;
		public const int GL_CLAMP_TO_EDGE = 0x812F;
		public const int GL_COLOR_BUFFER_BIT = 0x4000;
		public const int GL_COLOR_MATERIAL = 0x0B57;
		public const int GL_CULL_FACE = 0x0B44;
		public const int GL_DEPTH_BUFFER_BIT = 0x0100;
		public const int GL_DEPTH_TEST = 0x0B71;
		public const int GL_DOUBLE = 0x140A;
		public const int GL_FRONT = 0x0404;
		public const int GL_FRONT_AND_BACK = 0x0408;
		public const int GL_LINEAR = 0x2601;
		public const int GL_LINES = 0x0001;
		public const int GL_MODELVIEW_MATRIX = 0x0BA6;
		public const int GL_NONE = 0;
		public const int GL_NORMALIZE = 0x0BA1;
		public const int GL_NORMAL_ARRAY = 0x8075;
		public const int GL_NO_ERROR = 0;
		public const int GL_ONE = 1;
		public const int GL_POINTS = 0x0000;
		public const int GL_POLYGON_OFFSET_FILL = 0x8037;
		public const int GL_RENDERER = 0x1F01;
		public const int GL_REPEAT = 0x2901;
		public const int GL_RGBA = 0x1908;
		public const int GL_TEXTURE_2D = 0x0DE1;
		public const int GL_TEXTURE_COORD_ARRAY = 0x8078;
		public const int GL_TEXTURE_MAG_FILTER = 0x2800;
		public const int GL_TEXTURE_MIN_FILTER = 0x2801;
		public const int GL_TEXTURE_WRAP_S = 0x2802;
		public const int GL_TEXTURE_WRAP_T = 0x2803;
		public const int GL_TRIANGLES = 0x0004;
		public const int GL_UNSIGNED_BYTE = 0x1401;
		public const int GL_VENDOR = 0x1F00;
		public const int GL_VERSION = 0x1F02;
		public const int GL_VERTEX_ARRAY = 0x8074;
		public const int GL_ZERO = 0;
	}

	public class GLextConst
	{
		public const int GL_ALWAYS = 0x0207;
		public const int GL_BACK = 0x0405;
		public const int GL_CCW = 0x0901;
		public const int GL_CLAMP_TO_EDGE = 0x812F;
		public const int GL_DST_ALPHA = 0x0304;
		public const int GL_DST_COLOR = 0x0306;
		public const int GL_EQUAL = 0x0202;
		public const int GL_FILL = 0x1B02;
		public const int GL_GEQUAL = 0x0206;
		public const int GL_GREATER = 0x0204;
		public const int GL_INVALID_ENUM = 0x0500;
		public const int GL_INVALID_VALUE = 0x0501;
		public const int GL_INVALID_OPERATION = 0x0502;
		public const int GL_STACK_OVERFLOW = 0x0503;
		public const int GL_STACK_UNDERFLOW = 0x0504;
		public const int GL_OUT_OF_MEMORY = 0x0505;
		public const int GL_INVALID_FRAMEBUFFER_OPERATION = 0x0506;
		public const int GL_LEQUAL = 0x0203;
		public const int GL_LESS = 0x0201;
		public const int GL_LINE = 0x1B01;
		public const int GL_MODELVIEW = 0x1700;
		public const int GL_NEVER = 0x0200;
		public const int GL_NOTEQUAL = 0x0205;
		public const int GL_ONE = 1;
		public const int GL_ONE_MINUS_DST_ALPHA = 0x0305;
		public const int GL_ONE_MINUS_DST_COLOR = 0x0307;
		public const int GL_ONE_MINUS_SRC_ALPHA = 0x0303;
		public const int GL_ONE_MINUS_SRC_COLOR = 0x0301;
		public const int GL_PROJECTION = 0x1701;
		public const int GL_QUADS = 0x0007;
		public const int GL_SMOOTH = 0x1D01;
		public const int GL_SRC_ALPHA = 0x0302;
		public const int GL_SRC_COLOR = 0x0300;
		public const int GL_TEXTURE0 = 0x84C0;
		public const int GL_TEXTURE1 = 0x84C1;
		public const int GL_TEXTURE2 = 0x84C2;
		public const int GL_TEXTURE3 = 0x84C3;
		public const int GL_TEXTURE4 = 0x84C4;
		public const int GL_TEXTURE5 = 0x84C5;
		public const int GL_TEXTURE6 = 0x84C6;
		public const int GL_TEXTURE_CUBE_MAP_ARB = 0x8513;
		public const int GL_TEXTURE_CUBE_MAP_POSITIVE_X_ARB = 0x8515;
		public const int GL_TEXTURE_WRAP_R = 0x8072;
		public const int GL_ZERO = 0;
	}
}
