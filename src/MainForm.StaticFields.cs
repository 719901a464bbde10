/*
 * MainForm holds shared static state: colour pairs for two button styles, in their hovered and
 * normal looks, interface texts, a language index and service tokens that start empty. MyMessager
 * ends the process on a window close command, and ResizeEventArgs carries a new width and height.
 */
using 联网;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Management;
using System.Runtime.CompilerServices;
using System.Web;
using System.Windows.Forms;

namespace 防盗编程器
{
	public partial class MainForm : Form
	{
		private static MainForm curDlg = null;

		/// <summary>
		/// Each Pre/Tail pair is one colour set, with an Enter pair for when the mouse is over a
		/// button and a Leave pair for when it is not.
		/// </summary>
		private static Color MouseEnterPreColor1 = Color.FromArgb(72, 141, 255);

		private static Color MouseEnterTailColor1 = Color.FromArgb(49, 104, 193);

		private static Color MouseLeavePreColor1 = Color.FromArgb(66, 121, 211);

		private static Color MouseLeaveTailColor1 = Color.FromArgb(48, 86, 150);

		private static Color MouseEnterPreColor2 = Color.FromArgb(69, 231, 87);

		private static Color MouseEnterTailColor2 = Color.FromArgb(65, 177, 63);

		private static Color MouseLeavePreColor2 = Color.FromArgb(61, 208, 78);

		private static Color MouseLeaveTailColor2 = Color.FromArgb(51, 128, 49);

		public static string OkStr = "确定";

		public static string tipStrCheckInternet = "请检查网络连接";

		public static int curLanIndex = 0;

		public static string curAccessToken = string.Empty;

		public static string curRefreshToken = string.Empty;

		public static string curIdToken = string.Empty;

		public static AccessIdAndSignKeyInfo accessIdAndSignKeyInfo = new AccessIdAndSignKeyInfo();

		private struct CHANGEFILTERSTRUCT
		{
			public uint cbSize;

			public uint ExtStatus;
		}
	}
	internal class MyMessager : IMessageFilter
	{
		public bool PreFilterMessage(ref Message m)
		{
			// 274 is WM_SYSCOMMAND and 61536 is SC_CLOSE; every other message passes through
			// untouched.
			if (m.Msg == 274)
			{
				if (m.WParam.ToInt32() == 61536)
				{
					// Environment.Exit ends the whole process immediately, not just this form.
					Environment.Exit(0);
				}
			}
			// The filter returns false in every case, so no message is ever swallowed.
			return false;
		}
	}
	public class ResizeEventArgs : EventArgs
	{
		public int Width
		{
			get;
			set;
		}

		public int Height
		{
			get;
			set;
		}

		public ResizeEventArgs(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}
}
