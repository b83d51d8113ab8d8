/*
 * Shows a small fixed-size help dialog with read-only text, a link label and an OK button.
 * Clicking the link passes a mailto address to the parent form's default browser path. The OK
 * button gets focus when the dialog is shown and closes it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace CryptoSearch {
	public class frmHelp : Form {
		private IContainer components;
		private TextBox textBox1;
		private LinkLabel lnkEmail;
		private Button btnOK;
		private readonly frmMain _parent;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			var resources = new ComponentResourceManager(typeof(frmHelp));
			textBox1 = new TextBox();
			lnkEmail = new LinkLabel();
			btnOK = new Button();
			SuspendLayout();
			// 
			// textBox1
			// 
			textBox1.BorderStyle = BorderStyle.None;
			textBox1.Location = new Point(12, 12);
			textBox1.Multiline = true;
			textBox1.Name = "textBox1";
			textBox1.ReadOnly = true;
			textBox1.Size = new Size(317, 33);
			textBox1.TabIndex = 0;
			textBox1.Text = "For assistance with this software or with decryption services, contact Example Recovery Services at ";
			// 
			// lnkEmail
			// 
			lnkEmail.AutoSize = true;
			lnkEmail.LinkBehavior = LinkBehavior.HoverUnderline;
			lnkEmail.Location = new Point(179, 25);
			lnkEmail.Name = "lnkEmail";
			lnkEmail.Size = new Size(126, 13);
			lnkEmail.TabIndex = 1;
			lnkEmail.TabStop = true;
			lnkEmail.Text = "support@recovery.example.";
			lnkEmail.LinkClicked += lnkEmail_LinkClicked;
			// 
			// btnOK
			// 
			btnOK.Location = new Point(133, 51);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 2;
			btnOK.Text = "&OK";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += btnOK_Click;
			// 
			// frmHelp
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(341, 86);
			Controls.Add(btnOK);
			Controls.Add(lnkEmail);
			Controls.Add(textBox1);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (Icon) resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmHelp";
			StartPosition = FormStartPosition.CenterParent;
			Text = "CryptoSearch - Help";
			Shown += frmHelp_Shown;
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		public frmHelp(frmMain parent) {
			_parent = parent;
			InitializeComponent();
			// This must run after InitializeComponent, because textBox1 is created there. An empty
			// selection at position 0 leaves none of the text highlighted.
			textBox1.Select(0, 0);
		}

		private void btnOK_Click(object sender, EventArgs e) {
			Close();
		}

		private void lnkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// Nothing happens when the parent has no browser path set.
			if(_parent._defaultWebBrowser != null) {
				Process.Start(_parent._defaultWebBrowser, "mailto:support@recovery.example");
			}
		}

		private void frmHelp_Shown(object sender, EventArgs e) {
			btnOK.Focus();
		}
	}
}
