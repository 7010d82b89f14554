/*
 * A pooled flipbook effect that plays animation cells laid out in a grid across one or more
 * texture pages, while interpolating its size and tint like GameObjectEffectSprite. Initialize
 * derives the grid layout from the cell and texture sizes and resets the counters. Once the wait
 * is over, Move computes the current cell and page, the size, a size-scaled cell offset and an
 * optionally faded color, and recycles the object into its pool when the display time ends. Draw
 * picks the page texture named textureName_NN.png and the cell's rectangle within it.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;

namespace VelvaDex
{
    public class GameObjectEffectSpriteSheet : GameObjectBase
    {
        public enum Curve
        {
            Linear = 0,
            Cos,
            Sin,
        }
        
        private Curve curve = Curve.Linear;
        private string textureName = null;
        private Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

        private float scaleFrom = 0.0f;
        private float scaleTo = 0.0f;
        /// <summary>
        /// When set, RGB ramps up over the first 30 displayed frames and down over the last 30.
        /// Alpha is never faded.
        /// </summary>
        private bool renderColorFade = false;
        private Vector4 renderColorFrom = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        private Vector4 renderColorTo = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        
        private int waitFrame = 0;
        private int waitFrameCnt = 0;
        private int dispFrame = 0;
        private int dispFrameCnt = 0;
        
        /// <summary>
        /// Grid layout derived in Initialize: cells per row, cells per texture page, the current
        /// cell index counted across all pages, and the page that holds that cell.
        /// </summary>
        private int cellPerLine = 0;
        private int cellPerSheet = 0;
        private int cellCurrent = 0;
        private int cellPage = 0;
        
        /// <summary>
        /// cellFrame is the length in frames of one pass through the cellCount cells. The pass
        /// repeats if dispFrame is longer.
        /// </summary>
        private int cellFrame = 0;
        private int cellCount = 0;
        private int cellSize = 0;
        /// <summary>
        /// Per-cell anchor offset in cell pixels. Each Move converts it into cellOffset in screen
        /// units.
        /// </summary>
        private int cellOffsetX = 0;
        private int cellOffsetY = 0;
        private Vector3 cellOffset = new Vector3 (0.0f, 0.0f, 0.0f);
        
        public GameObjectEffectSpriteSheet()
        {
        }
        public void Initialize(
            Vector3 position,
            Vector3 rotation,
            float scaleFrom,
            float scaleTo,
            bool renderColorFade,
            Vector4 renderColorFrom,
            Vector4 renderColorTo,
            Curve curve,
            int waitFrame,
            int dispFrame,
            int cellFrame,
            int cellCount,
            int cellSize,
            int cellTextureSize,
            int cellOffsetX,
            int cellOffsetY,
            string textureName)
        {
            this.position.X = position.X;
            this.position.Y = position.Y;
            this.position.Z = position.Z;
            this.rotation.X = rotation.X;
            this.rotation.Y = rotation.Y;
            this.rotation.Z = rotation.Z;
            this.scale.X = scaleFrom;
            this.scale.Y = scaleFrom;
            this.scale.Z = 1.0f;
            this.renderColor.X = 0.0f;
            this.renderColor.Y = 0.0f;
            this.renderColor.Z = 0.0f;
            this.renderColor.W = 0.0f;

            this.scaleFrom = scaleFrom;
            this.scaleTo = scaleTo;
            this.renderColorFade = renderColorFade;
            this.renderColorFrom.X = renderColorFrom.X;
            this.renderColorFrom.Y = renderColorFrom.Y;
            this.renderColorFrom.Z = renderColorFrom.Z;
            this.renderColorFrom.W = renderColorFrom.W;
            this.renderColorTo.X = renderColorTo.X;
            this.renderColorTo.Y = renderColorTo.Y;
            this.renderColorTo.Z = renderColorTo.Z;
            this.renderColorTo.W = renderColorTo.W;

            this.curve = curve;
            this.waitFrame = waitFrame;
            this.waitFrameCnt = 0;
            this.dispFrame = dispFrame;
            this.dispFrameCnt = 0;
            
            // Initialize divides by cellSize and Move divides by cellFrame, so both must be
            // non-zero. A 1024 px texture of 256 px cells gives 4 cells per line and 16 per page.
            // If the texture size is not divisible by cellSize, the remainder is unused.
            this.cellPerLine = cellTextureSize / cellSize;
            this.cellPerSheet = this.cellPerLine * cellPerLine;
            this.cellCurrent = 0;
            this.cellPage = 0;
            
            this.cellFrame = cellFrame;
            this.cellCount = cellCount;
            this.cellSize = cellSize;
            this.cellOffsetX = cellOffsetX;
            this.cellOffsetY = cellOffsetY;
            
            this.textureName = textureName;

            this.CalculateMatrix();
        }
        
        /// <summary>
        /// Uses the same timing as GameObjectEffectSprite: it waits, then interpolates for
        /// dispFrame frames at progress up to (dispFrame-1)/dispFrame, then recycles itself into
        /// gameObjectCacheEffectSpriteSheet and returns true.
        /// </summary>
        public override bool Move()
        {
            GameCore gameCore = GameCore.GetInstance();

            if (this.waitFrameCnt != this.waitFrame)
            {
                this.waitFrameCnt++;
                return false;
            }
            else if (this.dispFrameCnt == this.dispFrame)
            {
                gameCore.gameObjectSet.gameObjectCacheEffectSpriteSheet.Cache(this);
                return true;
            }
            
            float rate = (float)this.dispFrameCnt / this.dispFrame;
            
            if (this.curve == Curve.Sin)
            {
                rate = (float)Math.Sin(FMath.Radians(rate * 90.0f));
            }
            else if (this.curve == Curve.Cos)
            {
                rate = 1.0f - (float)Math.Cos(FMath.Radians(rate * 90.0f));
            }
            
            float s = FMath.Lerp(this.scaleFrom, this.scaleTo, rate);
            this.scale.X = s;
            this.scale.Y = s;
            this.scale.Z = 1.0f;

            // The quad's half-size s corresponds to half a cell, ss, so offsets in cell pixels are
            // scaled by s / ss. With 256 px cells drawn at s = 256, ss is 128 and an X offset of
            // -5 becomes -10. Draw subtracts it, so the quad moves 10 units right.
            float ss = this.cellSize * 0.5f;
            float cox = this.cellOffsetX * (s / ss);
            float coy = this.cellOffsetY * (s / ss);
            this.cellOffset.X = cox;
            this.cellOffset.Y = coy;
            this.cellOffset.Z = 0.0f;

            float ff;
            if (this.renderColorFade)
            {
                // With dispFrame 60, frame 15 gives 0.5 and frame 45 gives (60-45)/30 = 0.5. If
                // dispFrame is under 60 the ramps overlap, and the rising ramp takes precedence.
                if (this.dispFrameCnt < 30)
                {
                    ff = this.dispFrameCnt/30.0f;
                }
                else if (this.dispFrameCnt > this.dispFrame-30)
                {
                    ff = (this.dispFrame - this.dispFrameCnt)/30.0f;
                }
                else
                {
                    ff = 1.0f;
                }
            }
            else
            {
                ff = 1.0f;
            }

            this.renderColor.X = FMath.Lerp(this.renderColorFrom.X, this.renderColorTo.X, rate) * ff ;
            this.renderColor.Y = FMath.Lerp(this.renderColorFrom.Y, this.renderColorTo.Y, rate) * ff;
            this.renderColor.Z = FMath.Lerp(this.renderColorFrom.Z, this.renderColorTo.Z, rate) * ff;
            this.renderColor.W = FMath.Lerp(this.renderColorFrom.W, this.renderColorTo.W, rate);

            // Maps the frame within the current pass onto a cell. With 21 cells over 45 frames,
            // frame 30 gives 21*30/45 = 14 on page 0, and frame 40 gives 840/45 = 18 on page 1.
            int cf = this.dispFrameCnt % this.cellFrame;
            this.cellCurrent = this.cellCount * cf / this.cellFrame;
            this.cellPage = this.cellCurrent / this.cellPerSheet;

            this.dispFrameCnt++;
            this.CalculateMatrix();
            
            return false;
            
        }

        public override void Draw()
        {
            if (this.waitFrameCnt != this.waitFrame)
            {
                return;
            }

            GameCore gameCore = GameCore.GetInstance();

            float px0, px1, py0, py1, vx0, vx1, vy0, vy1;
            
            // D2 pads the page number to two digits, so page 1 of effect_tap1 loads
            // effect_tap1_01.png.
            Texture2D t2d = gameCore.assetTexture2D.GetAsset(this.textureName + "_" + this.cellPage.ToString("D2") + ".png");

            // The quad is centred on position with half-size scale on each axis, then shifted back
            // by cellOffset.
            px0 = this.position.X - this.scale.X - this.cellOffset.X;
            px1 = this.position.X + this.scale.X - this.cellOffset.X;
            py0 = this.position.Y - this.scale.Y - this.cellOffset.Y;
            py1 = this.position.Y + this.scale.Y - this.cellOffset.Y;
            
            // Column and row of the cell within its page. Cell 14 with 4 cells per line is column
            // 2, row 3, so its source rectangle starts at (512, 768).
            vx0 = (this.cellCurrent % this.cellPerSheet % this.cellPerLine) * this.cellSize;
            vx1 = vx0 + this.cellSize;
            vy0 = (this.cellCurrent % this.cellPerSheet / this.cellPerLine) * this.cellSize;
            vy1 = vy0 + this.cellSize;
            
            gameCore.effectSprite2D.Begin();
            gameCore.effectSprite2D.Render(EffectSprite2D.BlendMode.Additive, t2d, px0, py0, px1, py1, vx0, vy0, vx1, vy1, renderColor.X, renderColor.Y, renderColor.Z, renderColor.W);
            gameCore.effectSprite2D.End();
        
        }
        
        public override bool CollisionCheck(GameObjectBase gameObject)
        {
            return false;
        }
        
        public override bool Collision(GameObjectBase gameObject)
        {
            return false;
        }

        private void CalculateMatrix()
        {
        }
    }
}
