using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace GX_3R_Program_Loader
{
	partial class FormMain
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.tbxAutoFile = new System.Windows.Forms.TextBox();
			this.gbxSFile = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.tbxSFile = new System.Windows.Forms.TextBox();
			this.btnSFile = new System.Windows.Forms.Button();
			this.btnGO = new System.Windows.Forms.Button();
			this.gbxSTATUS = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.lblReceive = new System.Windows.Forms.Label();
			this.lblSFormat = new System.Windows.Forms.Label();
			this.pbarTranse = new System.Windows.Forms.ProgressBar();
			this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.cbxPort = new System.Windows.Forms.ComboBox();
			this.rdoMain = new System.Windows.Forms.RadioButton();
			this.rdoSub = new System.Windows.Forms.RadioButton();
			this.staMain = new System.Windows.Forms.StatusStrip();
			this.tsslState = new System.Windows.Forms.ToolStripStatusLabel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.gbxSFile.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.gbxSTATUS.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tlpMain.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.staMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbxAutoFile
			// 
			this.tbxAutoFile.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.tbxAutoFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbxAutoFile.Location = new System.Drawing.Point(0, 2);
			this.tbxAutoFile.Name = "tbxAutoFile";
			this.tbxAutoFile.Size = new System.Drawing.Size(310, 19);
			this.tbxAutoFile.TabIndex = 11;
			this.tbxAutoFile.Visible = false;
			// 
			// gbxSFile
			// 
			this.tlpMain.SetColumnSpan(this.gbxSFile, 2);
			this.gbxSFile.Controls.Add(this.tableLayoutPanel3);
			this.gbxSFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbxSFile.Location = new System.Drawing.Point(3, 35);
			this.gbxSFile.Name = "gbxSFile";
			this.gbxSFile.Padding = new System.Windows.Forms.Padding(5);
			this.gbxSFile.Size = new System.Drawing.Size(390, 54);
			this.gbxSFile.TabIndex = 10;
			this.gbxSFile.TabStop = false;
			this.gbxSFile.Text = "FILE";
			this.gbxSFile.Enter += new System.EventHandler(this.gbxSFile_Enter);
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Controls.Add(this.tbxSFile, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.btnSFile, 0, 0);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(5, 17);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.Padding = new System.Windows.Forms.Padding(2);
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(380, 32);
			this.tableLayoutPanel3.TabIndex = 0;
			// 
			// tbxSFile
			// 
			this.tbxSFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbxSFile.Location = new System.Drawing.Point(75, 7);
			this.tbxSFile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this.tbxSFile.Name = "tbxSFile";
			this.tbxSFile.Size = new System.Drawing.Size(300, 19);
			this.tbxSFile.TabIndex = 0;
			// 
			// btnSFile
			// 
			this.btnSFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnSFile.Location = new System.Drawing.Point(5, 5);
			this.btnSFile.Name = "btnSFile";
			this.btnSFile.Size = new System.Drawing.Size(64, 22);
			this.btnSFile.TabIndex = 1;
			this.btnSFile.Text = "SELECT";
			this.btnSFile.UseVisualStyleBackColor = true;
			// 
			// btnGO
			// 
			this.btnGO.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnGO.Location = new System.Drawing.Point(319, 215);
			this.btnGO.Name = "btnGO";
			this.btnGO.Size = new System.Drawing.Size(74, 24);
			this.btnGO.TabIndex = 9;
			this.btnGO.Text = "GO";
			this.btnGO.UseVisualStyleBackColor = true;
			// 
			// gbxSTATUS
			// 
			this.tlpMain.SetColumnSpan(this.gbxSTATUS, 2);
			this.gbxSTATUS.Controls.Add(this.tableLayoutPanel2);
			this.gbxSTATUS.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbxSTATUS.Location = new System.Drawing.Point(3, 95);
			this.gbxSTATUS.Name = "gbxSTATUS";
			this.gbxSTATUS.Padding = new System.Windows.Forms.Padding(5);
			this.gbxSTATUS.Size = new System.Drawing.Size(390, 114);
			this.gbxSTATUS.TabIndex = 8;
			this.gbxSTATUS.TabStop = false;
			this.gbxSTATUS.Text = "STATUS";
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Controls.Add(this.lblReceive, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.lblSFormat, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.pbarTranse, 0, 2);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 17);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 3;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(380, 92);
			this.tableLayoutPanel2.TabIndex = 3;
			// 
			// lblReceive
			// 
			this.lblReceive.BackColor = System.Drawing.SystemColors.Window;
			this.lblReceive.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblReceive.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblReceive.Location = new System.Drawing.Point(5, 5);
			this.lblReceive.Margin = new System.Windows.Forms.Padding(5);
			this.lblReceive.Name = "lblReceive";
			this.lblReceive.Size = new System.Drawing.Size(370, 20);
			this.lblReceive.TabIndex = 0;
			this.lblReceive.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSFormat
			// 
			this.lblSFormat.BackColor = System.Drawing.SystemColors.Window;
			this.lblSFormat.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSFormat.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSFormat.Location = new System.Drawing.Point(5, 35);
			this.lblSFormat.Margin = new System.Windows.Forms.Padding(5);
			this.lblSFormat.Name = "lblSFormat";
			this.lblSFormat.Size = new System.Drawing.Size(370, 20);
			this.lblSFormat.TabIndex = 1;
			this.lblSFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbarTranse
			// 
			this.pbarTranse.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbarTranse.Location = new System.Drawing.Point(3, 63);
			this.pbarTranse.Name = "pbarTranse";
			this.pbarTranse.Size = new System.Drawing.Size(374, 26);
			this.pbarTranse.TabIndex = 2;
			// 
			// tlpMain
			// 
			this.tlpMain.ColumnCount = 2;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tlpMain.Controls.Add(this.gbxSFile, 0, 1);
			this.tlpMain.Controls.Add(this.btnGO, 1, 3);
			this.tlpMain.Controls.Add(this.gbxSTATUS, 0, 2);
			this.tlpMain.Controls.Add(this.panel1, 0, 3);
			this.tlpMain.Controls.Add(this.tableLayoutPanel1, 0, 0);
			this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpMain.Location = new System.Drawing.Point(0, 0);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 4;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tlpMain.Size = new System.Drawing.Size(396, 242);
			this.tlpMain.TabIndex = 12;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tbxAutoFile);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(3, 215);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.panel1.Size = new System.Drawing.Size(310, 24);
			this.panel1.TabIndex = 11;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 4;
			this.tlpMain.SetColumnSpan(this.tableLayoutPanel1, 2);
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.cbxPort, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.rdoMain, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.rdoSub, 3, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(390, 26);
			this.tableLayoutPanel1.TabIndex = 12;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.LightSteelBlue;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(3, 3);
			this.label1.Margin = new System.Windows.Forms.Padding(3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(91, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "PORT";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxPort
			// 
			this.cbxPort.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxPort.FormattingEnabled = true;
			this.cbxPort.Items.AddRange(new object[] {
            "IrDA"});
			this.cbxPort.Location = new System.Drawing.Point(100, 3);
			this.cbxPort.Name = "cbxPort";
			this.cbxPort.Size = new System.Drawing.Size(91, 20);
			this.cbxPort.TabIndex = 1;
			// 
			// rdoMain
			// 
			this.rdoMain.AutoSize = true;
			this.rdoMain.Checked = true;
			this.rdoMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rdoMain.Location = new System.Drawing.Point(234, 3);
			this.rdoMain.Margin = new System.Windows.Forms.Padding(40, 3, 3, 3);
			this.rdoMain.Name = "rdoMain";
			this.rdoMain.Size = new System.Drawing.Size(54, 20);
			this.rdoMain.TabIndex = 2;
			this.rdoMain.TabStop = true;
			this.rdoMain.Text = "Main";
			this.rdoMain.UseVisualStyleBackColor = true;
			this.rdoMain.CheckedChanged += new System.EventHandler(this.rdoMain_CheckedChanged);
			// 
			// rdoSub
			// 
			this.rdoSub.AutoSize = true;
			this.rdoSub.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rdoSub.Location = new System.Drawing.Point(321, 3);
			this.rdoSub.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
			this.rdoSub.Name = "rdoSub";
			this.rdoSub.Size = new System.Drawing.Size(66, 20);
			this.rdoSub.TabIndex = 1;
			this.rdoSub.Text = "Sub";
			this.rdoSub.UseVisualStyleBackColor = true;
			this.rdoSub.CheckedChanged += new System.EventHandler(this.rdoSub_CheckedChanged);
			// 
			// staMain
			// 
			this.staMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslState});
			this.staMain.Location = new System.Drawing.Point(0, 242);
			this.staMain.Name = "staMain";
			this.staMain.Size = new System.Drawing.Size(396, 22);
			this.staMain.SizingGrip = false;
			this.staMain.TabIndex = 13;
			this.staMain.Text = "statusStrip1";
			// 
			// tsslState
			// 
			this.tsslState.AutoSize = false;
			this.tsslState.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsslState.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.tsslState.Name = "tsslState";
			this.tsslState.Size = new System.Drawing.Size(381, 17);
			this.tsslState.Spring = true;
			this.tsslState.Text = "Ready";
			this.tsslState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(396, 264);
			this.Controls.Add(this.tlpMain);
			this.Controls.Add(this.staMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ALTEVIO GX-3R Program Loader";
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.gbxSFile.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.gbxSTATUS.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tlpMain.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.staMain.ResumeLayout(false);
			this.staMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
