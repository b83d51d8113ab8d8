using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CryptoSearch {
	public class frmMain : Form {
		private IContainer components;
		private TextBox txtFolder;
		private Button btnBrowse;
		private Button btnSearch;
		private Button btnHelp;
		private ListView lvwFiles;
		private ColumnHeader colFile;
		private ColumnHeader colType;
		private ColumnHeader colProtected;
		private readonly ListViewColumnSorter _columnSorter = new ListViewColumnSorter();
		/// <summary>
		/// The path of the default web browser, read from the registry; null when it has none.
		/// </summary>
		internal string _defaultWebBrowser;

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
			txtFolder = new TextBox();
			btnBrowse = new Button();
			btnSearch = new Button();
			btnHelp = new Button();
			lvwFiles = new ListView();
			colFile = new ColumnHeader();
			colType = new ColumnHeader();
			colProtected = new ColumnHeader();
			SuspendLayout();
			// 
			// txtFolder
			// 
			txtFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtFolder.Location = new Point(12, 14);
			txtFolder.Name = "txtFolder";
			txtFolder.Size = new Size(333, 20);
			txtFolder.TabIndex = 0;
			// 
			// btnBrowse
			// 
			btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnBrowse.Location = new Point(351, 12);
			btnBrowse.Name = "btnBrowse";
			btnBrowse.Size = new Size(75, 23);
			btnBrowse.TabIndex = 1;
			btnBrowse.Text = "&Browse…";
			btnBrowse.UseVisualStyleBackColor = true;
			btnBrowse.Click += btnBrowse_Click;
			// 
			// btnSearch
			// 
			btnSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnSearch.Location = new Point(432, 12);
			btnSearch.Name = "btnSearch";
			btnSearch.Size = new Size(75, 23);
			btnSearch.TabIndex = 2;
			btnSearch.Text = "&Search";
			btnSearch.UseVisualStyleBackColor = true;
			btnSearch.Click += btnSearch_Click;
			// 
			// btnHelp
			// 
			btnHelp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnHelp.Location = new Point(513, 12);
			btnHelp.Name = "btnHelp";
			btnHelp.Size = new Size(75, 23);
			btnHelp.TabIndex = 3;
			btnHelp.Text = "&Help";
			btnHelp.UseVisualStyleBackColor = true;
			btnHelp.Click += btnHelp_Click;
			// 
			// lvwFiles
			// 
			lvwFiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lvwFiles.Columns.AddRange(new[] {colFile, colType, colProtected});
			lvwFiles.FullRowSelect = true;
			lvwFiles.Location = new Point(12, 41);
			lvwFiles.Name = "lvwFiles";
			lvwFiles.Size = new Size(576, 347);
			lvwFiles.TabIndex = 4;
			lvwFiles.UseCompatibleStateImageBehavior = false;
			lvwFiles.View = View.Details;
			lvwFiles.ColumnClick += lvwFiles_ColumnClick;
			// 
			// colFile
			// 
			colFile.Text = "File";
			colFile.Width = 400;
			// 
			// colType
			// 
			colType.Text = "Type";
			colType.Width = 80;
			// 
			// colProtected
			// 
			colProtected.Text = "Protected";
			colProtected.Width = 70;
			// 
			// frmMain
			// 
			AcceptButton = btnSearch;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(600, 400);
			Controls.Add(lvwFiles);
			Controls.Add(btnHelp);
			Controls.Add(btnSearch);
			Controls.Add(btnBrowse);
			Controls.Add(txtFolder);
			Name = "frmMain";
			Text = "CryptoSearch";
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		public frmMain() {
			InitializeComponent();
			lvwFiles.ListViewItemSorter = _columnSorter;
			// The browser's command reads like "C:\...\browser.exe" -url "%1"; only its executable
			// is kept.
			using(RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command")) {
				if(key != null) {
					var command = (string) key.GetValue("");
					_defaultWebBrowser = command.StartsWith("\"") ? command.Split('"')[1] : command.Split(' ')[0];
				}
			}
		}

		private void btnBrowse_Click(object sender, EventArgs e) {
			using(var dialog = new FolderBrowserDialog()) {
				if(dialog.ShowDialog(this) == DialogResult.OK) {
					txtFolder.Text = dialog.SelectedPath;
				}
			}
		}

		private void btnSearch_Click(object sender, EventArgs e) {
			lvwFiles.Items.Clear();
			if(!Directory.Exists(txtFolder.Text)) {
				MessageBox.Show(this, "The folder \"" + txtFolder.Text + "\" does not exist.", Text);
				return;
			}
			SearchFolder(new DirectoryInfo(txtFolder.Text), new Determinator(FileType.Access, FileType.Excel,
				FileType.Outlook, FileType.Pdf, FileType.Pgp, FileType.Powerpoint, FileType.Rar, FileType.Word, FileType.Zip));
		}

		/// <summary>
		/// Adds a row for each recognised file in folder and its subfolders. A folder that can't be
		/// read is passed over.
		/// </summary>
		private void SearchFolder(DirectoryInfo folder, Determinator determinator) {
			try {
				foreach(FileInfo file in folder.GetFiles()) {
					FileType fileType = FileType.None;
					bool isProtected = false;
					if(determinator.DetermineFile(file, ref fileType, ref isProtected)) {
						lvwFiles.Items.Add(new ListViewItem(new[] {file.FullName, fileType.ToString(), isProtected ? "Yes" : "No"}));
					}
				}
				foreach(DirectoryInfo subfolder in folder.GetDirectories()) {
					SearchFolder(subfolder, determinator);
				}
			} catch(UnauthorizedAccessException) {
			}
		}

		/// <summary>
		/// A click on a new column sorts it ascending; another click on the same one reverses the order.
		/// </summary>
		private void lvwFiles_ColumnClick(object sender, ColumnClickEventArgs e) {
			if(e.Column == _columnSorter.SortColumn && _columnSorter.Order == SortOrder.Ascending) {
				_columnSorter.Order = SortOrder.Descending;
			} else {
				_columnSorter.SortColumn = e.Column;
				_columnSorter.Order = SortOrder.Ascending;
			}
			lvwFiles.Sort();
		}

		private void btnHelp_Click(object sender, EventArgs e) {
			using(var help = new frmHelp(this)) {
				help.ShowDialog(this);
			}
		}
	}
}
