using System;
using System.Windows.Forms;

namespace CustomGUI
{
	/// <summary>
	/// A ToolStrip that, with ClickThrough on, lets the first click on an inactive window reach its
	/// buttons: the window activates and the button's Click fires on that same click.
	/// </summary>
	public class CustomToolStrip : System.Windows.Forms.ToolStrip
	{
		private const int WM_MOUSEACTIVATE = 0x21;
		private const int MA_ACTIVATE = 1;
		private const int MA_ACTIVATEANDEAT = 2;
		private bool clickThrough = false;

		public bool ClickThrough
		{
			get { return clickThrough; }
			set { clickThrough = value; }
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// The base strip eats the activating click; answer that the window only activates.
			if(clickThrough && m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
				m.Result = (IntPtr)MA_ACTIVATE;
		}
	}
}
