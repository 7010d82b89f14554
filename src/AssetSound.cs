/*
 * Loads each file in the sound resource directory as a Sound plus one player created from it,
 * stored together in a SoundContainer, one file per Load call, and returns them by file name.
 */
using System.IO;
using System.Collections.Generic;
using Sce.PlayStation.Core.Audio;

namespace VelvaDex
{
	public class AssetSound
	{
		private string assetPath = "/Application/resources/sound/";

		private string[] files;

		private Dictionary<string, SoundContainer> assetDictionary;

		private bool loadComplete;

		private int loadProcess;

		public void Initialize ()
		{
			files = Directory.GetFiles (assetPath);

			assetDictionary = new Dictionary<string, SoundContainer> ();

			loadComplete = false;

			loadProcess = 0;
		}

		public void Terminate ()
		{
			foreach (KeyValuePair<string, SoundContainer> kvp in assetDictionary)
			{
				// Each player is disposed before the Sound it was created from.
				kvp.Value.player.Dispose ();
				kvp.Value.sound.Dispose ();
			}
		}

		public void Load ()
		{
			if (loadComplete)
				return;

			string key = Path.GetFileName (files[loadProcess]);

			SoundContainer container;

			container.sound = new Sound (files[loadProcess]);
			container.player = container.sound.CreatePlayer ();

			assetDictionary[key] = container;

			loadProcess++;

			if (loadProcess == files.Length)
			{
				loadComplete = true;
			}
		}

		public float LoadProcess ()
		{
			return (float) loadProcess / files.Length;
		}

		public bool LoadComplete ()
		{
			return loadComplete;
		}

		/// <summary>
		/// On a missing key the returned container has both fields null, so callers must check its
		/// fields rather than the container itself.
		/// </summary>
		public SoundContainer GetAsset (string key)
		{
			SoundContainer container;

			container.sound = null;
			container.player = null;

			assetDictionary.TryGetValue (key, out container);

			return container;
		}
	}
}
