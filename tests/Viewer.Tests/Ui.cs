using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DORMEZO.PELROLIA.FENNERIO.SoilDataViewer;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

// Runs the viewer's forms on one UI thread, as Main does, and answers their modal dialogs as a user
// would: a timer finds the open dialog in Application.OpenForms. A fake xdg-open first on PATH records
// what the viewer hands to the desktop's opener.
static class Ui
{
	public static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.mdb");
	public static readonly List<string> Messages = new List<string>(); // the message boxes' texts
	public static readonly Queue<string> Files = new Queue<string>(); // typed into the file dialogs; none left: Cancel
	public static int StartupDialogs;
	public static bool DoNotShowAgain;
	// The soil map layer dialog of the hosted viewer is answered with its preselected layer, and its list kept.
	public static bool ChooseLayer = true;
	public static string[] Layers;
	public static string UserDir;
	private static readonly string Opened;
	private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
	private static readonly Thread UiThread;
	private static readonly Dictionary<Form, int> Ticks = new Dictionary<Form, int>();
	private static readonly HashSet<Form> Moved = new HashSet<Form>();

	private static readonly string Root = Path.Combine(Path.GetTempPath(), "viewer-tests-" + Process.GetCurrentProcess().Id);

	static Ui()
	{
		// At the end the UI thread stops (a message loop left running in an unloaded test domain makes Mono
		// fail in the next one) and the temporary folders go.
		EventHandler clean = (s, e) =>
		{
			Work.CompleteAdding();
			UiThread.Join(10000);
			if (Directory.Exists(Root)) Directory.Delete(Root, true);
		};
		AppDomain.CurrentDomain.DomainUnload += clean;
		AppDomain.CurrentDomain.ProcessExit += clean;
		string bin = Temp();
		Opened = Path.Combine(bin, "opened");
		File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" >> '" + Opened + "'\n");
		Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
		Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
		UiThread = new Thread(() =>
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += Answer;
			timer.Start();
			foreach (Action a in Work.GetConsumingEnumerable()) a();
			timer.Dispose();
			Application.ExitThread();
		});
		UiThread.IsBackground = true;
		UiThread.SetApartmentState(ApartmentState.STA);
		UiThread.Start();
	}

	// A new folder under this run's temporary folder, which goes when the run ends.
	public static string Temp()
	{
		string dir = Path.Combine(Root, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new user: empty per-user data folder, nothing answered yet.
	public static void NewUser()
	{
		string home = Temp();
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
		UserDir = Path.Combine(home, "SoilDataViewer");
		Messages.Clear();
		Files.Clear();
		StartupDialogs = 0;
		DoNotShowAgain = false;
		File.Delete(Opened);
	}

	// Runs an action on the UI thread and passes on what it throws.
	public static void Run(Action action)
	{
		Exception error = null;
		ManualResetEventSlim done = new ManualResetEventSlim();
		Work.Add(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
		if (!done.Wait(120000)) throw new TimeoutException("The viewer did not answer; its messages: " + string.Join(" | ", Messages));
		if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
	}

	// A new user starts the viewer (startup dialog, then the file dialog answered with the given files)
	// and works with the open window; the window is closed after.
	public static void Viewer(Action<frmSDVMain> work, params string[] files)
	{
		NewUser();
		Again(work, files);
	}

	// The same user starts the viewer again.
	public static void Again(Action<frmSDVMain> work, params string[] files)
	{
		foreach (string f in files) Files.Enqueue(f);
		Run(() =>
		{
			frmSDVMain form = new frmSDVMain();
			try { form.Show(); work(form); }
			finally { if (!form.IsDisposed) form.Close(); form.Dispose(); }
		});
	}

	// The newest dialog is answered a tick after it is seen shown, from the message loop rather than from
	// the tick itself, so that a dialog it opens in turn is answered too.
	private static void Answer(object sender, EventArgs e)
	{
		Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Modal && o.Visible && o.IsHandleCreated);
		// The file dialog is answered once it has read its folder: its reader must not outlive it.
		if (f == null || f.GetType().Name == "DialogForm" && Reading(f)) return;
		int ticks;
		// A dialog shown again (the file dialog of a window is) is counted anew.
		if (!Ticks.TryGetValue(f, out ticks)) f.VisibleChanged += (o, a) => { Ticks[(Form)o] = 0; Moved.Remove((Form)o); };
		Ticks[f] = ++ticks;
		if (ticks == 2) f.BeginInvoke((Action)(() => Answer(f)));
	}

	private static void Answer(Form f)
	{
		if (f is frmArcMapDialog)
		{
			StartupDialogs++;
			((frmArcMapDialog)f).cb_DoNotShowDialogAgain.Checked = DoNotShowAgain;
			f.DialogResult = DialogResult.OK;
		}
		else if (f.GetType().Name == "MessageBoxForm")
		{
			Messages.Add((string)Get(f, "msgbox_text"));
			f.DialogResult = DialogResult.OK;
		}
		else if (f.GetType().Name == "DialogForm" && Files.Count > 0)
		{
			// As a user: first to the file's folder (the dialog may be in one that is gone), then type its name, Open.
			object view = Get(Get(f, "owner"), "mwfFileView");
			string folder = Path.GetDirectoryName(Files.Peek());
			if ((string)Get(view, "currentFolder") != folder && Moved.Add(f))
			{
				view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, folder });
				Ticks[f] = 0;
				return;
			}
			((ComboBox)Get(Get(f, "owner"), "fileNameComboBox")).Text = Files.Dequeue();
			((Button)Get(Get(f, "owner"), "openSaveButton")).PerformClick();
		}
		else if (f is frmGISMapLayer)
		{
			Layers = ((frmGISMapLayer)f).LvwML.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(t => t.Text))).ToArray();
			f.DialogResult = ChooseLayer ? DialogResult.OK : DialogResult.Cancel;
		}
		else f.Close();
	}

	private static bool Reading(Form fileDialog)
	{
		Thread reader = (Thread)Get(Get(Get(Get(fileDialog, "owner"), "mwfFileView"), "vfs"), "worker");
		return reader != null && reader.IsAlive;
	}

	public static object Get(object o, string field)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo fi = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (fi != null) return fi.GetValue(o);
		}
		throw new MissingFieldException(o.GetType().Name, field);
	}

	public static T Get<T>(object o, string field) { return (T)Get(o, field); }

	// Calls a private method of the form, e.g. a click handler: Call(form, "MnuHelpAbout_Click").
	public static object Call(object o, string method, params object[] args)
	{
		MethodInfo mi = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
			.Single(m => m.Name == method && m.GetParameters().Length == (m.Name.EndsWith("_Click") ? 2 : args.Length));
		try { return mi.Invoke(o, mi.Name.EndsWith("_Click") ? new object[] { null, EventArgs.Empty } : args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
	}

	// Selects the tree node of an attribute or folder by its name, as a click on it does.
	public static void Select(frmSDVMain form, string name)
	{
		TreeView tree = Get<TreeView>(form, "TvwRules");
		tree.SelectedNode = All(tree.Nodes).First(n => n.Text == name);
	}

	public static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
	{
		return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
	}

	// What the fake xdg-open was handed, once it has run as often as expected.
	public static string[] OpenedWith(int count)
	{
		for (int i = 0; i < 100 && (!File.Exists(Opened) || File.ReadAllLines(Opened).Length < count); i++) Thread.Sleep(100);
		return File.Exists(Opened) ? File.ReadAllLines(Opened) : new string[0];
	}

	// The printed lines of a report PDF.
	public static string[] PdfLines(string path)
	{
		using (PdfDocument pdf = PdfDocument.Open(path))
		{
			return pdf.GetPages().SelectMany(p => ContentOrderTextExtractor.GetText(p).Split('\n')).Select(l => l.TrimEnd('\r')).ToArray();
		}
	}
}
