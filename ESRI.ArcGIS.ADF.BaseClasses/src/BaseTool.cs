/*
 * Extends the command base with the tool callbacks for mouse, keys, context menu, deactivation and
 * cursor; each handler is a no-op default that subclasses override as needed, and the cursor comes
 * from the field the constructor fills.
 */
using ArcObjects = ESRI.ArcGIS.SystemUI;

using System.Windows.Forms;

using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
	/// <summary>
	/// Base class for tools
	/// </summary>
	public abstract class BaseTool : BaseCommand, ITool
	{
		protected Cursor m_cursor;

		protected BaseTool()
		{
		}

		protected BaseTool(System.Drawing.Bitmap bitmap, string caption, string category, Cursor cursor, int helpContextId, string helpFile, string message, string name, string toolTip)
			: base(bitmap, caption, category, helpContextId, helpFile, message, name, toolTip)
		{
			m_cursor = cursor;
		}

		#region ITool Members

		public virtual void OnMouseDown(int Button, int Shift, int X, int Y)
		{
		}

		public virtual void OnMouseUp(int Button, int Shift, int X, int Y)
		{
		}

		public virtual void OnKeyDown(int keyCode, int Shift)
		{
		}

		public virtual void OnKeyUp(int keyCode, int Shift)
		{
		}

		public virtual void OnMouseMove(int Button, int Shift, int X, int Y)
		{
		}

		public virtual bool OnContextMenu(int X, int Y)
		{
			// False reports that this tool handled no context menu itself.
			return false;
		}

		public virtual bool Deactivate()
		{
			// True lets the tool be deactivated.
			return true;
		}

		public virtual void Refresh(int hDC)
		{
		}

		public virtual void OnDblClick()
		{
		}

		public virtual int Cursor
		{
			get
			{
				// Without a cursor, as after the parameterless constructor, this returns 0.
				if (m_cursor != (Cursor)null)
				{
					return m_cursor.Handle.ToInt32();
				}
				return 0;
			}
		}

		#endregion
	}
}
