/*
 * Declares a sequentially laid out struct whose fields keep their declared order, so interop
 * marshaling can pass it to native code by position.
 */
namespace ListViewItemComparer
{
	using System;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential)]
	internal struct HDITEM
	{
		public uint mask;
		public int cxy;
		public IntPtr pszText;
		public IntPtr hbm;
		public int cchTextMax;
		public int fmt;
		public IntPtr lParam;
		public int iImage;
		public int iOrder;
		public uint type;
		public IntPtr pvFilter;
	};
}
