/*
 * Factory methods that start the game's fixed visual effects. Each one takes a free object from
 * the matching pool in GameObjectSet and does nothing if the pool is empty. Otherwise it
 * initializes the object with fixed parameters and adds it to listEffectDepthOff.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.Model;

namespace VelvaDex
{
    public class GameObjectEffectLibrary
    {
        public static void PublishEffect_No0000(Vector3 position)
        {
            GameCore gameCore = GameCore.GetInstance();
            GameObjectEffectSpriteSheet ges = (GameObjectEffectSpriteSheet)gameCore.gameObjectSet.gameObjectCacheEffectSpriteSheet.Get();
            if (ges == null)
                return;

            // Size 256 to 256, no color fade, white, no wait, shown for 45 frames. Plays one
            // 45-frame pass of 21 cells of 256 px taken from 1024 px textures, which hold 16 cells
            // per sheet, so the pages are _00 and _01. Uses a cell offset of (-5, 3).
            ges.Initialize(position, Vector3.Zero, 256, 256, false, Vector4.One, Vector4.One, GameObjectEffectSpriteSheet.Curve.Linear, 0, 45, 45, 21, 256, 1024, -5, 3, "effect_tap1");

            gameCore.gameObjectSet.listEffectDepthOff.Add(ges);
        }
        public static void PublishEffect_No0001(Vector3 position)
        {
            GameCore gameCore = GameCore.GetInstance();
            GameObjectEffectSpriteSheet ges = (GameObjectEffectSpriteSheet)gameCore.gameObjectSet.gameObjectCacheEffectSpriteSheet.Get();
            if (ges == null)
                return;
            ges.Initialize(position, Vector3.Zero, 128, 128, false, Vector4.One, Vector4.One, GameObjectEffectSpriteSheet.Curve.Linear, 0, 45, 45, 21, 256, 1024, 0, 0, "effect_tap2");
            
            gameCore.gameObjectSet.listEffectDepthOff.Add(ges);
        }
        public static void PublishEffect_No0002(Vector3 position)
        {
            GameCore gameCore = GameCore.GetInstance();
            GameObjectEffectSpriteSheet ges = (GameObjectEffectSpriteSheet)gameCore.gameObjectSet.gameObjectCacheEffectSpriteSheet.Get();
            if (ges == null)
                return;
            // 37 cells over 60 frames, at 16 cells per sheet, span three texture pages, _00 to
            // _02.
            ges.Initialize(position, Vector3.Zero, 750.0f, 750.0f, false, Vector4.One, Vector4.One, GameObjectEffectSpriteSheet.Curve.Linear, 0, 60, 60, 37, 256, 1024, 0, 0, "effect_clear");
            
            gameCore.gameObjectSet.listEffectDepthOff.Add(ges);
        }
        public static void PublishEffect_No0003(Vector3 position, string text)
        {
            GameCore gameCore = GameCore.GetInstance();
            GameObjectEffectText get = (GameObjectEffectText)gameCore.gameObjectSet.gameObjectCacheEffectText.Get();
            if (get == null)
                return;
            
            get.Initialize(position, 0, 60, text);
            
            gameCore.gameObjectSet.listEffectDepthOff.Add(get);
        }
        public static void PublishEffect_No0004(Vector3 position)
        {
            GameCore gameCore = GameCore.GetInstance();
            GameObjectEffectSprite gs = (GameObjectEffectSprite)gameCore.gameObjectSet.gameObjectCacheEffectSprite.Get();
            if (gs == null)
                return;

            // Grows from 40 to 80 over 30 frames on a Sin curve, so most of the growth happens
            // early, while the color moves from opaque white to (0, 0, 0, 1).
            gs.Initialize(position, Vector3.Zero, 40f, 80f, Vector4.One, Vector4.UnitW, GameObjectEffectSprite.Curve.Sin, 0, 30, "game_tone_5");

            gameCore.gameObjectSet.listEffectDepthOff.Add(gs);
        }
    }
}
