/*
 * Event data that carries a text string, set once in the constructor and then read-only through
 * Text.
 */
using System;

namespace RalroVio.Controls
{
	/// <summary>
	/// Summary description for EnterPressEventArgs.
	/// </summary>
	public class EnterPressEventArgs : EventArgs
	{
		#region Private Fields
		private string m_Text;
		#endregion
		#region Text
		public string Text
		{
			get
			{
				return m_Text;
			}
		}
		#endregion
		#region Constructor
		public EnterPressEventArgs(string text)
			: base()
		{
			m_Text = text;
		}
		#endregion
	}
}
