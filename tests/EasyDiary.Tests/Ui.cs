using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using EasyDiary00;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helpers: a data folder of the test's own as the program folder, private members by
/// reflection, and answers to the modal windows that a job opens.
/// </summary>
public partial class Ui : IDisposable
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	readonly string oldDirectory = Environment.CurrentDirectory;
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "easydiary-" + Guid.NewGuid().ToString("N"));
	protected readonly string Data;
	protected MainForm Main;

	public Ui()
	{
		Data = Path.Combine(Folder, "Data") + "/";
		Directory.CreateDirectory(Folder);
		// The program keeps init.xml beside its executable; removing the whole path from it leaves
		// an empty program folder, so init.xml is looked for in the current folder, this test's own.
		ConfigMyself.strApplicationName = Application.ExecutablePath;
		Environment.CurrentDirectory = Folder;
	}

	public void Dispose()
	{
		if (Main != null) Main.Dispose();
		Environment.CurrentDirectory = oldDirectory;
		Directory.Delete(Folder, true);
	}

	/// <summary>Writes init.xml and authors.xml with the given authors, then opens the main window.</summary>
	protected void StartWith(params string[] authors)
	{
		Directory.CreateDirectory(Data);
		File.WriteAllText("init.xml", "<ROOT><dataFolder>" + Data + "</dataFolder><backColor>gray</backColor><foreColor>white</foreColor></ROOT>");
		string xml = "<AUTHORS>";
		foreach (string a in authors) xml += "<author><name>" + a + "</name></author>";
		File.WriteAllText(Data + "authors.xml", xml + "</AUTHORS>");
		Main = new MainForm();
		Main.Show();
	}

	protected void Select(string author)
	{
		Get<ListBox>(Main, "lstAuthors").SelectedItem = author;
	}

	/// <summary>The names in the main window's author list.</summary>
	protected object[] Items()
	{
		var items = new List<object>();
		foreach (object item in Get<ListBox>(Main, "lstAuthors").Items) items.Add(item);
		return items.ToArray();
	}

	/// <summary>The file names in the data folder, sorted.</summary>
	protected string[] Files()
	{
		var names = new List<string>();
		foreach (string path in Directory.GetFiles(Data)) names.Add(Path.GetFileName(path));
		names.Sort(StringComparer.Ordinal);
		return names.ToArray();
	}

	public static XmlDocument Xml(string path)
	{
		var doc = new XmlDocument();
		doc.Load(path);
		return doc;
	}

	public static int Count(string text, string part)
	{
		return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
	}

	public static T Get<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, Any).GetValue(o);
	}

	public static object Call(object o, string name, params object[] args)
	{
		return o.GetType().GetMethod(name, Any).Invoke(o, args);
	}

	/// <summary>Calls a private event handler such as btnSave_Click.</summary>
	public static void Click(object o, string handler)
	{
		Call(o, handler, null, EventArgs.Empty);
	}

	/// <summary>Sets the text of the named control.</summary>
	public static void Type(Form f, string control, string text)
	{
		Get<Control>(f, control).Text = text;
	}

	/// <summary>An answer that presses the message box button with this text.</summary>
	public static Action<Form> Press(string button)
	{
		return f => {
			foreach (Control c in f.Controls)
				if (c is Button && c.Text == button) ((Button)c).PerformClick();
		};
	}

	public static readonly Action<Form> Ok = Press("OK");
	public static readonly Action<Form> Cancel = Press("Cancel");

	/// <summary>
	/// Runs a job; each modal window that opens meanwhile is handed to the next answer, one at a
	/// time, and one left over is closed, as is a window still open when its answer ends. Past 30
	/// seconds every modal window is closed, so that no test waits for ever. Returns what each
	/// window showed: a message box's text, else the form's type name.
	/// </summary>
	public static List<string> Run(Action job, params Action<Form>[] answers)
	{
		var seen = new List<string>();
		var handled = new HashSet<Form>();
		var queue = new Queue<Action<Form>>(answers);
		Exception failure = null;
		DateTime end = DateTime.Now.AddSeconds(30);
		var timer = new Timer { Interval = 50 };
		timer.Tick += (s, e) => {
			var forms = new List<Form>();
			foreach (Form f in Application.OpenForms) forms.Add(f);
			// The newest window first: a message box that a form's Load shows comes before that form.
			forms.Reverse();
			foreach (Form f in forms)
			{
				if (DateTime.Now > end && f.Modal) { seen.Add("timed out"); f.Close(); continue; }
				if (!f.Modal || !f.Visible || !handled.Add(f)) continue;
				FieldInfo text = f.GetType().GetField("msgbox_text", Any);
				seen.Add(text != null ? (string)text.GetValue(f) : f.GetType().Name);
				Action<Form> answer = queue.Count > 0 ? queue.Dequeue() : (x => x.Close());
				// Answered after this tick returns, so that a window the answer opens gets ticks too.
				f.BeginInvoke((MethodInvoker)delegate {
					try { answer(f); }
					catch (Exception ex) { failure = failure ?? ex; }
					finally { if (f.Visible) f.Close(); }
				});
				return;
			}
		};
		timer.Start();
		try { job(); }
		finally { timer.Stop(); timer.Dispose(); }
		if (failure != null) throw new Exception("An answer failed", failure);
		return seen;
	}
}
