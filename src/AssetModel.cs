/*
 * Loads each file in the model resource directory into a BasicModel, one per Load call, so callers
 * can poll LoadProcess and LoadComplete between frames, then looks models up by file name.
 */
using System.IO;
using System.Collections.Generic;

using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.Model;

namespace VelvaDex
{
	public class AssetModel
	{
		private string assetPath = "/Application/resources/model/";

		private string[] files;

		private Dictionary<string, BasicModel> assetDictionary;

		private bool loadComplete;

		private int loadProcess;

		public void Initialize ()
		{
			files = Directory.GetFiles (assetPath);

			assetDictionary = new Dictionary<string, BasicModel> ();

			loadComplete = false;

			loadProcess = 0;
		}

		public void Terminate ()
		{
			foreach (KeyValuePair<string, BasicModel> kvp in assetDictionary)
			{
				kvp.Value.Dispose ();
			}
		}

		/// <summary>
		/// Load must be called repeatedly until LoadComplete is true, and it needs at least one
		/// file, since it reads files[loadProcess] before any count check.
		/// </summary>
		public void Load ()
		{
			if (loadComplete)
				return;

			string key = Path.GetFileName (files[loadProcess]);

			assetDictionary[key] = new BasicModel (files[loadProcess], 0);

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

		public BasicModel GetAsset (string key)
		{
			if (assetDictionary.TryGetValue (key, out BasicModel asset))
			{
				return asset;
			}
			else
			{
				// An unknown name returns null rather than throwing.
				return null;
			}
		}
	}
}
