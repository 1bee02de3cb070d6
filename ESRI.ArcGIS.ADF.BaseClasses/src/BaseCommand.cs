using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.SystemUI;
using ArcObjects = ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
	public abstract class BaseCommand : ICommand
	{
		protected System.Drawing.Bitmap m_bitmap;
		protected string m_caption;
		protected string m_category;
		protected string m_helpFile;
		protected int m_helpID;
		protected string m_message;
		protected string m_name;
		protected string m_toolTip;

		// Declare the DeleteObject GDI API
		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);
  
		private IntPtr m_hBitmap;

		protected BaseCommand()
		{
		}

		/// <summary>
		/// Creates new instance of the Command base class.
		/// </summary>
		/// <param name="bitmap">A System.Drawing.Bitmap object representing a 16x16 icon</param>
		/// <param name="caption">The caption or text of the command.</param>
		/// <param name="category">The category which this command belongs to</param>
		/// <param name="helpContextId">The help context ID for this command</param>
		/// <param name="helpFile">The path to the help file for this command</param>
		/// <param name="message">The description of the command that is displayed in the ArcMap status bar.</param>
		/// <param name="name">The unique name of the command.</param>
		/// <param name="toolTip">The tool tip string for the command</param>
		protected BaseCommand(System.Drawing.Bitmap bitmap, string caption, string category, int helpContextId, string helpFile, string message, string name, string toolTip)
		{
			m_bitmap = bitmap;
			m_name = name;
			m_message = message;
			m_caption = caption;
			m_category = category;
			m_toolTip = toolTip;
			m_helpID = helpContextId;
			m_helpFile = helpFile;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~BaseCommand()
		{
			if (m_hBitmap.ToInt32() != 0)
			{
				DeleteObject(m_hBitmap);
			}

		}

		#region ICommand Members

		/// <summary>
		/// Called when the command has been created.
		/// </summary>
		/// <param name="hook">The hook object (Example: an ESRI.ArcInfo.IApplication object).</param>
		public abstract void OnCreate(object hook);

		/// <summary>
		/// Called when the command is clicked.
		/// </summary>
		public virtual void OnClick()
		{
		}

		public virtual string Message
		{
			get
			{
				return m_message;
			}
		}

		/// <summary>
		/// This property returns an icon for a button.
		/// </summary>
		/// <value>The bitmap.</value>
		public virtual int Bitmap
		{
			get
			{
				if (m_bitmap == null) return 0;

				if (m_hBitmap.ToInt32() == 0)
				{
					m_bitmap.MakeTransparent(m_bitmap.GetPixel(1, 1));
					m_hBitmap = m_bitmap.GetHbitmap();
				}

				return m_hBitmap.ToInt32();
			}
		}

		/// <summary>
		/// This property returns a caption for a menu item.
		/// </summary>
		/// <value>The caption.</value>
		public virtual string Caption
		{
			get
			{
				return m_caption;
			}
		}

		/// <summary>
		/// This property returns tooltip
		/// </summary>
		/// <value>The tooltip.</value>
		public virtual string Tooltip
		{
			get
			{
				return m_toolTip;
			}
		}

		/// <summary>
		/// This property returns Help Context ID. 
		/// If no HelpContextID exists, then return 0.
		/// </summary>
		/// <value>The help context ID.</value>
		public virtual int HelpContextID
		{
			get
			{
				return m_helpID;
			}
		}

		/// <summary>
		/// This property returns name of the command.
		/// </summary>
		/// <value>The name.</value>
		public virtual string Name
		{
			get
			{
				return m_name;
			}
		}

		/// <summary>
		/// This property returns whether the command is checked.
		/// </summary>
		/// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
		public virtual bool Checked
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// This property returns whether the command is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public virtual bool Enabled
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// This property returns the help file.
		/// </summary>
		/// <value>The help file.</value>
		public virtual string HelpFile
		{
			get
			{
				return m_helpFile;
			}
		}

		/// <summary>
		/// The category in which the command should be added.
		/// </summary>
		/// <value>The category.</value>
		public virtual string Category
		{
			get
			{
				return ((m_category == null) || (m_category == "")) ? "Misc." : m_category;
			}
		}

		#endregion
	}
}
