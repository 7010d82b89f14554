/*
 * Loads every file in the bgm resource directory as a Bgm, one file per Load call so progress can
 * be reported between frames, and returns them by file name.
 */
using System.IO;
using System.Collections.Generic;
using Sce.PlayStation.Core.Audio;

namespace VelvaDex
{
	public class AssetBgm
	{
		private string assetPath = "/Application/resources/bgm/";

		private string[] files;

		private Dictionary<string, Bgm> assetDictionary;

		private bool loadComplete;

		private int loadProcess;
		
		public void Initialize ()
		{
			files = Directory.GetFiles (assetPath);

			assetDictionary = new Dictionary<string, Bgm> ();

			loadComplete = false;

			loadProcess = 0;
		}

		public void Terminate ()
		{
			foreach (KeyValuePair<string, Bgm> kvp in assetDictionary)
			{
				kvp.Value.Dispose ();
			}
		}

		public void Load ()
		{
			if (loadComplete)
				return;

			// The key is the file name without its directory, which is the form GetAsset expects.
			string key = Path.GetFileName (files[loadProcess]);

			assetDictionary[key] = new Bgm (files[loadProcess]);

			loadProcess++;

			if (loadProcess == files.Length)
			{
				loadComplete = true;
			}
		}

		public float LoadProcess ()
		{
			// The float cast avoids integer division; with 4 files and 1 loaded this returns 0.25.
			return (float) loadProcess / files.Length;
		}

		public bool LoadComplete ()
		{
			return loadComplete;
		}

		public Bgm GetAsset (string key)
		{
			if (assetDictionary.TryGetValue (key, out Bgm asset))
			{
				return asset;
			}
			else
			{
				return null;
			}
		}
	}
}
