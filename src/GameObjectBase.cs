/*
 * Abstract base for the game's scene objects, giving each a position, rotation, scale and
 * collision size plus the per-frame Move and Draw hooks and collision tests.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;

namespace VelvaDex
{
    public abstract class GameObjectBase
    {
        public Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
        public Vector3 rotation = new Vector3(0.0f, 0.0f, 0.0f);
        public Vector3 scale = new Vector3(0.0f, 0.0f, 0.0f);
        public float collision = 0.0f;

        protected Matrix4 matrixWorld;
        protected Matrix4 matrixWorldViewProjection;

		/// <summary>
		/// In the effect subclasses, true means the object has finished and returned itself to its
		/// pool.
		/// </summary>
		public abstract bool Move();
        public abstract void Draw();
        public abstract bool CollisionCheck(GameObjectBase gameObject);
        public abstract bool Collision(GameObjectBase gameObject);
    }
}
