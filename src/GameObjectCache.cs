/*
 * A lock-guarded pool of reusable game objects. Finished objects are put back with Cache and
 * handed out again, oldest first, by Get.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core.Graphics;

namespace VelvaDex
{
    public class GameObjectCache
    {
        public List<GameObjectBase> listGameObjectCache = new List<GameObjectBase>();

        public GameObjectCache()
        {
        }

        public void Cache(GameObjectBase gameObject)
        {
            lock(listGameObjectCache)
            {
                this.listGameObjectCache.Add(gameObject);
            }
        }

        /// <summary>
        /// Takes the first entry off the list and returns it. When the pool is empty it returns
        /// null, so callers must handle running out.
        /// </summary>
        public GameObjectBase Get()
        {
            GameObjectBase gameObject = null;
            lock(listGameObjectCache)
            {
                if (listGameObjectCache.Count == 0)
                {
                    gameObject = null;
                }
                else
                {
                    gameObject = this.listGameObjectCache[0];
                }
                if (gameObject != null)
                {
                    this.listGameObjectCache.Remove(gameObject);
                }
            }
            return gameObject;
        }
    }
}
