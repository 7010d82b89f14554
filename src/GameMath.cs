/*
 * Integer-degree angle helpers that turn a movement vector into a heading and ease a drawn heading
 * toward it by at most 20 degrees per call.
 */
using System;
using Sce.PlayStation.Core;

namespace VelvaDex
{
    public class GameMath
    {
        public const float Pi = 3.14159265f;

        /// <summary>
        /// Returns -1 for a zero vector. Pure axis directions give 0, 90, 180 or 270. Other vectors
        /// use Atan2 truncated to an int in -179..179, so (1, -1) gives -45 rather than 315;
        /// DirectionLerp wraps such values into 0..359.
        /// </summary>
        public static int GetDirection(float x, float y)
        {
            if (x == 0.0f && y == 0.0f)
                return -1;
            else if (x == 0.0f) 
            {
                if (y > 0.0f)
                    return 90;
                else 
                    return 270;
            } 
            else if (y == 0.0f) 
            {
                if (x > 0.0f)
                    return 0;
                else 
                    return 180;
            } 
            else
                return (int)(FMath.Degrees((float)Math.Atan2(y, x)));
        }

        /// <summary>
        /// drawDirection is assumed to be already in 0..359; only moveDirection is wrapped here.
        /// With move 90 and draw 0, the gap is 90, so draw turns up to 20. With move 300 and draw
        /// 0, the shorter way is 60 down, so draw becomes -20, wrapped to 340. A gap of 20 or less
        /// snaps draw onto move.
        /// </summary>
        public static void DirectionLerp(ref int moveDirection, ref int drawDirection)
        {
            while (moveDirection < 0)
            {
                moveDirection = moveDirection + 360;
            }
            while (moveDirection >= 360)
            {
                moveDirection = moveDirection - 360;
            }

            int ad, ad1, ad2;
            GetDirectionDiff (moveDirection, drawDirection, out ad1, out ad2, out ad);

            if (ad > 20)
            {
                if (ad1 < ad2)
                {
                    drawDirection = drawDirection + 20;
                    while (drawDirection >= 360)
                    {
                        drawDirection = drawDirection - 360;
                    }
                }
                else
                {
                    drawDirection = drawDirection - 20;
                    while (drawDirection < 0)
                    {
                        drawDirection = drawDirection + 360;
                    }
                }
            }
            else
            {
                drawDirection = moveDirection;
            }
        }
        /// <summary>
        /// a1 is the upward turn in degrees from draw to move, and a2 is the downward turn. They
        /// add to 360 unless the directions are equal, in which case both are 0. diff is the
        /// smaller; for example, move 350 and draw 10 give a1 340, a2 20 and diff 20.
        /// </summary>
        private static void GetDirectionDiff(int moveDirection, int drawDirection, out int a1, out int a2, out int diff)
        {
            if (moveDirection > drawDirection)
            {
                a1 = moveDirection - drawDirection;
                a2 = 360 - a1;
            }
            else if (moveDirection < drawDirection)
            {
                a2 = drawDirection - moveDirection;
                a1 = 360 - a2;
            }
            else
            {
                a1 = a2 = 0;
            }
            
            if (a1 < a2)
            {
                diff = a1;
            }
            else
            {
                diff = a2;
            }
        }
    }
}
