/*
 * Holds a number whose displayed value glides towards each new target. Set records the target and
 * starts a 30-frame interpolation from the value currently shown. Update advances that
 * interpolation one frame, and Flush jumps straight to the target. Get returns the target and
 * GetDisp the shown value. Because this is a struct, every copy carries its own independent state.
 */
using Sce.PlayStation.Core;

namespace VelvaDex
{
    public struct Number
    {
        private int frame;
        private int frameCnt;
        private int number;
        private int numberDisp;
        private int numberBegin;
        private int numberEnd;

        public void Initialize ()
        {
            this.frame      = 0;
            this.frameCnt   = 0;
            this.number     = 0;
            this.numberDisp = 0;
            this.numberBegin = 0;
            this.numberEnd = 0;
        }

        public void Update ()
        {
            // When frame is 0 no animation is running and Update does nothing.
            if (this.frameCnt < this.frame) {
                this.frameCnt++;
                // The last frame lands exactly on the target. Resetting frame to 0 then stops
                // further updates.
                if (this.frameCnt == this.frame) {
                    this.numberDisp = this.number;
                    this.frame    = 0;
                    this.frameCnt = 0;
                } else {
                    
                    // Progress from 0 to 1. For example, moving from 0 to 300 shows 150 at frame
                    // 15, with the int cast truncating fractions.
                    float y = (float)this.frameCnt / this.frame;

                    this.numberDisp = (int)FMath.Lerp (this.numberBegin, this.numberEnd, y);
                }
            }
        }

        public void Flush ()
        {
            this.frame      = 0;
            this.frameCnt   = 0;
            this.numberDisp = this.number;
        }

        public void Set (int number)
        {
            this.frame     = 30;
            this.frameCnt  = 0;
            this.number    = number;
            // Starting from the displayed value means a Set made mid-animation continues from what
            // is on screen.
            this.numberBegin = this.numberDisp;
            this.numberEnd = number;
        }

        public int Get ()
        {
            return this.number;
        }
        
        public int GetDisp ()
        {
            return this.numberDisp;
        }
    }
}
