/*
 * Screen cursor driven by the left analog stick. Update moves it by up to 8 units per frame and
 * clamps it to the clip rectangle. It shows the cursor while the stick is deflected and hides it
 * after 5 seconds without input. Touch is true only for a frame in which Enter is pressed while
 * the cursor is visible. Draw renders the pointer image with its top-right corner at (x, y).
 * SetClip replaces the bounds and recentres the cursor.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;

namespace VelvaDex
{
    public class Pointer
    {
        private int _x           = 480;
        private int _y           = 272;
        private Boolean _touch   = false;
        private Boolean display  = false;
        private int displayLast  = 0;
        private int clipX1       = 0;
        private int clipX2       = GameCore.virtualScreenWidth;
        private int clipY1       = 0;
        private int clipY2       = GameCore.virtualScreenHeight;
        
        public int x {
            get { return this._x; }
        }
        
        public int y {
            get { return this._y; }
        }
        
        public Boolean touch {
            get { return this._touch; }
        }
        
        public void Update ()
        {
            GameCore gameCore = GameCore.GetInstance ();

            int time        = Environment.TickCount;
            float analogX   = gameCore.gamePadData.AnalogLeftX;   
            float analogY   = gameCore.gamePadData.AnalogLeftY;
            Boolean button1 = false;
            Boolean input   = false;
            // Deflections of 0.05 or less on both axes count as no input.
            if (FMath.Abs (analogX) > 0.05f || FMath.Abs (analogY) > 0.05f) {
                input = true;
            }

            if (input) {
                this.display = true;
                this.displayLast = time;                
            } else {
                // TickCount is in milliseconds, so the cursor hides after 5000 ms without stick
                // movement.
                int diff = time - this.displayLast;
                if (diff > 5000) {
                    this.display = false;
                }
            }

            if (this.display) {
                // Enter registers only while the cursor is visible, and a press also restarts the
                // hide timer.
                if ((gameCore.gamePadData.ButtonsDown & GamePadButtons.Enter) != 0) {
                    button1 = true;    
                    this.displayLast = time;                
                }
            }
            
            // Truncation means deflections under 0.125 move nothing. For example, 0.1 * 8 = 0.8
            // becomes 0.
            this._x += (int)(analogX * 8);
            this._y += (int)(analogY * 8); 
            
            // Bounds are half-open: x stays within clipX1 to clipX2 - 1, and y likewise.
            if (this._x < this.clipX1) {
                this._x = this.clipX1;
            } else  if (this._x >= this.clipX2) {
                this._x = this.clipX2 - 1;
            }
            
            if (this._y < this.clipY1) {
                this._y = this.clipY1;
            } else if (this._y >= this.clipY2) {
                this._y = this.clipY2 - 1;
            }
            
            if (button1) {
                this._touch = true;                
            } else {
                this._touch = false;
            }
        }

        public void Draw ()
        {
            if (!this.display) {
                return;
            }
            
            GameCore gameCore = GameCore.GetInstance ();

            Texture2D texture2D = gameCore.assetTexture2D.GetAsset ("system_pointer.png");
            gameCore.effectSprite2D.Begin ();
            // The quad spans x - 64 to x and y to y + 64, so the pointer's hotspot is the
            // top-right corner of the image.
            gameCore.effectSprite2D.Render (EffectSprite2D.BlendMode.Normal,  texture2D,
                                   this._x - 64,  this._y,
                                   this._x,       this._y + 64, 0,
                                   0, texture2D.Width, texture2D.Height,
                                   1.0f, 1.0f, 1.0f, 1.0f);
            gameCore.effectSprite2D.End ();
        }
        
        public void SetClip (int x1, int y1, int x2, int y2)
        {
            this.clipX1 = x1;
            this.clipY1 = y1;
            this.clipX2 = x2;
            this.clipY2 = y2;

            // Recentres inside the new bounds. For example, (0, 0, 960, 544) gives (480, 272).
            this._x      = ((x2 - x1) / 2) + x1;
            this._y      = ((y2 - y1) / 2) + y1;
        }
    }
}
