/*
 * Container for one scene's object manager, three effect pools and two effect lists. The
 * constructor leaves every field null, so Initialize must run before anything reads them.
 * Initialize fills each pool with 64 new objects of its own type, so effects can be drawn from the
 * pools during play instead of being allocated. Terminate only drops the references.
 */
using System.Collections.Generic;

namespace VelvaDex
{
    public class GameObjectSet
    {
        public GameObjectManager   gameObjectManager          = null;
        /// <summary>
        /// Pools for sprite-sheet, sprite and text effects respectively. GameObjectEffectText
        /// returns itself to the text pool when it finishes.
        /// </summary>
        public GameObjectCache     gameObjectCacheEffectSpriteSheet = null;
        public GameObjectCache     gameObjectCacheEffectSprite = null;
        public GameObjectCache     gameObjectCacheEffectText = null;
        public List<GameObjectBase>   listEffectDepthOn    = null;
        public List<GameObjectBase>   listEffectDepthOff   = null;

        public GameObjectSet ()
        {
        }

        public void Initialize ()
        {
            this.gameObjectManager     = new GameObjectManager ();
            this.gameObjectCacheEffectSpriteSheet     = new GameObjectCache ();
            this.gameObjectCacheEffectSprite     = new GameObjectCache ();
            this.gameObjectCacheEffectText     = new GameObjectCache ();
            this.listEffectDepthOn     = new List<GameObjectBase> ();
            this.listEffectDepthOff    = new List<GameObjectBase> ();

            // Each pool is pre-filled with 64 instances of its effect type.
            for (int i = 0; i < 64; i++) {
                GameObjectEffectSpriteSheet effectSpriteSheet = new GameObjectEffectSpriteSheet ();
                this.gameObjectCacheEffectSpriteSheet.Cache (effectSpriteSheet);
            }

            for (int i = 0; i < 64; i++) {
                GameObjectEffectSprite effectSprite = new GameObjectEffectSprite ();
                this.gameObjectCacheEffectSprite.Cache (effectSprite);
            }

            for (int i = 0; i < 64; i++) {
                GameObjectEffectText effectText = new GameObjectEffectText ();
                this.gameObjectCacheEffectText.Cache (effectText);
            }
        }

        /// <summary>
        /// Releases references without disposing anything. Every field is null afterwards until
        /// Initialize runs again.
        /// </summary>
        public void Terminate ()
        {
            this.gameObjectManager     = null;
            this.gameObjectCacheEffectSpriteSheet = null;
            this.gameObjectCacheEffectSprite = null;
            this.gameObjectCacheEffectText = null;
            this.listEffectDepthOn     = null;
            this.listEffectDepthOff    = null;
        }
    }
}
