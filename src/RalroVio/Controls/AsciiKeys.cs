/*
 * Character constants that typed KeyPress characters are compared with; the DIGIT_ letters and
 * digits serve as inclusive range bounds, such as '0' to '9' or 'a' to 'f'.
 */
namespace RalroVio.Controls
{
	/// <summary>
	/// Ascii Codes
	/// </summary>
	class AsciiKeys
	{
		public const char ENTER        = '\r';
		public const char ESC          = '\x1B';
		public const char TAB          = '\t';
		public const char BACKSPACE    = '\b';
		public const char DIGIT_0      = '0';
		public const char DIGIT_1      = '1';
		public const char DIGIT_9      = '9';
		public const char DIGIT_A      = 'A';
		public const char DIGIT_F      = 'F';
		public const char DIGIT_Z      = 'Z';
		public const char DIGIT_a      = 'a';
		public const char DIGIT_f      = 'f';
		public const char DIGIT_z      = 'z';

	}
}
