// Stand-in for Windows Media Player's COM interop (WMPLib), a Windows host program that is not to
// be had here. It is not a media player: it keeps what it is given, fetches nothing, and prints
// "play <URL>", "stop" and "close" to standard output so that a run shows which clip is asked for
// and when.
using System;

namespace WMPLib
{
	public interface WindowsMediaPlayer
	{
		string URL { get; set; }
		bool windowlessVideo { get; set; }
		Settings settings { get; }
		Controls controls { get; }
		void close();
	}

	public class Settings
	{
		public int volume = 100;
	}

	public class Controls
	{
		private WindowsMediaPlayer player;

		public Controls(WindowsMediaPlayer player)
		{
			this.player = player;
		}

		public void play()
		{
			Console.WriteLine("play " + player.URL);
		}

		public void stop()
		{
			Console.WriteLine("stop");
		}
	}

	public class WindowsMediaPlayerClass : WindowsMediaPlayer
	{
		private Settings playerSettings = new Settings();
		private Controls playerControls;

		public WindowsMediaPlayerClass()
		{
			playerControls = new Controls(this);
		}

		public string URL { get; set; }
		public bool windowlessVideo { get; set; }
		public Settings settings { get { return playerSettings; } }
		public Controls controls { get { return playerControls; } }

		public void close()
		{
			Console.WriteLine("close");
		}
	}
}
