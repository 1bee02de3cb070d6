// Stand-in for ArcObjects (the ArcMap host's object model): the application and its document
// (ESRI.ArcGIS.Framework, ESRI.ArcGIS.ArcMapUI), the running-object table of applications with
// its AppRemoved event, and the command interfaces of ESRI.ArcGIS.SystemUI.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.Framework
{
	public interface IDocument { }

	public interface IApplication
	{
		IDocument Document { get; }
		int hWnd { get; }
		bool Visible { get; set; }
		object CurrentTool { get; set; }
	}

	/// <summary>A running application as the running-object table hands it out.</summary>
	public interface AppRef : IApplication { }

	public delegate void IAppROTEvents_AppRemovedEventHandler(AppRef pApp);
	public interface IAppROTEvents_Event { event IAppROTEvents_AppRemovedEventHandler AppRemoved; }
	public interface IAppROT { int Count { get; } AppRef get_Item(int index); }

	/// <summary>The table of running applications, one per process: every AppROTClass object
	/// sees the same applications and raises AppRemoved to all listeners when one shuts down.</summary>
	public class AppROTClass : IAppROT, IAppROTEvents_Event
	{
		private static readonly List<AppRef> running = new List<AppRef>();
		private static IAppROTEvents_AppRemovedEventHandler removed;

		public event IAppROTEvents_AppRemovedEventHandler AppRemoved
		{
			add { lock (running) removed += value; }
			remove { lock (running) removed -= value; }
		}

		public int Count { get { lock (running) return running.Count; } }
		public AppRef get_Item(int index) { lock (running) return running[index]; }

		internal static void Add(AppRef app) { lock (running) running.Add(app); }

		internal static void Remove(AppRef app)
		{
			IAppROTEvents_AppRemovedEventHandler handlers;
			lock (running) { running.Remove(app); handlers = removed; }
			if (handlers != null) handlers(app);
		}
	}

	public delegate void IDocumentEvents_NewDocumentEventHandler();
	public delegate void IDocumentEvents_OpenDocumentEventHandler();
	public delegate bool IDocumentEvents_BeforeCloseDocumentEventHandler();
	public delegate void IDocumentEvents_CloseDocumentEventHandler();

	public interface IDocumentEvents_Event
	{
		event IDocumentEvents_NewDocumentEventHandler NewDocument;
		event IDocumentEvents_OpenDocumentEventHandler OpenDocument;
		event IDocumentEvents_BeforeCloseDocumentEventHandler BeforeCloseDocument;
		event IDocumentEvents_CloseDocumentEventHandler CloseDocument;
	}

	public interface IMouseCursor { void SetCursor(object cursor); }
	public class MouseCursorClass : IMouseCursor { public void SetCursor(object cursor) { } }

	public interface IDockableWindowManager { }
}

namespace ESRI.ArcGIS.ArcMapUI
{
	public interface IMxApplication { }

	public interface IMxDocument : IDocument
	{
		IMap FocusMap { get; }
		IActiveView ActivatedView { get; }
		IStyleGallery StyleGallery { get; }
		void UpdateContents();
	}

	/// <summary>The application's document: its focus map and style gallery. It stays the same
	/// object while documents are closed, made and opened (see MxApplicationClass), raising its
	/// document events.</summary>
	public class MxDocumentClass : IMxDocument, IDocumentEvents_Event
	{
		private readonly IStyleGallery gallery = new StyleGallery();
		public event IDocumentEvents_NewDocumentEventHandler NewDocument;
		public event IDocumentEvents_OpenDocumentEventHandler OpenDocument;
		public event IDocumentEvents_BeforeCloseDocumentEventHandler BeforeCloseDocument;
		public event IDocumentEvents_CloseDocumentEventHandler CloseDocument;

		public IMap FocusMap { get; private set; } = new MapClass();
		public IActiveView ActivatedView { get { return (IActiveView)FocusMap; } }
		public IStyleGallery StyleGallery { get { return gallery; } }
		public void UpdateContents() { ((MapClass)FocusMap).RaiseContentsChanged(); }

		/// <summary>Closes the current document: BeforeCloseDocument (a listener returning true
		/// cancels), then CloseDocument. Returns false when cancelled.</summary>
		internal bool Close()
		{
			if (BeforeCloseDocument != null)
				foreach (IDocumentEvents_BeforeCloseDocumentEventHandler h in BeforeCloseDocument.GetInvocationList())
					if (h()) return false;
			if (CloseDocument != null) CloseDocument();
			return true;
		}

		internal void Show(IMap map, bool opened)
		{
			FocusMap = map;
			if (opened) { if (OpenDocument != null) OpenDocument(); }
			else if (NewDocument != null) NewDocument();
		}
	}

	/// <summary>The host application: made with an empty document and entered in the running
	/// object table; NewDocument / OpenDocument replace the document's map, Shutdown closes the
	/// document and leaves the table, which raises AppRemoved.</summary>
	public class MxApplicationClass : AppRef, IMxApplication, IDockableWindowManager
	{
		private static int nextHWnd = 0x10000;
		private readonly MxDocumentClass document = new MxDocumentClass();

		public MxApplicationClass() { hWnd = nextHWnd++; AppROTClass.Add(this); }

		public IDocument Document { get { return document; } }
		public int hWnd { get; private set; }
		public bool Visible { get; set; } = true;
		public object CurrentTool { get; set; }

		public void NewDocument() { if (document.Close()) document.Show(new MapClass(), false); }
		public void OpenDocument(IMap map) { if (document.Close()) document.Show(map, true); }
		public void Shutdown() { if (document.Close()) AppROTClass.Remove(this); }
	}
}

namespace ESRI.ArcGIS.SystemUI
{
	public interface ICommand
	{
		int Bitmap { get; }
		string Caption { get; }
		string Category { get; }
		bool Checked { get; }
		bool Enabled { get; }
		int HelpContextID { get; }
		string HelpFile { get; }
		string Message { get; }
		string Name { get; }
		string Tooltip { get; }
		void OnClick();
		void OnCreate(object hook);
	}

	public interface ITool
	{
		int Cursor { get; }
		bool Deactivate();
		bool OnContextMenu(int x, int y);
		void OnDblClick();
		void OnKeyDown(int keyCode, int shift);
		void OnKeyUp(int keyCode, int shift);
		void OnMouseDown(int button, int shift, int x, int y);
		void OnMouseMove(int button, int shift, int x, int y);
		void OnMouseUp(int button, int shift, int x, int y);
		void Refresh(int hdc);
	}

	public interface IItemDef { bool Group { set; } string ID { set; } }

	public interface IToolBarDef
	{
		string Caption { get; }
		int ItemCount { get; }
		string Name { get; }
		void GetItemInfo(int pos, IItemDef itemDef);
	}
}
