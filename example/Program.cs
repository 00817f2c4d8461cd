using System;
using System.Drawing;
using System.Windows.Forms;

namespace Example
{
	/// <summary>
	/// The host's part: one Prompt, shown at step 0. Each time the Prompt hides itself the next step
	/// is shown, through step 37; after Finish the form closes. Sound turns the narration on and off.
	/// </summary>
	public class Walkthrough : System.Windows.Forms.Form
	{
		private Tutorial.Prompt prompt = new Tutorial.Prompt();
		private System.Windows.Forms.CheckBox chkSound = new System.Windows.Forms.CheckBox();

		public Walkthrough()
		{
			this.Text = "Tutorial";
			this.ClientSize = new System.Drawing.Size(700, 500);
			this.chkSound.Text = "Sound";
			this.chkSound.Checked = true;
			this.chkSound.Location = new System.Drawing.Point(10, 10);
			this.chkSound.CheckedChanged += new System.EventHandler(this.chkSound_CheckedChanged);
			this.prompt.VisibleChanged += new System.EventHandler(this.prompt_VisibleChanged);
			this.Controls.Add(this.chkSound);
			this.Controls.Add(this.prompt);
		}

		private void chkSound_CheckedChanged(object sender, System.EventArgs e)
		{
			prompt.SetSound(chkSound.Checked, 100);
		}

		private void prompt_VisibleChanged(object sender, System.EventArgs e)
		{
			// Only the Prompt hiding itself inside the shown form means its button was clicked.
			if(prompt.Visible || !this.Visible) return;
			if(prompt.type == 37)
			{
				this.Close();
				return;
			}
			prompt.type++;
			prompt.Visible = true;
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new Walkthrough());
		}
	}
}
