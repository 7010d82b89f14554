/*
 * Floating text effect taken from a shared pool. Initialize places it and sets a delay and a
 * display length in frames. Move counts down the delay, then raises the text 32 units in Y over
 * the display frames, and finally returns the object to the text cache and answers true so its
 * list drops it. Draw shows nothing during the delay and afterwards centres the text on
 * position.X. It takes part in no collisions.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

namespace VelvaDex
{
    public class GameObjectEffectText : GameObjectBase
    {
        private String text                           = null;
        /// <summary>
        /// Frames to wait before the text appears; waitFrameCnt counts up to this value and then
        /// stops.
        /// </summary>
        private int waitFrame                         = 0;
        private int waitFrameCnt                      = 0;
        /// <summary>
        /// Frames the text stays on screen after the delay, counted by dispFrameCnt.
        /// </summary>
        private int dispFrame                         = 0;
        private int dispFrameCnt                      = 0;

        public GameObjectEffectText ()
        {
        }

        public void Initialize (Vector3 position, int waitFrame, int dispFrame, String text)
        {
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
            this.rotation.X = 0;
            this.rotation.Y = 0;
            this.rotation.Z = 0;
            this.scale.X    = 1;
            this.scale.Y    = 1;
            this.scale.Z    = 1;
            
            // Both counters restart here, so a pooled object can be reused cleanly after it was
            // cached.
            this.waitFrame    = waitFrame;
            this.waitFrameCnt = 0;
            this.dispFrame    = dispFrame;
            this.dispFrameCnt = 0;
            
            this.text = text;
        }

        public override Boolean Move ()
        {
            GameCore gameCore = GameCore.GetInstance ();
        
            // During the delay the object only counts frames. Draw checks the same condition, so
            // nothing is drawn or moved yet.
            if (this.waitFrameCnt != this.waitFrame) {
                this.waitFrameCnt ++;
                return false;
            }
        
            // This is checked before the counter increments. With dispFrame 30, the text moves on
            // 30 calls after the delay and is cached on the 31st. With dispFrame 0 it is cached at
            // once, so the division below never sees zero.
            if (this.dispFrameCnt == this.dispFrame) {
                gameCore.gameObjectSet.gameObjectCacheEffectText.Cache (this);    
                return true;
            }
            this.dispFrameCnt ++;
            // Each frame adds 32/dispFrame to the rise, so the total rise is always 32 units. For
            // example, dispFrame 16 moves 2 units per frame.
            this.position.Y -= 32 * (1.0f / this.dispFrame);
        
            return false;
        }

        public override void Draw ()
        {
            // Mirrors the delay test in Move, so the text is hidden until the delay has fully
            // elapsed.
            if (this.waitFrameCnt != this.waitFrame) {
                return;
            }
            
            GameCore gameCore = GameCore.GetInstance ();
            gameCore.effectSprite2D.Begin ();
            
            // Subtracting half the rendered width centres the string horizontally on position.X.
            gameCore.fontDictionary.Render (this.position.X - gameCore.fontDictionary.GetTextWidth (this.text) / 2,
                this.position.Y, this.text);
            
            gameCore.effectSprite2D.End ();
        }
        
        public override Boolean CollisionCheck (GameObjectBase gameObject)
        {
            return false;
        }

        public override Boolean Collision (GameObjectBase gameObject)
        {
            return false;
        }
    }
}
