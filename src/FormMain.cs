/*
 * Loads an S-format (.mot) ROM image into a GX-3R device over the port chosen in cbxPort, which is
 * filled from RKComm.GetIrDA and RKComm.GetUsbSerials. A 500 ms timer drives a state machine held
 * in m_State: it finds an IrDA device, sends an RC query and an optional EN check, and then marks
 * the link online. Comm_OnConnect, Comm_OnDisconnect and Comm_OnComm run on comm events, change
 * m_State and queue received bytes in m_RcvBuffer. btnGO_Click asks the target to enter transfer
 * mode and waits for enumTranseReady. It then sends an ADDR frame, 256-byte DATA frames and an END
 * frame, and WaitResponse waits for 'A' bytes after each one. Settings are kept in an INI file,
 * and missing keys are filled from application defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using System.Management;

namespace GX_3R_Program_Loader
{
	/// <summary>
	/// FormMain の概要の説明です。
	/// </summary>
	public partial class FormMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Appended to the window title as the program number in FormMain_Load.
        /// </summary>
        private const string PNO = "06091";
        /// <summary>
        /// Payload bytes per DATA frame; also the progress bar step and the address advance per
        /// frame.
        /// </summary>
        private const int DataFrameLen = 256;
        /// <summary>
        /// Created in FormMain_Load; btnGO_Click closes and reopens it after every transfer
        /// attempt.
        /// </summary>
        private RKComm m_Comm;
		/// <summary>
		/// Synchronized because Comm_OnComm enqueues from the comm event while WaitResponse dequeues
		/// on the UI thread.
		/// </summary>
		Queue m_RcvBuffer = Queue.Synchronized(new Queue());

		/// <summary>
		/// enumNop marks a text query that is waiting for a reply. timer1_Tick sends or searches
		/// only in enumWait, enumConnect and enumENCheck, and only shows status text for the other
		/// states.
		/// </summary>
		enum ProcState { enumNop=0, enumWait, enumConnectIng, enumConnect, enumENCheck, enumOnLine,enumTranseContact, enumTransePreparing, enumTranseReady, enumTranse, enumTargetFail, enumError, enumENStop };
		/// <summary>
		/// Written both by the UI code and by the comm event handlers, with no lock. It starts at
		/// enumWait, so the first timer tick begins device search.
		/// </summary>
		ProcState m_State = ProcState.enumWait;

        IniFile m_INI;
        string m_WorkingDirectory;
        /// <summary>
        /// Cleared by a "/NOEN" argument; when false, the RC reply leads straight to enumOnLine and
        /// the EN query is never sent.
        /// </summary>
        private bool m_en = true;


		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Designer-created controls wired in InitializeComponent; tbxAutoFile is hidden but is
		/// enabled and disabled together with the file inputs.
		/// </summary>
		private System.Windows.Forms.TextBox tbxAutoFile;
		private System.Windows.Forms.GroupBox gbxSFile;
		private System.Windows.Forms.Button btnSFile;
		private System.Windows.Forms.TextBox tbxSFile;
		private System.Windows.Forms.Button btnGO;
		private System.Windows.Forms.GroupBox gbxSTATUS;
		private System.Windows.Forms.TableLayoutPanel tlpMain;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.StatusStrip staMain;
		private System.Windows.Forms.ToolStripStatusLabel tsslState;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label lblReceive;
		private System.Windows.Forms.Label lblSFormat;
		private System.Windows.Forms.ProgressBar pbarTranse;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbxPort;
		private System.Windows.Forms.RadioButton rdoMain;
		private System.Windows.Forms.RadioButton rdoSub;

		public FormMain()
		{
            // The argument list includes the program path; ToUpper makes the "/NOEN" match
            // case-insensitive, so "/noen" works too.
            string[] cmds = Environment.GetCommandLineArgs();
            foreach (string s in cmds)
            {
                if (s.ToUpper() == "/NOEN")
                {
                    m_en = false;
                }
            }

            // The INI path follows the current directory, not the executable's folder, so starting
            // from elsewhere uses a different file.
            m_WorkingDirectory = Directory.GetCurrentDirectory();
            m_INI = new IniFile(Path.Combine(m_WorkingDirectory, Application.ProductName + ".ini"));
            // "NA" serves as the missing-key marker: each absent key is assigned its default from
            // Properties.Settings, and a key whose value is literally "NA" is reset too.
            if (m_INI.GetValue("COMM", "PORT", "NA") == "NA")
            {
                m_INI["COMM", "PORT"] = Properties.Settings.Default.COMM_PORT;
            }
            if (m_INI.GetValue("COMM", "IRDA_CYCLE_TIME", "NA") == "NA")
            {
                m_INI["COMM", "IRDA_CYCLE_TIME"] = Properties.Settings.Default.COMM_IRDA_CYCLE_TIME.ToString();
            }
            if (m_INI.GetValue("COMM", "SEARCH_VID", "NA") == "NA")
            {
                m_INI["COMM", "SEARCH_VID"] = Properties.Settings.Default.COMM_SEARCH__VIDPID;
            }
            // ROM file paths start empty, so the text box stays blank until a file is chosen and
            // GO saves it.
            if (m_INI.GetValue("FILE", "ROM_FILE", "NA") == "NA")
            {
                m_INI["FILE", "ROM_FILE"] = "";
            }
            if (m_INI.GetValue("FILE", "TOP_ADDRESS", "NA") == "NA")
            {
                m_INI["FILE", "TOP_ADDRESS"] = Properties.Settings.Default.TOP_ADDRESS;
            }
            if (m_INI.GetValue("FILE", "BREAK_ADDRESS", "NA") == "NA")
            {
                m_INI["FILE", "BREAK_ADDRESS"] = Properties.Settings.Default.BREAK_ADDRESS;
            }
            if (m_INI.GetValue("SUB", "ROM_FILE", "NA") == "NA")
            {
                m_INI["SUB", "ROM_FILE"] = "";
            }
            if (m_INI.GetValue("SUB", "TOP_ADDRESS", "NA") == "NA")
            {
                m_INI["SUB", "TOP_ADDRESS"] = Properties.Settings.Default.TOP_ADDRESS_SUB;
            }

            //
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// Builds the port list, chooses the first entry, creates and opens the link, then starts
		/// the polling timer.
		/// </summary>
		private void FormMain_Load(object sender, System.EventArgs e)
		{
            string port = m_INI["COMM", "PORT"];
            string vidpid = m_INI["COMM", "SEARCH_VID"];
            string sfile = m_INI["FILE", "ROM_FILE"];

            int searchCycle=0;
            // A non-integer INI value such as "abc" falls back to the settings default instead of
            // failing.
            if (!Int32.TryParse(m_INI["COMM", "IRDA_CYCLE_TIME"], out searchCycle))
            {
                searchCycle = Properties.Settings.Default.COMM_IRDA_CYCLE_TIME;
            }

            this.Text = "ALTEVIO GX-3R Program Loader (Pno." + PNO + ")";

            cbxPort.Items.Clear();
            // The IrDA entry is added before any USB port, so index 0 prefers IrDA when it exists.
            string irda = RKComm.GetIrDA();
            if (irda != "")
            {
                cbxPort.Items.Add(irda);
            }
            string[] cpuPorts = RKComm.GetUsbSerials(vidpid);
            foreach (string p in cpuPorts)
            {
                cbxPort.Items.Add(p);
                // Each found USB port overwrites the saved PORT, so the INI ends up holding the
                // last one listed.
                m_INI["COMM", "PORT"] = p;
            }

            cbxPort.Text = port;
            if (cbxPort.Items.Count == 0)
            {
                // With no IrDA device and no matching USB port the application exits; return stops
                // setup on the closing form.
                MessageBox.Show("Not found available port.");
                Application.Exit();
                return;
            }
            else
            {
                // Index 0 is selected before the SelectedIndexChanged handler is attached, so this
                // choice does not reopen the link; port takes that item's text.
                cbxPort.SelectedIndex = 0;
                port  = cbxPort.Text;
                cbxPort.SelectedIndexChanged += new EventHandler(cbxPort_SelectedIndexChanged);
            }
			// GO stays disabled until the state machine reaches enumOnLine or enumTranseReady.
			btnGO.Enabled = false;
            btnSFile.Click += new EventHandler(btnSFile_Click);
            btnGO.Click += new EventHandler(btnGO_Click);

            tbxSFile.Text = sfile;


			// Handlers are attached before Open so events raised once the port opens reach them.
			m_Comm = new RKComm(port, searchCycle);
            m_Comm.OnConnect += new EventHandler<SerialEventArgs>(Comm_OnConnect);
            m_Comm.OnDisconnect += new EventHandler<SerialEventArgs>(Comm_OnDisconnect);
			m_Comm.OnComm += new EventHandler<SerialEventArgs>(Comm_OnComm);

			m_Comm.Open();

			// Started last so the first tick always finds m_Comm created.
			timer1.Enabled = true;
		}

        /// <summary>
        /// Acts only on a real change: it saves the port, resets to enumWait so the timer restarts
        /// detection, and reopens the link.
        /// </summary>
        private void cbxPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            string port = cbxPort.Text;
            if (m_Comm.PortName != port)
            {
                m_INI["COMM", "PORT"] = port;

                m_Comm.PortName = port;
                m_State = ProcState.enumWait;
                m_Comm.Open();
            }
        }

		/// <summary>
		/// The chosen path only goes into the text box; it is saved to the INI when GO is pressed.
		/// </summary>
		private void btnSFile_Click(object sender, System.EventArgs e)
		{
            OpenFileDialog dlg = new OpenFileDialog();
			dlg.AddExtension = true;
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			dlg.DefaultExt = ".mot";
			dlg.Filter = "S format(*.mot)|*.mot";
			dlg.FilterIndex = 1;
			dlg.Multiselect = false;
			dlg.ReadOnlyChecked = true;
			dlg.ShowReadOnly = false;
            dlg.RestoreDirectory = true;

			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				tbxSFile.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// Runs the whole transfer on the UI thread, polling with Sleep(1) and DoEvents; sctr
		/// counts 'A' acknowledgements across all frames.
		/// </summary>
		private void btnGO_Click(object sender, System.EventArgs e)
		{
			DateTime timeout;
			ushort sctr=0;
			// Disabling inputs keeps DoEvents from starting a second transfer or changing the file
			// mid-transfer.
			btnSFile.Enabled=btnGO.Enabled=tbxSFile.Enabled=tbxAutoFile.Enabled = false;
            pbarTranse.Value = 0;


            try
            {
                if (tbxSFile.Text.Trim() == "" || File.Exists(tbxSFile.Text.Trim()) == false)
                {
                    throw new RKException("S file is not specified or does not exist in the folder");
                }

                // The path is saved under the section of the selected target, so its
                // CheckedChanged handler restores it later.
                if (rdoMain.Checked)
                {
                    m_INI["FILE", "ROM_FILE"] = tbxSFile.Text.Trim();
                }
                else
                {
                    m_INI["SUB", "ROM_FILE"] = tbxSFile.Text.Trim();
                }
                //遷移準備確認
                if (m_State != ProcState.enumTranseReady)
                {
                    // Skipped when the target has already reported readiness with an 'R' or 'N'
                    // byte in Comm_OnComm.
                    m_State = ProcState.enumTranseContact;
                    // Text frame layout: STX, "0001", command ("WU,W," main, "W8,W," sub), ETX
                    // 0x03, two hex checksum characters, EOT; the RC and EN queries use the same
                    // layout.
                    string sendstr = (char)ASCIICONSTS.STX + "0001";
                    if (rdoMain.Checked)
                    {
                        sendstr += "WU,W,";
                    }
                    else
                    {
                        sendstr += "W8,W,";
                    }
                    sendstr += ((char)0x03).ToString();
                    sendstr += CalculateSum(sendstr);
                    sendstr += ((char)ASCIICONSTS.EOT).ToString();
                    m_Comm.Send(sendstr);
                    // First wait, up to 3 s, for the ACK reply that Comm_OnComm turns into
                    // enumTransePreparing; the second wait allows 10 s for the 'R' that yields
                    // enumTranseReady.
                    timeout = DateTime.Now.AddSeconds(3.0);
                    do
                    {
                        if (m_State == ProcState.enumTransePreparing)
                        {
                            break;
                        }
                        else if (m_State == ProcState.enumError)
                        {
                            throw new RKException("The transfer destination is not ready. [NAK] received");
                        }
                        Thread.Sleep(1);
                        Application.DoEvents();
                    } while (timeout >= DateTime.Now);

                    // A break leaves timeout still in the future, so this only throws when the
                    // loop ran out of time.
                    if (timeout < DateTime.Now)
                    {
                        throw new RKException("No response (Timeout)");
                    }

                    timeout = DateTime.Now.AddSeconds(10.0);
                    do
                    {
                        if (m_State == ProcState.enumTranseReady)
                        {
                            break;
                        }
                        else if (m_State == ProcState.enumError)
                        {
                            throw new RKException("GX-3R is not ready");
                        }
                        Thread.Sleep(1);
                        Application.DoEvents();
                    } while (timeout >= DateTime.Now);

                    if (timeout < DateTime.Now)
                    {
                        throw new RKException("No response (Timeout)");
                    }
                }

                //ここまで来たら遷移準備ができている
                m_State = ProcState.enumTranse;
                //Sファイルを開く
                
                UInt64 topaddr;
                // endaddr bounds the loop below; for the main target it comes from BREAK_ADDRESS.
                UInt64 endaddr;
                RomObject.MotFile srecord;
                if (rdoMain.Checked)
                {
                    // INI addresses are parsed as hexadecimal, e.g. "10000" gives 65536. The file
                    // is read in a 524288-byte window from topaddr, and the progress range is
                    // endaddr - topaddr.
                    topaddr = Convert.ToUInt64(m_INI["FILE", "TOP_ADDRESS"], 16);
                    endaddr = Convert.ToUInt64(m_INI["FILE", "BREAK_ADDRESS"], 16);
                    srecord = new RomObject.MotFile(tbxSFile.Text, topaddr, topaddr + 524288);
                    pbarTranse.Maximum = (int)(endaddr - topaddr);
                }
                else
                {
                    // Sub target: a fixed 32768-byte window, i.e. 128 frames of 256 bytes.
                    topaddr = Convert.ToUInt64(m_INI["SUB", "TOP_ADDRESS"], 16);
                    endaddr = topaddr + 32768;
                    srecord = new RomObject.MotFile(tbxSFile.Text, topaddr, topaddr + 32768);
                    pbarTranse.Maximum = 32768;
                }

                pbarTranse.Value = 0;
                pbarTranse.Step = DataFrameLen;

                // Binary frames are a 4-byte ASCII tag, optional address or payload, and one
                // checksum byte: ADDR is 9 bytes, DATA 261, END 5.
                byte[] cmd;
                byte[] sdata = new byte[4 + DataFrameLen + 1];
                byte[] edata = new byte[4 + 1];
                cmd = new byte[9];
                cmd[0] = (byte)'A';
                cmd[1] = (byte)'D';
                cmd[2] = (byte)'D';
                cmd[3] = (byte)'R';

                // Big-endian low 32 bits of the address, e.g. 0x00FF8000 gives 00 FF 80 00; higher
                // bits are dropped.
                cmd[4] = (byte)((topaddr >> 24) & 0xff);
                cmd[5] = (byte)((topaddr >> 16) & 0xff);
                cmd[6] = (byte)((topaddr >> 8) & 0xff);
                cmd[7] = (byte)((topaddr & 0xff));

                cmd[8] = CheckSum(cmd, 8);

                m_Comm.Send(cmd);
                // Each frame waits for its acknowledgement before the next is sent.
                WaitResponse(ref sctr);


                sdata[0] = (byte)'D';
                sdata[1] = (byte)'A';
                sdata[2] = (byte)'T';
                sdata[3] = (byte)'A';

                edata[0] = (byte)'E';
                edata[1] = (byte)'N';
                edata[2] = (byte)'D';
                // The space pads the tag to four bytes; the END checksum is computed once because
                // the frame never changes.
                edata[3] = (byte)' ';
                edata[4] = CheckSum(edata, 4);

                // Stops when MotFile reports no more data or when the address reaches endaddr,
                // whichever comes first.
                while (srecord.EndOfData() == false)
                {
                    // Shows the address of the frame about to be sent; the progress bar steps
                    // before the send.
                    lblSFormat.Text = topaddr.ToString("X");
                    lblSFormat.Refresh();
                    pbarTranse.PerformStep();

                    byte[] framedata = srecord.Read(DataFrameLen);
                    Array.Copy(framedata, 0, sdata, 4, framedata.Length);
                    // The checksum covers the tag and payload and is recomputed for every frame.
                    sdata[4 + DataFrameLen] = CheckSum(sdata, 4 + DataFrameLen);
                    m_Comm.Send(sdata);
                    WaitResponse(ref sctr);
                    // E.g. sub top 0x0 and end 0x8000: after 128 frames the address is 0x8000 and
                    // the loop stops even if the file holds more.
                    topaddr += DataFrameLen;
                    if (topaddr >= endaddr)
                    {
                        break;
                    }
                }

                m_Comm.Send(edata);
                WaitResponse(ref sctr);

                MessageBox.Show("Transfer Completed", "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (RKException ee)
            {
                MessageBox.Show(ee.Message, "Transmit error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs after success or any error: closes and reopens the link, returns to enumWait so
            // detection restarts, and keeps GO disabled until the target is online again.
            m_Comm.Close();
            timer1.Enabled = false;
            btnSFile.Enabled = tbxSFile.Enabled = tbxAutoFile.Enabled = true;
            m_State = ProcState.enumWait;
            pbarTranse.Value = 0;
            lblReceive.Text = lblSFormat.Text = "";
            tsslState.Text = " Ready...";
            EnableGo(false);

            m_Comm.Open();
            timer1.Enabled = true;
		}

        delegate void EnableGoCallback(bool state);
        /// <summary>
        /// Comm event handlers call this, so it marshals to the UI thread with Invoke when needed.
        /// </summary>
        private void EnableGo(bool state)
        {
            if (this.InvokeRequired)
            {
                EnableGoCallback d = new EnableGoCallback(EnableGo);
                this.Invoke(d, new object[] { state });
            }
            else
            {
                btnGO.Enabled = state;
            }
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Stopped for the tick so a slow IrDA device search cannot overlap the next tick;
            // restarted at the end.
            timer1.Enabled = false;
            string sendstr;

            switch (m_State)
            {
                case ProcState.enumWait:
                    tsslState.Text = " Ready...";
                    // Only IrDA ports search here, taking the first device found; for other ports
                    // this state only waits for Comm_OnConnect to set enumConnect.
                    if (m_Comm.PortName == "IrDA")
                    {
                        IrDAComm.RkIrDAComm irda = new IrDAComm.RkIrDAComm();
                        List<IrDAComm.IrDADeviceInfo> devices = irda.GetForDeviceList(null);
                        if (devices.Count != 0)
                        {
                            m_State = ProcState.enumConnectIng;
                            m_Comm.Connect(devices[0].DeviceAddress);
                        }
                    }

                    EnableGo(false);

                    break;

                case ProcState.enumConnectIng:
                    tsslState.Text = " Connecting...";
                    EnableGo(false);
                    break;


                case ProcState.enumConnect:
                    tsslState.Text = " Connect...";
                    // RC query; Comm_OnComm checks the reply for the model name.
                    sendstr = (char)ASCIICONSTS.STX + "0001RC,R,";
                    sendstr += ((char)0x03).ToString();

                    sendstr += CalculateSum(sendstr);
                    sendstr += ((char)ASCIICONSTS.EOT).ToString();
                    // enumNop stops the query being resent every tick until Comm_OnComm handles
                    // the reply. It is set before the send, so a quick reply's state is not
                    // overwritten.
                    m_State = ProcState.enumNop;
                    m_Comm.Send(sendstr);
                    break;

                case ProcState.enumENCheck:
                    // With m_en false Comm_OnComm never sets enumENCheck, so this branch has
                    // nothing to do.
                    if (m_en)
                    {
                        tsslState.Text = " Connect...";
                        sendstr = (char)ASCIICONSTS.STX + "0001EN,R,";
                        sendstr += ((char)0x03).ToString();
                        sendstr += CalculateSum(sendstr);
                        sendstr += ((char)ASCIICONSTS.EOT).ToString();
                        m_State = ProcState.enumNop;
                        m_Comm.Send(sendstr);
                    }
                    break;

                case ProcState.enumOnLine:
                    // Repeated every tick while online, so the labels are cleared again each time.
                    EnableGo(true);
                    lblReceive.Text = lblSFormat.Text = "";
                    tsslState.Text = " ON Line...";
                    break;

                case ProcState.enumTransePreparing:
                    tsslState.Text = " Transfer Preparing.";
                    break;
                case ProcState.enumTranseReady:
                    tsslState.Text = " Transfer Ready.";
                    break;

                case ProcState.enumTranse:
                    tsslState.Text = " Transfer...";
                    break;

                case ProcState.enumTargetFail:
                    tsslState.Text = " Target Fail !!!";
                    break;

                case ProcState.enumError:
                    tsslState.Text = " Communication Error !!!";
                    break;
                case ProcState.enumENStop:
                    tsslState.Text = " Rewriting prohibited !!!";
                    break;
            }
            timer1.Enabled = true;
        }

		/// <summary>
		/// Polls up to 60 s for received bytes. Once any arrive it drains them all, and each must
		/// be 'A'; e.g. "AA" adds 2 to RecvCtr. Any other byte throws, and silence throws the
		/// timeout.
		/// </summary>
		private void WaitResponse(ref ushort RecvCtr)
		{
			DateTime timeout;
			char rstatus = 'i';
			timeout = DateTime.Now.AddSeconds(60.0);

			do
			{
				if (0 < m_RcvBuffer.Count)
				{
					while (m_RcvBuffer.Count > 0)
					{
						rstatus = (char)(byte)m_RcvBuffer.Dequeue();
                        if (rstatus == 'A')
						{//normal
							RecvCtr++;
							lblReceive.Text = RecvCtr.ToString();
							lblReceive.Refresh();
							Application.DoEvents();
						}
						else
						{
							throw new RKException("Invalid data received");
						}
					}
					// Drops anything queued after the drain loop ended, so each call starts from
					// an empty queue.
					m_RcvBuffer.Clear();
					return;
				}
				Thread.Sleep(1);
				Application.DoEvents();
			} while (timeout >= DateTime.Now);
			throw new RKException("No response (Timeout)");
		}
        /// <summary>
        /// Two's complement of the byte sum over len bytes, so the frame including the checksum
        /// sums to 0 mod 256: "END " sums to 0xF7, giving 0x09.
        /// </summary>
        byte CheckSum(byte[] code, int len)
        {
            byte sum = 0;
            for (int i = 0; i < len; i++)
            {
                sum += code[i];
            }
            // The byte additions wrap modulo 256, so overflow is expected here.
            sum = (byte)((~sum) + 1);
            return sum;
        }
		/// <summary>
		/// Sums the character codes, negates, formats as hex and keeps the last two digits: "AB"
		/// sums to 0x83, -0x83 formats as FFFFFF7D, giving "7D".
		/// </summary>
		public string CalculateSum(string  calStr)
		{
			int sum=0;
			char[] calchr = calStr.ToCharArray();
			foreach(char c in calchr)
			{
				sum+=c;
			}
			string ans = String.Format("{0,4:X}",(-sum));
			ans = ans.Substring(ans.Length-2,2).PadLeft(2,'0');
			return ans;
		}

		/// <summary>
		/// During any transfer stage a connect event is ignored; otherwise enumConnect makes the
		/// next tick send the RC query.
		/// </summary>
		private void Comm_OnConnect(object sender, SerialEventArgs e)
		{//接続時
			switch (m_State)
			{
				case ProcState.enumTranseContact:
				case ProcState.enumTransePreparing:
				case ProcState.enumTranseReady:
				case ProcState.enumTranse:
					break;
				default:
					m_State = ProcState.enumConnect;
					break;
			}

		}
		/// <summary>
		/// Losing the link mid-transfer becomes enumError; during preparation the state is kept;
		/// otherwise enumWait starts a new search.
		/// </summary>
		private void Comm_OnDisconnect(object sender, SerialEventArgs e)
		{//切断時
			switch (m_State)
			{
				case ProcState.enumTranse:
                    m_State = ProcState.enumError;
                    break;
                case ProcState.enumTranseContact:
				case ProcState.enumTransePreparing:
				case ProcState.enumTranseReady:
                    break;
				default:
					m_State = ProcState.enumWait;
					break;
			}
		}

		/// <summary>
		/// Sorts each received chunk by its first byte: STX text replies, an 'R' readiness byte, or
		/// an 'N' while a query is pending.
		/// </summary>
		private void Comm_OnComm(object sender, SerialEventArgs e)
		{//受信時
			// Every received byte is queued before the first byte is examined. Frame branches
			// clear the queue afterwards so text replies never reach WaitResponse.
			foreach (byte b in e.ReceiveArray)
			{
				m_RcvBuffer.Enqueue(b);
			}

            if (e.ReceiveArray[0] == (byte)ASCIICONSTS.STX)
			{
                // recvS drops the STX, so its prefixes start at array index 1.
                string recvS = System.Text.Encoding.ASCII.GetString(e.ReceiveArray, 1, e.ReceiveArray.Length - 1);
                // A reply naming the configured model moves on to the EN check, or straight online
                // when m_en is false.
                if (recvS.StartsWith("0001RC,R," + Properties.Settings.Default.MODEL_NAME))
				{
                    if (m_en)
                    {
                        m_State = ProcState.enumENCheck;
                    }
                    else
                    {
                        m_State = ProcState.enumOnLine;
                    }
				}
				else if (recvS.StartsWith("0001EN,R,"))
				{
                    // Index 10 is the byte after the nine-character "0001EN,R," prefix; 0x15 or
                    // '0' allows loading, and anything else is shown as rewriting prohibited.
                    if (e.ReceiveArray[10] == 0x15 || e.ReceiveArray[10] == '0')
                    {
                        m_State = ProcState.enumOnLine;
                    }
                    else
                    {
                        m_State = ProcState.enumENStop;
                    }
				}
                else if ((recvS.StartsWith("0001WU,W") || (recvS.StartsWith("0001W8,W"))))
				{
					// Index 10 follows the prefix and its comma; only ACK there leads to
					// enumTransePreparing, which btnGO_Click is waiting for.
					if(e.ReceiveArray[10] == (byte)ASCIICONSTS.ACK)
					{
						m_State = ProcState.enumTransePreparing;
					}
					else
					{
						m_State = ProcState.enumError;
					}
				}
				else 
				{
					// Any other text reply is shown as a target failure by the next tick.
					m_State = ProcState.enumTargetFail;
				}
				// Text replies are cleared from the queue so WaitResponse never reads them as
				// acknowledgements.
				m_RcvBuffer.Clear();
			}
			else if (e.ReceiveArray[0] == (byte)ASCIICONSTS.R)
			{
                // Cleared before the state changes: once it is enumTranseReady, btnGO_Click may
                // already wait in WaitResponse, which must not take this 'R' for the reply.
                m_RcvBuffer.Clear();
                // 'R' is accepted from idle states too, so GO can skip the WU/W8 contact step; in
                // other states it is ignored.
                if (m_State == ProcState.enumWait || m_State == ProcState.enumConnect || m_State == ProcState.enumNop)
                {
                    m_State = ProcState.enumTranseReady;
                    EnableGo(true);
                }
				else if(m_State == ProcState.enumTransePreparing)
				{
                    m_State = ProcState.enumTranseReady;
                    EnableGo(true);
				}
            }
            else if (m_State == ProcState.enumNop && e.ReceiveArray[0] == (byte)ASCIICONSTS.N)
            {
                // 'N' counts as ready only while a text query is pending.
                m_State = ProcState.enumTranseReady;
                EnableGo(true);
                m_RcvBuffer.Clear();
            }
		}

		private void gbxSFile_Enter(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Neither radio handler checks Checked, so each runs both when its button is checked and
		/// when it is unchecked, loading that section's saved path.
		/// </summary>
		private void rdoSub_CheckedChanged(object sender, EventArgs e)
		{
            string sfile = m_INI["SUB", "ROM_FILE"];
            tbxSFile.Text = sfile;
		}

		private void rdoMain_CheckedChanged(object sender, EventArgs e)
		{
            string sfile = m_INI["FILE", "ROM_FILE"];
            tbxSFile.Text = sfile;
		}
	}
}
