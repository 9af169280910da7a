using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _009;
using Xunit;

namespace Program.Tests
{
	/// <summary>
	/// Drives the main form as a user would: its controls, its wired handlers, and the message
	/// boxes they show (answered from a WinForms timer, since a box runs its own modal loop).
	/// </summary>
	static class Ui
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>Shows a new main window (its Load starts the program).</summary>
		public static Main Start()
		{
			Main form = null;
			Assert.Empty(Boxes(() => { form = new Main(); form.Show(); Application.DoEvents(); }));
			return form;
		}

		/// <summary>Starts the program and opens a fresh copy of the sample database with File > Open XML.</summary>
		public static Main StartWithDatabase()
		{
			Main form = Start();
			string dir = _009.Path.str_EXPORT_DIRECTORY + Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(dir);
			File.Copy(SampleXml, dir + "/export.xml");
			OpenFile(form, "Dialbox_OpenXML", dir + "/export.xml");
			return form;
		}

		/// <summary>stubs/PCM09.xml, found from the test's output folder.</summary>
		public static string SampleXml
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(System.IO.Path.Combine(dir, "stubs", "PCM09.xml")))
					dir = Directory.GetParent(dir).FullName;
				return System.IO.Path.Combine(dir, "stubs", "PCM09.xml");
			}
		}

		public static T Get<T>(Main form, string name)
		{
			return (T)typeof(Main).GetField(name, Any).GetValue(form);
		}

		public static CyanideDatabase Db(Main form)
		{
			return form.m_DatabaseClient;
		}

		/// <summary>Chooses a file in one of the form's dialogs: its FileName, then its FileOk.</summary>
		public static List<string> OpenFile(Main form, string dialog, string file, params DialogResult[] answers)
		{
			FileDialog box = Get<FileDialog>(form, dialog);
			box.FileName = file;
			return Boxes(() => Raise(box, "OnFileOk", new CancelEventArgs()), answers);
		}

		/// <summary>Clicks a control (its OnClick runs the wired handlers).</summary>
		public static List<string> Click(Main form, string control, params DialogResult[] answers)
		{
			object target = Get<object>(form, control);
			if (target is ToolStripItem)
				return Boxes(() => ((ToolStripItem)target).PerformClick(), answers);
			return Boxes(() => Raise(target, "OnClick", EventArgs.Empty), answers);
		}

		/// <summary>Raises one of the control's protected On* methods.</summary>
		public static void Raise(object target, string method, EventArgs e)
		{
			MethodInfo on = target.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == 1
				&& m.GetParameters()[0].ParameterType.IsAssignableFrom(e.GetType()));
			try { on.Invoke(target, new object[] { e }); }
			catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
		}

		/// <summary>Shows a tab and selects a row of one of its grids.</summary>
		public static List<string> Select(Main form, string tab, string grid, int row)
		{
			TabControl tabs = Get<TabControl>(form, "MainTab");
			DataGridView view = Get<DataGridView>(form, grid);
			return Boxes(() => { tabs.SelectedTab = Get<TabPage>(form, tab); Application.DoEvents(); view.CurrentCell = view[view.FirstDisplayedScrollingColumnIndex, row]; });
		}

		/// <summary>Opens a picker with a click on its label, then chooses the row whose column holds the value.</summary>
		public static void Pick(Main form, string label, string grid, string column, object value)
		{
			Assert.Empty(Click(form, label));
			DataGridView view = Get<DataGridView>(form, grid);
			Assert.True(view.Visible);
			view.CurrentCell = view[column, Row(form, grid, column, value)];
			Raise(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		}

		/// <summary>The row of a grid whose column holds the value.</summary>
		public static int Row(Main form, string grid, string column, object value)
		{
			DataGridView view = Get<DataGridView>(form, grid);
			for (int i = 0; i < view.Rows.Count; i++)
				if (view[column, i].Value.ToString() == value.ToString())
					return i;
			return -1;
		}

		/// <summary>
		/// Runs the action and answers each message box it shows with the next answer (OK, or the
		/// first button, when none is left). Returns the boxes' texts.
		/// </summary>
		public static List<string> Boxes(Action action, params DialogResult[] answers)
		{
			List<string> texts = new List<string>();
			Queue<DialogResult> queue = new Queue<DialogResult>(answers);
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// A file dialog opened by a click is closed: its file is then chosen with OpenFile.
				foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !(f is Main) && f.GetType().Name != "MessageBoxForm").ToList())
					dialog.Close();
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					texts.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
					string answer = queue.Count > 0 ? queue.Dequeue().ToString() : "OK";
					List<Button> buttons = box.Controls.OfType<Button>().ToList();
					(buttons.FirstOrDefault(b => b.Text == answer) ?? buttons[0]).PerformClick();
				}
			};
			timer.Start();
			try { action(); Application.DoEvents(); }
			finally { timer.Stop(); timer.Dispose(); }
			return texts;
		}
	}
}
