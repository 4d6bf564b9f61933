/*
 * Declares the shell folder-browser record and shell32 imports used to show a folder picker and
 * convert the chosen item list into a file-system path.
 */
namespace WinBrowseForFolder
{
	/// <summary>
	/// Summary description for WinBrowseForFolder.
	/// </summary>
	using System;
	using System.Runtime.InteropServices;		

	/// <summary>
	/// A class rather than a struct, so SHBrowseForFolder receives a pointer to these sequential
	/// fields.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]		
	[ComVisible(true)]
	public class BROWSEINFO 
	{
		public IntPtr hwndOwner;
		public IntPtr pidlRoot;
		public IntPtr pszDisplayName;
		public string lpszTitle;
		public int ulFlags=0;
		public IntPtr lpfn=IntPtr.Zero;
		public IntPtr lParam=IntPtr.Zero;
		public int iImage=0;
	}
	
	/// <summary>
	/// Summary description for WinBrowseForFolder.
	/// </summary>
	public class Win32SDK {
		[DllImport("shell32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SHBrowseForFolder(BROWSEINFO bi); 
		/// <summary>
		/// Writes the path into the caller-allocated buffer at pszPath and returns false when the
		/// item has no file-system path.
		/// </summary>
		[DllImport("shell32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern bool SHGetPathFromIDList(IntPtr pidl, IntPtr pszPath);
		[DllImport("shell32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		public static extern int SHGetSpecialFolderLocation(IntPtr hwnd, int csidl, ref IntPtr ppidl); 
	
	} 
}
