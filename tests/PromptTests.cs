/*
 * Drives a Prompt control the way a host does, inside a shown 700x500 form, and checks each step's
 * text, button caption, place, narration clips, volume, text-box sizing and link handling. The
 * constructor sends console output into a StringWriter and Dispose restores it, so the player's
 * printed "play", "stop" and "close" lines can be read with Take. Helpers find the Prompt's text
 * box and button, and Raise fakes text-box events through reflection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tutorial.Tests
{
	// The Prompt's sound setting is static and shared, so all tests stay in this one class (run one
	// at a time) and each sets the sound it needs.
	public class PromptTests : IDisposable
	{
		/// <summary>
		/// A step's clip is this base plus the step number and ".mp3", so step 7 gives ".../7.mp3".
		/// </summary>
		private const string Audio = "http://www.vendor-site.example/products/photo-to-cartoon/tutorial/audio/6/";
		private Form form = new Form();
		private StringWriter output = new StringWriter();
		/// <summary>
		/// Kept so that Dispose can put the real console back.
		/// </summary>
		private TextWriter console = Console.Out;

		public PromptTests()
		{
			form.ClientSize = new Size(700, 500);
			// WinForms reports a child as not visible while its parent is hidden, so the form must
			// be shown first.
			form.Show();
			Console.SetOut(output);
		}

		public void Dispose()
		{
			Console.SetOut(console);
			form.Dispose();
		}

		// A Prompt inside the shown form, its type set, then made visible, as a host does.
		private Prompt Show(Prompt prompt, int type)
		{
			if(prompt.Parent == null) form.Controls.Add(prompt);
			// Hiding first makes the next line a real change of Visible, so the Prompt reacts even
			// when it was already showing.
			prompt.Visible = false;
			prompt.type = type;
			prompt.Visible = true;
			return prompt;
		}

		private string Take()
		{
			string text = output.ToString();
			// Clearing means each call returns only what was printed since the last call.
			output.GetStringBuilder().Clear();
			return text;
		}

		private static RichTextBox TextBox(Prompt prompt)
		{
			return prompt.Controls.OfType<RichTextBox>().Single();
		}

		private static ToolStripItem Button(Prompt prompt)
		{
			return prompt.Controls.OfType<ToolStrip>().Single().Items[0];
		}

		private static void Raise(Control control, string method, EventArgs e)
		{
			// The method is looked up on RichTextBox, so the control passed in must be a
			// RichTextBox.
			typeof(RichTextBox).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		private static void AssertStep(Prompt prompt, string text, string caption, int x, int y)
		{
			Assert.StartsWith(text, TextBox(prompt).Text);
			Assert.Equal(caption, Button(prompt).Text);
			Assert.Equal(new Point(x, y), prompt.Location);
		}

		[Fact]
		public void ShowingAStepSetsItsTextCaptionAndPlace()
		{
			Prompt prompt = Show(new Prompt(), 0);
			AssertStep(prompt, "Please click Start to start this tutorial.", "Start", 300, 70);
			Show(prompt, 14);
			AssertStep(prompt, "Let's split a few areas", "Next", 30, 320);
			Show(prompt, 37);
			AssertStep(prompt, "This concludes this video tutorial.", "Finish", 30, 350);
			// A type outside 0..37 keeps the previous text and caption.
			Show(prompt, 38);
			// The place still changes, falling back to 300,70 as for step 0.
			AssertStep(prompt, "This concludes this video tutorial.", "Finish", 300, 70);
		}

		[Fact]
		public void ButtonClickHidesThePanelAndStopsTheNarration()
		{
			Prompt prompt = Show(new Prompt(), 3);
			prompt.SetSound(true, 100);
			Take();
			Button(prompt).PerformClick();
			Assert.False(prompt.Visible);
			Assert.Equal("stop" + Environment.NewLine, Take());

			// Closing the hosting form while a step plays closes the player.
			Show(prompt, 4);
			Take();
			form.Close();
			Assert.Equal("close" + Environment.NewLine, Take());
		}

		[Fact]
		public void ShowingAStepPlaysItsClipOnlyWithSoundOn()
		{
			Prompt prompt = new Prompt();
			prompt.SetSound(true, 100);
			Show(prompt, 7);
			Assert.Equal(Audio + "7.mp3", prompt.wplayer.URL);
			// EndsWith allows for lines printed before the play line.
			Assert.EndsWith("play " + Audio + "7.mp3" + Environment.NewLine, Take());

			prompt.SetSound(false, 100);
			Show(prompt, 8);
			// With sound off the URL is not touched, so it still names clip 7.
			Assert.Equal(Audio + "7.mp3", prompt.wplayer.URL);
			Assert.DoesNotContain("play", Take());
		}

		[Fact]
		public void SetSoundAppliesVolumeRestartsOnlyOnSwitchAndIsShared()
		{
			Prompt prompt = new Prompt();
			prompt.SetSound(false, 100);
			Show(prompt, 5);
			Take();
			// A volume change with sound already off still prints one "stop".
			prompt.SetSound(false, 40);
			Assert.Equal(40, prompt.wplayer.settings.volume);
			Assert.Equal("stop" + Environment.NewLine, Take());

			prompt.SetSound(true, 60);
			Assert.Equal(60, prompt.wplayer.settings.volume);
			Assert.Equal("play " + Audio + "5.mp3" + Environment.NewLine, Take());

			prompt.SetSound(true, 80);
			Assert.Equal(80, prompt.wplayer.settings.volume);
			// Sound was already on, so nothing restarts and nothing is printed.
			Assert.Equal("", Take());
			// The volume is shared, so a new Prompt already has 80.
			Assert.Equal(80, Show(new Prompt(), 9).wplayer.settings.volume);

			// Any Prompt turning sound off turns it off for every Prompt, so showing step 6 leaves
			// the emptied URL as it is.
			new Prompt().SetSound(false, 100);
			prompt.wplayer.URL = "";
			Show(prompt, 6);
			Assert.Equal("", prompt.wplayer.URL);
		}

		[Fact]
		public void TextBoxTakesTheTextHeightPlusFiveAndThePanelGrows()
		{
			Prompt prompt = Show(new Prompt(), 8);
			// Content 84 high plus 5 gives a text box 89 high.
			Raise(TextBox(prompt), "OnContentsResized", new ContentsResizedEventArgs(new Rectangle(0, 0, 241, 84)));
			Assert.Equal(89, TextBox(prompt).Height);
			Assert.True(prompt.Height > 89);
		}

		[Fact]
		public void LinkClickOpensTheProductPage()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			string browser = Path.Combine(folder, "IExplore.exe");
			string opened = Path.Combine(folder, "opened");
			// The script writes its arguments to a temporary file and then renames it, so the wait
			// loop never reads a half-written file.
			File.WriteAllText(browser, "#!/bin/sh\necho \"$@\" > '" + opened + ".tmp' && mv '" + opened + ".tmp' '" + opened + "'\n");
			System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			// With this folder first on PATH, a launch of IExplore resolves to the script.
			Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
			try
			{
				Prompt prompt = Show(new Prompt(), 37);
				Raise(TextBox(prompt), "OnLinkClicked", new LinkClickedEventArgs("www.vendor-site.example"));
				// Waits at most 100 × 50 ms, about 5 seconds.
				for(int i = 0; i < 100 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(50);
				Assert.Equal("http://www.vendor-site.example/products/photo-to-cartoon/", File.ReadAllText(opened).Trim());
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
				Directory.Delete(folder, true);
			}
		}
	}
}
