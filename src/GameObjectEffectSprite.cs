/*
 * A pooled single-image effect. It waits a set number of frames, then for a set number of frames
 * interpolates its size and tint along an easing curve, drawing as an additively blended textured
 * quad. Initialize resets all state so a pooled instance can be reused. Move advances one frame
 * and, once the display time is used up, puts the object back into its GameObjectSet pool and
 * returns true. Draw shows nothing while waiting.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;

namespace VelvaDex
{
    public class GameObjectEffectSprite : GameObjectBase
    {
        /// <summary>
        /// Easing applied to the linear progress t in Move. Linear keeps t. Sin gives sin(90t
        /// degrees), which is fast at the start. Cos gives 1 - cos(90t degrees), which is slow at
        /// the start.
        /// </summary>
        public enum Curve
        {
            Linear = 0,
            Cos,
            Sin,
        }
        
        private Curve curve = Curve.Linear;
        private string textureName = null;
        /// <summary>
        /// Current tint. Initialize sets it to zero, so a Draw before the first interpolating Move
        /// uses a zero color.
        /// </summary>
        private Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);

        /// <summary>
        /// Start and end half-size. The quad spans position plus or minus scale on each axis, so a
        /// scale of 40 gives an 80-unit square.
        /// </summary>
        private float scaleFrom = 0.0f;
        private float scaleTo = 0.0f;
        private Vector4 renderColorFrom = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        private Vector4 renderColorTo = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        
        private int waitFrame = 0;
        private int waitFrameCnt = 0;
        private int dispFrame = 0;
        private int dispFrameCnt = 0;
        
        public GameObjectEffectSprite()
        {
        }
        public void Initialize(Vector3 position, Vector3 rotation, float scaleFrom, float scaleTo, Vector4 renderColorFrom, Vector4 renderColorTo, Curve curve, int waitFrame, int dispFrame, string textureName)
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
            
            this.textureName = textureName;

            this.CalculateMatrix();
        }
        
        /// <summary>
        /// While waiting, only the wait counter advances. Afterwards each call sets scale and color
        /// at progress dispFrameCnt/dispFrame, so with dispFrame 30 the values reach at most 29/30
        /// of the way to their targets, and the next call recycles the object. A dispFrame of 0
        /// recycles on the first call after the wait, before any division.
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
                // Returning true tells the caller the effect is over. From here the pool can hand
                // this same instance to the next Publish call.
                gameCore.gameObjectSet.gameObjectCacheEffectSprite.Cache(this);
                return true;
            }
            
            float rate = (float)this.dispFrameCnt / this.dispFrame;
            
            if (this.curve == Curve.Sin)
            {
                // Example: at t = 0.5, Sin gives 0.707 and Cos gives 0.293.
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
            
            this.renderColor.X = FMath.Lerp(this.renderColorFrom.X, this.renderColorTo.X, rate);
            this.renderColor.Y = FMath.Lerp(this.renderColorFrom.Y, this.renderColorTo.Y, rate);
            this.renderColor.Z = FMath.Lerp(this.renderColorFrom.Z, this.renderColorTo.Z, rate);
            this.renderColor.W = FMath.Lerp(this.renderColorFrom.W, this.renderColorTo.W, rate);
            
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

            // The texture is looked up by name with a .png suffix, and the source rectangle is the
            // whole texture.
            Texture2D t2d = gameCore.assetTexture2D.GetAsset(this.textureName + ".png");
            
            px0 = this.position.X - this.scale.X;
            px1 = this.position.X + this.scale.X;
            py0 = this.position.Y - this.scale.Y;
            py1 = this.position.Y + this.scale.Y;
            
            vx0 = 0;
            vx1 = t2d.Width;
            vy0 = 0;
            vy1 = t2d.Height;
            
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
