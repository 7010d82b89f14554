/*
 * Shared per-frame routines for lists of game objects. They build a rotation and scale matrix,
 * measure squared distance and XZ heading, step and draw every object, and run collision passes
 * between an object or a list and another list. An object leaves its list when its Move returns
 * true, or when its Collision returns true in the list passes. Removals are deferred into the
 * reused listRemove because a List cannot change while a foreach walks it. Move and the
 * list-against-list pass both clear that scratch list, so neither may run inside the other.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

namespace VelvaDex
{
    public class GameObjectManager
    {
        /// <summary>
        /// Scratch list of objects to remove once an enumeration is over. It is cleared at the
        /// start of each pass that uses it.
        /// </summary>
        private List<GameObjectBase> listRemove = null;

        public GameObjectManager ()
        {
            this.listRemove = new List<GameObjectBase> ();
        }

        public Matrix4 Transform (GameObjectBase gameObject)
        {
            // Rotation and scale only. Position is not part of this matrix.
            Matrix4 transform = Matrix4.RotationYxz (gameObject.rotation)
                * Matrix4.Scale (gameObject.scale);

            return transform;
        }
        
        /// <summary>
        /// Returns the squared distance, so compare it against a squared radius. For example,
        /// (3,4,0) against the origin gives 25, not 5.
        /// </summary>
        public float Distance (GameObjectBase gameObject1, GameObjectBase gameObject2)
        {
            float x = gameObject1.position.X - gameObject2.position.X;
            float y = gameObject1.position.Y - gameObject2.position.Y;
            float z = gameObject1.position.Z - gameObject2.position.Z;
            return (x * x) + (y * y) + (z * z);
        }
        
        /// <summary>
        /// Y is ignored, so the heading lies in the XZ plane and is computed by
        /// GameMath.GetDirection from the X and Z differences.
        /// </summary>
        public float Direction (Vector3 positionFrom, Vector3 positionTo)
        {
            float direction;
            
            float x = positionTo.X - positionFrom.X;
            float z = positionTo.Z - positionFrom.Z;
            direction = GameMath.GetDirection (x, z);
            
            return direction;
        }

        public float Direction (GameObjectBase gameObjectFrom, GameObjectBase gameObjectTo)
        {
            return Direction (gameObjectFrom.position, gameObjectTo.position);
        }

        public void Move (List<GameObjectBase> listGameObject)
        {
            Boolean result               = false;

            this.listRemove.Clear ();

            // Each object's Move result is collected here and acted on only after the loop,
            // because removing during this foreach would throw.
            foreach (GameObjectBase gameObjectBase in listGameObject) {
                result = gameObjectBase.Move ();
                if (result) {
                    this.listRemove.Add (gameObjectBase);    
                }
            }
            
            foreach (GameObjectBase gameObjectBase in this.listRemove) {
                listGameObject.Remove (gameObjectBase);
            }
        }
        
        public void Draw (List<GameObjectBase> listGameObject)
        {
            foreach (GameObjectBase gameObjectBase in listGameObject) {
                gameObjectBase.Draw ();
            }
        }

        /// <summary>
        /// A hit reported by either side is enough. Both objects then get their Collision callback,
        /// and the return values of Collision are ignored by this overload.
        /// </summary>
        public Boolean CollisionCheck (GameObjectBase gameObject1, GameObjectBase gameObject2)
        {            
            Boolean result    = false;
            Boolean checkFrom = false;
            Boolean checkTo   = false;
            
            checkFrom = gameObject1.CollisionCheck (gameObject2);
            checkTo   = gameObject2.CollisionCheck (gameObject1);
            if (checkFrom || checkTo) {
                gameObject1.Collision (gameObject2);
                gameObject2.Collision (gameObject1);
                result = true;
            }
            
            return result;
        }
        
        /// <summary>
        /// Stops at the first hit in the list, so the single object resolves at most one collision
        /// per call. Only the list member can be removed, and only when its own Collision returns
        /// true. The single object's Collision result is ignored.
        /// </summary>
        public Boolean CollisionCheck (GameObjectBase gameObject, List<GameObjectBase> listGameObject)
        {
            Boolean result    = false;
            Boolean checkFrom = false;
            Boolean checkTo   = false;
            GameObjectBase remove = null;
            
            foreach (GameObjectBase gameObjectTo in listGameObject) {
                checkFrom = gameObject.CollisionCheck (gameObjectTo);
                checkTo = gameObjectTo.CollisionCheck (gameObject);
                if (checkFrom || checkTo) {
                    gameObject.Collision (gameObjectTo);
                    Boolean gameObjectCheck = gameObjectTo.Collision (gameObject);
                    if (gameObjectCheck) {
                        remove = gameObjectTo;
                    }
                    result = true;
                    break;
                }
            }

            if (remove != null) {
                listGameObject.Remove (remove);
            }   
            
            return result;
        }

        /// <summary>
        /// Checks every object in the first list against the second list. Each object stops at its
        /// first hit, and removals from both lists follow the Collision return values.
        /// </summary>
        public void CollisionCheck (List<GameObjectBase> listGameObject1, List<GameObjectBase> listGameObject2)
        {
            Boolean checkFrom = false;
            Boolean checkTo   = false;
            Boolean check     = false;

            GameObjectBase remove = null;
            
            // The first list's removals are gathered here and applied only after the outer loop,
            // which still enumerates that list.
            this.listRemove.Clear ();
            
            foreach (GameObjectBase gameObjectFrom in listGameObject1) {
                foreach (GameObjectBase gameObjectTo in listGameObject2) {
                    checkFrom    = gameObjectFrom.CollisionCheck (gameObjectTo);
                    checkTo      = gameObjectTo.CollisionCheck (gameObjectFrom);
                    
                    if (checkFrom || checkTo) {
                        check = gameObjectFrom.Collision (gameObjectTo);
                        if (check) {
                            this.listRemove.Add (gameObjectFrom);
                        }
                        check = gameObjectTo.Collision (gameObjectFrom);
                        if (check) {
                            remove = gameObjectTo;
                        }
                        // Leaving the inner loop means each object in the first list meets at most
                        // one target per pass.
                        break;
                    }
                }

                // The second list can be modified here because the inner foreach over it has
                // already finished.
                if (remove != null) {
                    listGameObject2.Remove (remove);
                }            
            }
        
            // The outer enumeration is over, so objects whose Collision returned true can now be
            // taken out of the first list.
            foreach (GameObjectBase gameObject in this.listRemove) {
                listGameObject1.Remove (gameObject);
            }
        }
    }
}
