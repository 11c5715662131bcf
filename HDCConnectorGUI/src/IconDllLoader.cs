using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace HDCConnectorGUI
{
	/// <summary>
	/// Description résumée de IconeDllLoader.
	/// </summary>
	public class IconDllLoader
	{
		[ DllImport("shell32.dll", EntryPoint="ExtractIcon")]
		private static extern int ExtractIcon(int hInst, string lpszExeFileName, int nIconIndex);


		public IconDllLoader()
		{

		}

		/// <summary>
		/// recup de l'icon avec l'handle
		/// </summary>
		public System.Drawing.Icon getIcon(string dllName,int index,System.IntPtr handle)
		{
			// ExtractIcon returns zero when the file has no icon at that index.
			int ressource=ExtractIcon(handle.ToInt32(),dllName,index);
			return ( System.Drawing.Icon.FromHandle(new System.IntPtr(ressource)));
		}
		
		/// <summary>
		/// recup Icone as image
		/// </summary>
		public System.Drawing.Image getIconAsImage(string dllName,int index,System.IntPtr handle)
		{
			int ressource=ExtractIcon(handle.ToInt32(),dllName,index);
			// ToBitmap copies the pixels, so the returned image does not depend on the icon
			// handle.
			return ( System.Drawing.Icon.FromHandle(new System.IntPtr(ressource)).ToBitmap() );
		}

	}
}
