using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GX_3R_Program_Loader;
using GX_3R_Program_Loader.Properties;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProgramLoader.Tests
{
	static class Harness
	{
		public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

		/// <summary>
		/// The tests' own Mono registry, where the device stand-in registers its port.
		/// </summary>
		public static readonly string Registry = NewFolder("registry");

		static Harness()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Registry);
		}

		static string FindRoot(string folder)
		{
			return File.Exists(Path.Combine(folder, "stubs", "device.py")) ? folder : FindRoot(Path.GetDirectoryName(folder.TrimEnd('/')));
		}

		public static string NewFolder(string name)
		{
			string folder = Path.Combine(Path.GetTempPath(), "loader-tests", name + "-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		public static void WaitFor(Func<bool> done, Func<string> what, int seconds = 20)
		{
			DateTime timeout = DateTime.Now.AddSeconds(seconds);
			while (!done())
			{
				if (DateTime.Now > timeout)
				{
					throw new XunitException("Timed out waiting for " + what());
				}
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// An S-record line of this type with its count and checksum.
		/// </summary>
		public static string Record(int type, uint address, params byte[] data)
		{
			int addressLength = type == 0 || type == 1 || type == 5 || type == 9 ? 2 : type == 2 || type == 8 ? 3 : 4;
			List<byte> bytes = new List<byte> { (byte)(addressLength + data.Length + 1) };
			for (int i = addressLength - 1; i >= 0; i--)
			{
				bytes.Add((byte)(address >> (8 * i)));
			}
			bytes.AddRange(data);
			bytes.Add((byte)~bytes.Sum(b => b));
			return "S" + type + BitConverter.ToString(bytes.ToArray()).Replace("-", "");
		}
	}

	/// <summary>
	/// The device stand-in (stubs/device.py) as stubs/start.sh starts it: told the model and
	/// VID/PID from the program's settings, its pty registered in the tests' registry, its
	/// infrared link on a free loopback port.
	/// </summary>
	sealed class Device : IDisposable
	{
		public readonly string SerialPort;
		public readonly string IrDA;
		public readonly string Image;
		private readonly Process m_Process;
		private readonly List<string> m_Lines = new List<string>();

		public Device(string folder, string args = "")
		{
			Image = Path.Combine(folder, "device-image.txt");
			ProcessStartInfo start = new ProcessStartInfo("python3", String.Format(
				"\"{0}\" --vidpid \"{1}\" --model \"{2}\" --irda-port 0 --image \"{3}\" {4}",
				Path.Combine(Harness.Root, "stubs", "device.py"), Settings.Default.COMM_SEARCH__VIDPID, Settings.Default.MODEL_NAME, Image, args));
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Harness.Registry;
			m_Process = Process.Start(start);
			new Thread(() =>
			{
				string line;
				while ((line = m_Process.StandardOutput.ReadLine()) != null)
				{
					lock (m_Lines)
					{
						m_Lines.Add(line);
					}
				}
			}) { IsBackground = true }.Start();
			Harness.WaitFor(() => Lines.Length > 0, () => "the device stand-in to start");
			// "serial <pty> irda <port>"
			string[] first = Lines[0].Split(' ');
			SerialPort = first[1];
			IrDA = "localhost:" + first[3];
		}

		/// <summary>
		/// What the stand-in printed: a line for each frame it got, "link: frame".
		/// </summary>
		public string[] Lines
		{
			get
			{
				lock (m_Lines)
				{
					return m_Lines.ToArray();
				}
			}
		}

		public void Dispose()
		{
			Process.Start("kill", "-TERM " + m_Process.Id).WaitForExit();
			m_Process.WaitForExit(10000);
		}
	}

	/// <summary>
	/// FormMain run on a UI thread of its own, as Program.Main runs it. The message boxes that it
	/// shows are recorded as "caption: text" and closed.
	/// </summary>
	sealed class Running : IDisposable
	{
		public FormMain Form;
		private readonly Thread m_Thread;
		private readonly List<string> m_Messages = new List<string>();

		public Running()
		{
			ManualResetEvent created = new ManualResetEvent(false);
			m_Thread = new Thread(() =>
			{
				Form = new FormMain();
				Form.Load += (sender, e) => created.Set();
				using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
				{
					closer.Interval = 100;
					closer.Tick += (sender, e) => CloseMessageBoxes();
					closer.Start();
					Application.Run(Form);
				}
				created.Set();
			});
			m_Thread.Start();
			created.WaitOne();
		}

		private void CloseMessageBoxes()
		{
			foreach (Form box in Application.OpenForms.OfType<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
			{
				string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
				lock (m_Messages)
				{
					m_Messages.Add(box.Text + ": " + text);
				}
				box.Close();
			}
		}

		public string[] Messages
		{
			get
			{
				lock (m_Messages)
				{
					return m_Messages.ToArray();
				}
			}
		}

		public bool Ended(int milliseconds)
		{
			return m_Thread.Join(milliseconds);
		}

		public T Ui<T>(Func<T> get)
		{
			return (T)Form.Invoke(get);
		}

		public void Ui(Action act)
		{
			Form.Invoke(act);
		}

		/// <summary>
		/// A control of the form by its name; on the UI thread only.
		/// </summary>
		public T Find<T>(string name) where T : Control
		{
			return (T)Form.Controls.Find(name, true)[0];
		}

		public string Status
		{
			get { return Ui(() => Find<StatusStrip>("staMain").Items["tsslState"].Text); }
		}

		public string[] Ports
		{
			get { return Ui(() => Find<ComboBox>("cbxPort").Items.Cast<object>().Select(o => o.ToString()).ToArray()); }
		}

		public void WaitForStatus(string status, int seconds = 20)
		{
			Harness.WaitFor(() => Status == status, () => "\"" + status + "\", status now \"" + Status + "\"", seconds);
		}

		/// <summary>
		/// Sets the file box and presses GO, then waits for the message box that ends the GO.
		/// </summary>
		public string Go(string file)
		{
			int shown = Messages.Length;
			Form.BeginInvoke((Action)(() =>
			{
				Find<TextBox>("tbxSFile").Text = file;
				Find<Button>("btnGO").PerformClick();
			}));
			Harness.WaitFor(() => Messages.Length > shown, () => "GO to end");
			return Messages[shown];
		}

		public void Dispose()
		{
			if (!Ended(0))
			{
				Form.BeginInvoke((Action)Form.Close);
				Ended(10000);
			}
		}
	}
}
