/*
 * Pairs a loaded Sound with the SoundPlayer made for it, so both travel together as one value;
 * being a struct, assigning it copies both references.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using System.Xml.Serialization;

using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Json;
using Sce.PlayStation.Core.Storage;

namespace VelvaDex
{
	/*--------------------------------------------------------------
	 * サウンド コンテナ
	 * ------------------------------------------------------------*/
	public struct SoundContainer
	{
		public Sound sound;				//サウンド

		public SoundPlayer player;		//プレイヤー
	}
}
