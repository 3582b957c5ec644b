/*
 * Win32 window message identifiers as integer constants for comparing with Message.Msg in WndProc
 * overrides; the text box's WndProc compares against WM_PAINT to draw its border.
 */
namespace RalroVio.Controls
{
	/// <summary>
	/// Summary description for WindowsMessage.
	/// </summary>
	public class WindowsMessages
	{
		public const int WM_ERASEBKGND = 20;
		public const int WM_PAINT = 0xF;
		public const int WM_NC_PAINT = 0x85;
		public const int WM_PRINTCLIENT = 0x0318;
		public const int WM_CHAR = 0x102;
		public const int WM_MOUSEACTIVATE = 0x000021;
		public const int WM_NCMOUSEMOVE = 0x000A0;
		public const int WM_MOUSEMOVE   = 0x00200;
		public const int WM_HSCROLL = 0x114;
		public const int WM_VSCROLL = 0x115;
		public const int WM_MOUSEWHEEL = 0x20A;
	}
}
