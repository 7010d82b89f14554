// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.Core.Audio. Nothing is heard: a
// song's length comes from its MP3 (through NLayer) and its player is clocked from Play; a sound
// reads its file and plays nothing.
using System;
using System.Diagnostics;
using System.IO;
using NLayer;

namespace Sce.PlayStation.Core.Audio
{
	public enum BgmStatus
	{
		Stopped,
		Playing,
	}

	public class Bgm : IDisposable
	{
		private double length;

		public Bgm (string fileName)
		{
			using (MpegFile file = new MpegFile (fileName))
			{
				length = file.Duration.TotalSeconds;
			}
		}

		public BgmPlayer CreatePlayer ()
		{
			return new BgmPlayer (length);
		}

		public void Dispose () { }
	}

	public class BgmPlayer : IDisposable
	{
		private double length;
		private Stopwatch clock = new Stopwatch ();
		private bool playing = false;

		public bool Loop = false;
		public float Volume = 1.0f;

		internal BgmPlayer (double length)
		{
			this.length = length;
		}

		/// <summary>
		/// Seconds since Play.
		/// </summary>
		public double Time
		{
			get { return clock.Elapsed.TotalSeconds; }
		}

		/// <summary>
		/// Playing from Play until Stop, or until Time reaches the length when Loop is off.
		/// </summary>
		public BgmStatus Status
		{
			get { return playing && (Loop || Time < length) ? BgmStatus.Playing : BgmStatus.Stopped; }
		}

		public void Play ()
		{
			playing = true;
			clock.Restart ();
		}

		public void Stop ()
		{
			playing = false;
			clock.Stop ();
		}

		public void Dispose ()
		{
			Stop ();
		}
	}

	public class Sound : IDisposable
	{
		public Sound (string fileName)
		{
			File.ReadAllBytes (fileName);
		}

		public SoundPlayer CreatePlayer ()
		{
			return new SoundPlayer ();
		}

		public void Dispose () { }
	}

	public class SoundPlayer : IDisposable
	{
		public void Play () { }

		public void Dispose () { }
	}
}
