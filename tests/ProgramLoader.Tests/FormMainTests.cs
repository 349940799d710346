/*
 * Each test runs FormMain on its own UI thread through Running, against a Device process that
 * serves a serial pty and a loopback infrared endpoint. Each test then checks four things: the
 * lines the instrument logged, the image it wrote, the status strip text and the message boxes.
 * The constructor gives every test a fresh folder as the current directory, so the
 * ProgramLoader.ini that the form writes lands at IniPath. It also clears IRDA_STANDIN, so
 * infrared is offered only where a test sets it before starting the form.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GX_3R_Program_Loader;
using GX_3R_Program_Loader.Properties;
using Xunit;

namespace ProgramLoader.Tests
{
	/// <summary>
	/// The program's jobs, each through FormMain with the device stand-in as the instrument.
	/// </summary>
	public class FormMainTests
	{
		/// <summary>
		/// Status texts are compared exactly, leading space included.
		/// </summary>
		private const string OnLine = " ON Line...";
		private readonly string m_Folder = Harness.NewFolder("run");

		public FormMainTests()
		{
			Directory.SetCurrentDirectory(m_Folder);
			// Unset, RkIrDAComm's constructor throws, so GetIrDA gives "" and no IrDA port is
			// listed.
			Environment.SetEnvironmentVariable("IRDA_STANDIN", null);
		}

		private string IniPath
		{
			get { return Path.Combine(m_Folder, "ProgramLoader.ini"); }
		}

		/// <summary>
		/// A file for Main: data in the window's first frame and at the end of its third, a gap
		/// between, and a record below the window.
		/// </summary>
		private string MainFile()
		{
			string file = Path.Combine(m_Folder, "main.mot");
			// The S0 and S7 records carry no data, and the 0x55 bytes end at 0xFFF80000, just
			// below the window. The data ends at 0xFFF80300, inside the third 256-byte frame.
			File.WriteAllLines(file, new[]
			{
				Harness.Record(0, 0, 0x48, 0x44, 0x52),
				Harness.Record(3, 0xFFF7FFF0, Enumerable.Repeat((byte)0x55, 16).ToArray()),
				Harness.Record(3, 0xFFF80000, Enumerable.Range(0x00, 16).Select(b => (byte)b).ToArray()),
				Harness.Record(3, 0xFFF802F0, Enumerable.Range(0xF0, 16).Select(b => (byte)b).ToArray()),
				Harness.Record(7, 0xFFF80000),
			});
			return file;
		}

		/// <summary>
		/// One line per 256-byte frame as the device writes it. The second frame is all FF but is
		/// still sent, because EndOfData stays false until reading passes offset 0x300.
		/// </summary>
		private static string[] MainImage()
		{
			string erased = String.Concat(Enumerable.Repeat("FF", 240));
			return new[]
			{
				"FFF80000 000102030405060708090A0B0C0D0E0F" + erased,
				"FFF80100 " + erased + String.Concat(Enumerable.Repeat("FF", 16)),
				"FFF80200 " + erased + "F0F1F2F3F4F5F6F7F8F9FAFBFCFDFEFF",
			};
		}

		[Fact]
		public void StartWritesTheDefaultsKeepsEditsAndEndsWithoutAPort()
		{
			using (Running first = new Running())
			{
				// Ended is true only once Application.Run has returned, that is, once the form has
				// closed by itself after its message.
				Assert.True(first.Ended(20000));
				Assert.Equal(new[] { ": Not found available port." }, first.Messages);
			}
			Settings defaults = Settings.Default;
			// The sections, keys and default values, in the order a start with no INI writes them.
			Assert.Equal(new[]
			{
				"[COMM]", "PORT=" + defaults.COMM_PORT, "IRDA_CYCLE_TIME=" + defaults.COMM_IRDA_CYCLE_TIME, "SEARCH_VID=" + defaults.COMM_SEARCH__VIDPID,
				"[FILE]", "ROM_FILE=", "TOP_ADDRESS=" + defaults.TOP_ADDRESS, "BREAK_ADDRESS=" + defaults.BREAK_ADDRESS,
				"[SUB]", "ROM_FILE=", "TOP_ADDRESS=" + defaults.TOP_ADDRESS_SUB,
			}, File.ReadAllLines(IniPath));

			// An edited value that the second start must leave as it is.
			string edited = File.ReadAllText(IniPath).Replace("BREAK_ADDRESS=" + defaults.BREAK_ADDRESS, "BREAK_ADDRESS=FFF81000");
			File.WriteAllText(IniPath, edited);
			using (Running second = new Running())
			{
				Assert.True(second.Ended(20000));
			}
			Assert.Equal(edited, File.ReadAllText(IniPath));
		}

		[Fact]
		public void UsbPortGoesOnLineAndGoSendsTheMainImage()
		{
			using (Device device = new Device(m_Folder))
			using (Running form = new Running())
			{
				// With IrDA unset, the device's pty is the only port.
				Assert.Equal(new[] { device.SerialPort }, form.Ports);
				form.WaitForStatus(OnLine);
				// Lines[0] is the device's startup line, so the handshake is the RC query and then
				// the EN query.
				Assert.Equal(new[] { "serial: RC,R,", "serial: EN,R," }, device.Lines.Skip(1));

				string file = MainFile();
				Assert.Equal("Success: Transfer Completed", form.Go(file));
				Assert.Equal(MainImage(), File.ReadAllLines(device.Image));
				// After the startup line and the handshake: WU, the start address, one DATA line
				// per frame, and END.
				Assert.Equal(new[] { "serial: WU,W,", "serial: ADDR FFF80000", "serial: DATA 1", "serial: DATA 2", "serial: DATA 3", "serial: END" }, device.Lines.Skip(3).Take(6));
				Assert.Equal(file, new IniFile(IniPath)["FILE", "ROM_FILE"]);
				// The link is reopened and the handshake is made again.
				Harness.WaitFor(() => device.Lines.Length > 9, () => "the handshake after GO");
				Assert.Equal("serial: RC,R,", device.Lines[9]);
				form.WaitForStatus(OnLine);
			}
		}

		[Fact]
		public void IrDAGoesOnLineAndGoSendsTheSubImageThatSubThenShows()
		{
			File.WriteAllLines(IniPath, new[] { "[FILE]", "ROM_FILE=chosen-for-main.mot" });
			string file = Path.Combine(m_Folder, "sub.mot");
			File.WriteAllLines(file, new[] { Harness.Record(1, 0x0000, 0x11, 0x22, 0x33, 0x44), Harness.Record(9, 0x0000) });
			using (Device device = new Device(m_Folder))
			{
				Environment.SetEnvironmentVariable("IRDA_STANDIN", device.IrDA);
				using (Running form = new Running())
				{
					// IrDA is listed ahead of the serial port, and the link is first opened on it.
					Assert.Equal(new[] { "IrDA", device.SerialPort }, form.Ports);
					form.WaitForStatus(OnLine);
					Assert.Equal("irda: RC,R,", device.Lines[1]);

					form.Ui(() => form.Find<RadioButton>("rdoSub").PerformClick());
					// The INI has no SUB ROM_FILE, so the sub target's file box starts empty.
					Assert.Equal("", form.Ui(() => form.Find<TextBox>("tbxSFile").Text));
					Assert.Equal("Success: Transfer Completed", form.Go(file));
					// Four bytes at 0, followed by 252 erased bytes, fill one 256-byte frame.
					Assert.Equal(new[] { "00000000 11223344" + String.Concat(Enumerable.Repeat("FF", 252)) }, File.ReadAllLines(device.Image));
					Assert.Contains("irda: W8,W,", device.Lines);

					form.Ui(() => form.Find<RadioButton>("rdoMain").PerformClick());
					// Each target shows its own file: main shows the one from the INI, and sub
					// shows the one just sent.
					Assert.Equal("chosen-for-main.mot", form.Ui(() => form.Find<TextBox>("tbxSFile").Text));
					form.Ui(() => form.Find<RadioButton>("rdoSub").PerformClick());
					Assert.Equal(file, form.Ui(() => form.Find<TextBox>("tbxSFile").Text));
				}
			}
		}

		[Fact]
		public void ChoosingAPortReopensTheLinkOnItAndStoresIt()
		{
			using (Device device = new Device(m_Folder))
			{
				Environment.SetEnvironmentVariable("IRDA_STANDIN", device.IrDA);
				using (Running form = new Running())
				{
					form.WaitForStatus(OnLine);
					// Index 1 is the serial port, since IrDA holds index 0.
					form.Ui(() => form.Find<ComboBox>("cbxPort").SelectedIndex = 1);
					Harness.WaitFor(() => device.Lines.Contains("serial: EN,R,"), () => "the handshake on the serial port");
					form.WaitForStatus(OnLine);
					Assert.Equal(device.SerialPort, new IniFile(IniPath)["COMM", "PORT"]);
				}
			}
		}

		[Fact]
		public void GoStopsWhenTheLoaderNeverSignalsReady()
		{
			using (Device device = new Device(m_Folder, "--silent-loader"))
			using (Running form = new Running())
			{
				form.WaitForStatus(OnLine);
				Assert.Equal("Transmit error: No response (Timeout)", form.Go(MainFile()));
				// The transfer stops before any address is sent.
				Assert.DoesNotContain("serial: ADDR FFF80000", device.Lines);
			}
		}

		[Theory]
		[InlineData("--model OTHER", " Target Fail !!!")]
		[InlineData("--en 1", " Rewriting prohibited !!!")]
		public void RefusingInstrumentStopsBeforeOnLine(string deviceArgs, string status)
		{
			using (Device device = new Device(m_Folder, deviceArgs))
			using (Running form = new Running())
			{
				form.WaitForStatus(status);
				// A refused instrument leaves GO disabled.
				Assert.False(form.Ui(() => form.Find<Button>("btnGO").Enabled));
			}
		}

		[Fact]
		public void NoEnOptionSkipsTheEnQuery()
		{
			using (Device device = new Device(m_Folder))
			using (Process program = Process.Start(new ProcessStartInfo("mono", "ProgramLoader.exe /noen")
			{
				UseShellExecute = false,
				WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
			}))
			{
				try
				{
					Harness.WaitFor(() => device.Lines.Contains("serial: RC,R,"), () => "the RC query");
					// Without /NOEN the EN query follows on the next 500 ms tick.
					Thread.Sleep(2000);
					Assert.Equal(new[] { "serial: RC,R," }, device.Lines.Skip(1));
				}
				finally
				{
					// Killed in finally, so the program does not outlive a failed assertion.
					program.Kill();
				}
			}
		}

		[Fact]
		public void LostIrDALinkGoesBackToSearchingAndReconnects()
		{
			// Not in a using block, so it can be dropped in the middle of the test.
			Device first = new Device(m_Folder);
			Environment.SetEnvironmentVariable("IRDA_STANDIN", first.IrDA);
			using (Running form = new Running())
			{
				form.WaitForStatus(OnLine);
				first.Dispose();
				form.WaitForStatus(" Ready...");
				using (Device second = new Device(m_Folder))
				{
					// RkIrDAComm reads the variable each time it is constructed, so the search
					// picks up the new endpoint.
					Environment.SetEnvironmentVariable("IRDA_STANDIN", second.IrDA);
					form.WaitForStatus(OnLine);
				}
			}
		}

		[Fact]
		public void GoAfterAFailedTransferFindsTheLoaderWaiting()
		{
			string bad = Path.Combine(m_Folder, "bad.mot");
			string record = Harness.Record(3, 0xFFF80000, 0x01, 0x02);
			File.WriteAllLines(bad, new[] { Harness.Record(3, 0xFFF80000, 0x00), record.Substring(0, record.Length - 2) + "00" });
			using (Device device = new Device(m_Folder))
			using (Running form = new Running())
			{
				form.WaitForStatus(OnLine);
				string message = form.Go(bad);
				Assert.StartsWith("Error: ", message);
				Assert.Contains("line 2", message);
				// The query after the reconnection is answered with 'N' by the loader.
				form.WaitForStatus(" Transfer Ready.");
				Assert.Equal("Success: Transfer Completed", form.Go(MainFile()));
				Assert.Equal(MainImage(), File.ReadAllLines(device.Image));
				// WU goes out only once across both GO presses.
				Assert.Single(device.Lines, "serial: WU,W,");
			}
		}
	}
}
