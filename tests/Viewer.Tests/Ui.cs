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
	public static readonly List<string> Messages = new List<string>();
	public static readonly Queue<string> Files = new Queue<string>();
	public static int StartupDialogs;
	public static bool DoNotShowAgain;
	public static string UserDir;
	private static readonly string Opened;
	private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

	static Ui()
	{
		string bin = Temp();
		Opened = Path.Combine(bin, "opened");
		File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" >> '" + Opened + "'\n");
		Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
		Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
		Thread ui = new Thread(() =>
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += Answer;
			timer.Start();
			foreach (Action a in Work.GetConsumingEnumerable()) a();
		});
		ui.IsBackground = true;
		ui.SetApartmentState(ApartmentState.STA);
		ui.Start();
	}

	public static string Temp()
	{
		string dir = Path.Combine(Path.GetTempPath(), "viewer-tests-" + Guid.NewGuid().ToString("N"));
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
		if (!done.Wait(120000)) throw new TimeoutException("The viewer did not answer.");
		if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
	}

	// A new user starts the viewer (startup dialog, then the file dialog answered with the given files)
	// and works with the open window; the window is closed after.
	public static void Viewer(Action<frmSDVMain> work, params string[] files)
	{
		NewUser();
		foreach (string f in files) Files.Enqueue(f);
		Run(() =>
		{
			frmSDVMain form = new frmSDVMain();
			try { form.Show(); work(form); }
			finally { form.Close(); form.Dispose(); }
		});
	}

	private static void Answer(object sender, EventArgs e)
	{
		foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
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
			else if (f.GetType().Name == "DialogForm")
			{
				object dialog = Get(f, "owner");
				if (Files.Count == 0)
				{
					((Button)Get(dialog, "cancelButton")).PerformClick();
					continue;
				}
				((ComboBox)Get(dialog, "fileNameComboBox")).Text = Files.Dequeue();
				((Button)Get(dialog, "openSaveButton")).PerformClick();
			}
			else f.Close();
		}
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
