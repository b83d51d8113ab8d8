/*
 * Runs frmMain and frmHelp for real under Mono's Windows Forms. Each test fills a temporary folder
 * with sample files and clicks Search. Protected handlers are raised by reflection. The static
 * constructor installs a fake browser script and a registry folder before any form reads the
 * registry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static CryptoSearch.Tests.Samples;

namespace CryptoSearch.Tests {
	public class FormTests {
		private static readonly string Browser = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "browser");

		/// <summary>
		/// Points Mono's registry, before a form first reads it, at a folder of the test's own whose
		/// default web browser is a script that writes the address it gets to browser.out, beside the
		/// tests' build.
		/// </summary>
		static FormTests() {
			// A leftover output file would end the wait loop in the email test at once.
			File.Delete(Browser + ".out");
			// The script writes to a .tmp file and then renames it, so the test never reads a
			// half-written .out file.
			File.WriteAllText(Browser, "#!/bin/sh\necho \"$1\" > \"$0.tmp\"; mv \"$0.tmp\" \"$0.out\"\n");
			Process.Start("chmod", "+x " + Browser).WaitForExit();
			string registry = Path.Combine(Path.GetDirectoryName(Browser), "registry");
			string command = Path.Combine(registry, "ClassesRoot", "http", "shell", "open", "command");
			Directory.CreateDirectory(command);
			// The command starts with a quote, so frmMain's Split('"')[1] yields exactly the
			// Browser path.
			File.WriteAllText(Path.Combine(command, "values.xml"),
				"<values><value name=\"\" type=\"string\">&quot;" + Browser + "&quot; -url &quot;%1&quot;</value></values>");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
		}

		private static void Raise(Control control, string method, EventArgs e) {
			// The On... methods are protected, so reflection is the only way to call them from a
			// test.
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] {e});
		}

		private static ListView Search(frmMain form, string folder) {
			// The form is shown first so the button can take the click and the controls exist by
			// name.
			form.Show();
			form.Controls["txtFolder"].Text = folder;
			((Button) form.Controls["btnSearch"]).PerformClick();
			return (ListView) form.Controls["lvwFiles"];
		}

		private static string[] Column(ListView list, int column) {
			return list.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
		}

		private static string SampleFolder() {
			string folder = NewFolder();
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			File.WriteAllBytes(Path.Combine(folder, "locked.zip"), Make(30, (0, "PK\x03\x04"), (6, new byte[] {1})));
			File.WriteAllBytes(Path.Combine(folder, "open.pdf"), Make(100, (0, "%PDF-1.4")));
			File.WriteAllText(Path.Combine(folder, "notes.txt"), "no known type");
			File.WriteAllBytes(Path.Combine(folder, "sub", "locked.doc"), Make(527, (0, Ole), (512, WordRecord), (526, new byte[] {1})));
			// Version 23 selects offset 513, which lies past this 514-byte file's data as zero, so
			// the pst is unprotected.
			File.WriteAllBytes(Path.Combine(folder, "sub", "open.pst"), Make(514, (0, "!BDN"), (10, new byte[] {23})));
			return folder;
		}

		[Fact]
		public void SearchListsEachRecognisedFileWithItsTypeAndProtection() {
			string folder = SampleFolder();
			using(var form = new frmMain()) {
				ListView list = Search(form, folder);

				// Rows are sorted here because the order in which files are listed is not fixed.
				string[] rows = list.Items.Cast<ListViewItem>()
					.Select(item => item.SubItems[0].Text + " " + item.SubItems[1].Text + " " + item.SubItems[2].Text).OrderBy(row => row).ToArray();
				Assert.Equal(new[] {
					Path.Combine(folder, "locked.zip") + " Zip Yes",
					Path.Combine(folder, "open.pdf") + " Pdf No",
					Path.Combine(folder, "sub", "locked.doc") + " Word Yes",
					Path.Combine(folder, "sub", "open.pst") + " Outlook No"
				}, rows);
			}
			Directory.Delete(folder, true);
		}

		[Fact]
		public void HeaderClickSortsByThatColumnThenReversesTheOrder() {
			string folder = SampleFolder();
			using(var form = new frmMain()) {
				ListView list = Search(form, folder);

				// A first click on the Type column sorts it ascending; a second click on the same
				// column reverses it.
				Raise(list, "OnColumnClick", new ColumnClickEventArgs(1));
				Assert.Equal(new[] {"Outlook", "Pdf", "Word", "Zip"}, Column(list, 1));
				Raise(list, "OnColumnClick", new ColumnClickEventArgs(1));
				Assert.Equal(new[] {"Zip", "Word", "Pdf", "Outlook"}, Column(list, 1));
			}
			Directory.Delete(folder, true);
		}

		[Fact]
		public void EmailLinkOpensTheDefaultWebBrowserFromTheRegistry() {
			using(var form = new frmMain())
			using(var help = new frmHelp(form)) {
				var link = (LinkLabel) help.Controls["lnkEmail"];
				Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));

				// Waits up to 100 times 100 ms, ten seconds in all, for the script to write its
				// output.
				for(int i = 0; i < 100 && !File.Exists(Browser + ".out"); i++) {
					Thread.Sleep(100);
				}
				// echo ends its output with a newline, hence the trailing \n.
				Assert.Equal("mailto:support@recovery.example\n", File.ReadAllText(Browser + ".out"));
			}
		}
	}
}
