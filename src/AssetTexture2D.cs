/*
 * Loads each image in the texture resource directory into a Texture2D, one file per Load call, and
 * looks textures up by file name.
 */
using System.IO;
using System.Collections.Generic;

using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core;

namespace VelvaDex
{
	public class AssetTexture2D
	{
		private string assetPath = "/Application/resources/texture/";

		private string[] files;

		private Dictionary<string, Texture2D> assetDictionary;

		private bool loadComplete;

		private int loadProcess;

		public void Initialize ()
		{
			files = Directory.GetFiles (assetPath);

			assetDictionary = new Dictionary<string, Texture2D> ();

			loadComplete = false;

			loadProcess = 0;
		}

		/// <summary>
		/// Only textures loaded so far are in the dictionary, so Terminate also works after a
		/// partial load; it does not empty the dictionary.
		/// </summary>
		public void Terminate ()
		{
			foreach (KeyValuePair<string, Texture2D> kvp in assetDictionary)
			{
				kvp.Value.Dispose ();
			}
		}

		public void Load ()
		{
			if (loadComplete)
				return;

			string key = Path.GetFileName (files[loadProcess]);

			// The false argument asks for a texture without mipmaps.
			assetDictionary[key] = new Texture2D (files[loadProcess], false);

			loadProcess++;

			if (loadProcess == files.Length)
			{
				loadComplete = true;
			}
		}

		public float LoadProcess ()
		{
			// Reports progress from 0 to 1; with 8 files and 2 loaded it gives 0.25.
			return (float) loadProcess / files.Length;
		}

		public bool LoadComplete ()
		{
			return loadComplete;
		}

		public Texture2D GetAsset (string key)
		{
			if (assetDictionary.TryGetValue (key, out Texture2D asset))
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
