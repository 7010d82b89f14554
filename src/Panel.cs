/*
 * 4x4 grid of cells that are each 0 or 1, indexed y*4+x. Touch flips the four orthogonal
 * neighbours of a cell but not the cell itself, so touching the same cell twice cancels out.
 * Create scrambles an empty grid with four touches at distinct random cells and repeats until more
 * than 8 cells are 1. It stores those cells in reverse order in history. step advances with each
 * Touch, so GetHistory returns the next cell whose touch repeats a scramble touch. ClearCheck is
 * true once all cells are equal.
 */
using System;

namespace VelvaDex
{
    public class Panel
    {
        private int step            = 0;
        /// <summary>
        /// The four scramble cells in reverse order of use, read by GetHistory at index step.
        /// </summary>
        private int[] history       = new int[4];
        private int[] panel         = new int[16];
        /// <summary>
        /// Shuffled deck of the 16 cell indices.
        /// </summary>
        private Panel.Random random = new Panel.Random (16);

        public Panel ()
        {
        }
        
        public void Render ()
        {
        }
    
        public void Initialize ()
        {
            for (int i = 0; i < this.panel.Length; i++) {
                this.panel[i] = 0;
            }
        }
        
        public void Touch (int x, int y)
        {
            this.Flip (x - 1, y);
            this.Flip (x + 1, y);
            this.Flip (x, y - 1);
            this.Flip (x, y + 1);
            // The cap of 3 keeps GetHistory inside the four history entries.
            if (this.step < 3) {
                this.step++;
            }
        }
        
        public Boolean ClearCheck ()
        {
            int panel = this.panel[0];
            
            for (int i = 1; i < this.panel.Length; i++) {
                if (this.panel[i] != panel) {
                    return false;
                }
            }
            
            return true;
        }
        
        public void Create ()
        {
            int cnt = 0;
            do {
                for (int i = 0; i < this.panel.Length; i++) {
                    this.panel[i] = 0;
                }
                
                for (int i = 0; i < this.history.Length; i++) {
                    // Draws come four at a time from a 16-entry deck, so each batch lies within
                    // one shuffle and its four cells are distinct.
                    int h = this.random.Next ();
                    this.history[this.history.Length - i - 1] = h;
                    
                    // A deck value of 0–15 becomes a column and a row. For example, 9 gives x = 1
                    // and y = 2.
                    int x = h % 4;
                    int y = h / 4;
                    this.Touch (x, y);
                }
                
                cnt = 0;
                for (int i = 0; i < this.panel.Length; i++) {
                    if (this.panel[i] != 0) {
                        cnt ++;
                    }
                }
            } while (cnt <= 8);
            
            // Touch advanced step during scrambling, so it is reset here for play.
            this.step = 0;
        }
        
        public int GetPanel (int index)
        {
            return this.panel[index];
        }
        
        public int GetHistory ()
        {
            return this.history[this.step];
        }
        
        private void Flip (int x, int y)
        {
            int index = this.GetPointer (x, y);
            
            if (index != -1) {
                // Toggles the cell between 0 and 1. Neighbours outside the grid come back as -1
                // and are skipped.
                this.panel[index] = this.panel[index] == 0 ? 1 : 0;
            }
        }
        
        private int GetPointer (int x, int y)
        {
            if (x < 0 || x > 3) {
                return -1;
            }
            if (y < 0 || y > 3) {
                return -1;
            }
            return y * 4 + x;
        }
        
        private class Random
        {
            private System.Random systemRandom;
            private int[] random;
            private int next;
            
            public Random (int max)
            {
                // Seeded from the seconds field of the clock, a value from 0 to 59.
                DateTime dateTime   = System.DateTime.Now;
                int      systemTime = dateTime.Second;
                this.systemRandom   = new System.Random (systemTime);
                this.next           = 0;
                
                this.random = new int[max];
                
                for (int i = 0; i < max; i++) {
                    this.random[i] = i;
                }

                this.Shuffle ();
            }
            
            public int Next ()
            {
                int result = this.random[this.next];
                this.next++;
                
                // Once every entry has been handed out, the deck is reshuffled and dealing starts
                // again from the beginning.
                if (this.next == this.random.Length) {
                    this.next = 0;
                    this.Shuffle ();
                }
                
                return result;
            }
            
            private void Shuffle ()
            {
                int shuffle1, shuffle2;
                // Performs Length random swaps, each between two different positions.
                for (int i = 0; i < this.random.Length; i++) {
                    do {
                        shuffle1 = this.systemRandom.Next(this.random.Length);
                        shuffle2 = this.systemRandom.Next(this.random.Length);
                    } while (shuffle1 == shuffle2);
                    
                    this.Swap (ref this.random[shuffle1], ref this.random[shuffle2]);
                }               
            }
            
            private void Swap (ref int a, ref int b)
            {
                int c = a;
                a = b;
                b = c;
            }
        }
    }
}
