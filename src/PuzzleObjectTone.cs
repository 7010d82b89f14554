/*
 * One panel tile on the puzzle board, run by a small state machine. Initialize chooses Wait, Fade
 * or None from its delay and fade lengths. Update steps one frame, and Move starts a slide to a
 * new row. Draw places an 80-unit tile at grid x, y offset by (448, 32). It eases Y with a sine
 * curve while moving, ramps alpha from 0 to 1 while fading, and draws nothing while waiting.
 * GetStatus shows when the tile has settled at None.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

namespace VelvaDex
{
    public class PuzzleObjectTone
    {
        public enum Status
        {
            None,
            Wait,
            Fade,
            Move
        }
        
        private struct FadeData
        {
            public int   frame;
            public int   frameCnt;
        }

        private struct MoveData
        {
            public float from;
            public float to;
            public float position;
            public int   frame;
            public int   frameCnt;
        }

        private FadeData fade;
        private MoveData move;
        
        private Status status  = Status.None;
        private int        x       = 0;
        private int        y       = 0;
        private int        panel   = 0;
        private int        wait    = 0;

        public PuzzleObjectTone ()
        {
        }

        public void Initialize (int x, int y, int panel, int wait, int fade)
        {
            this.x = x;
            this.y = y;
            this.panel = panel;
            this.wait = wait;
            this.fade.frame    = fade;
            this.fade.frameCnt = 0;
            
            // With both lengths 0 the tile is shown at once. Any positive wait starts in Wait,
            // even when the fade length is 0.
            if (wait == 0 && fade == 0) {
                this.status = Status.None;
            } else if (wait == 0 && fade > 0) {
                this.status = Status.Fade;
            } else {
                this.status = Status.Wait;
            }
        }

        /// <summary>
        /// The status checks run one after another, so a wait that ends continues into its first
        /// fade step on the same call. With wait 2 and fade 10, calls 1–2 count down the wait, call
        /// 3 starts the fade at frame 1, call 12 reaches 10, and call 13 sets None.
        /// </summary>
        public void Update ()
        {
            if (this.status == Status.Wait) {
                if (this.wait > 0) {
                    this.wait --;
                    return;
                }
                this.status = Status.Fade;
            }
            
            if (this.status == Status.Fade) {
                if (this.fade.frameCnt == this.fade.frame) {
                    this.status = Status.None;
                } else {
                    this.fade.frameCnt ++;
                }
            }
            
            if (this.status == Status.Move) {
                // The slide ends on the call where frameCnt reaches the requested frame count.
                this.move.frameCnt ++;
                if (this.move.frameCnt == this.move.frame) {
                    this.status = Status.None;
                }
            }
        }
        
        public void Draw (Texture2D[] textureTone)
        {
            GameCore gameCore = GameCore.GetInstance ();
        
            if (this.status == Status.Wait) {
                return;
            }
            
            float dispX = 80 * this.x;
            float dispY;
        
            float from, to, offset;
            
            if (this.status == Status.Move) {
                from = move.from;
                to = move.to;
                
                // Sine easing over a quarter turn. Halfway through, sin(45°) ≈ 0.707, so the tile
                // is 70.7% of the way there and decelerates toward the end.
                offset = (float)(move.frameCnt) / move.frame;
                offset = FMath.Sin (FMath.Radians (offset * 90));
                dispY = FMath.Lerp (from, to, offset);
            } else {
                dispY  = 80 * this.y;
            }
            
            dispX += 448;
            dispY += 32;
            
            float alpha;
            if (this.status == Status.Fade) {
                // Alpha equals the fade progress. For example, 5 of 10 frames gives 0.5.
                offset = (float)(fade.frameCnt) / fade.frame;
                alpha = offset;
            } else {
                alpha = 1.0f;
            }
            gameCore.effectSprite2D.Render (EffectSprite2D.BlendMode.Normal,  textureTone[this.panel],
                                    dispX,    dispY,
                                    dispX + 80,    dispY + 80, 0,
                                    0, textureTone[this.panel].Width, textureTone[this.panel].Height,
                                    1.0f, 1.0f, 1.0f, alpha);
        }
        
        public void Move (int distance, int frame)
        {
            // The slide runs in board units from the old row to the new row.
            this.move.from  = 80 * this.y;
            this.move.to    = 80 * (this.y + distance);
            this.move.frame = frame;
            this.move.frameCnt = 0;
            
            this.status = Status.Move;
            
            // The logical row changes immediately; only the drawing interpolates between the two
            // rows.
            this.y += distance;
        }
        
        public PuzzleObjectTone.Status GetStatus ()
        {
            return this.status;
        }
    }
}
