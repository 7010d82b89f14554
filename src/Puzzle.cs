/*
 * Grid of panels valued 0–3, indexed x + y*width, with y growing toward the bottom where panels
 * settle. PanelErase flood-fills the connected same-value group around the tapped cell and marks
 * it -1 in process. For every other cell it records how many erased cells lie below it in its
 * column, which is how far that cell falls. It then drops the panels, refills empty cells at
 * random and returns the erased count. process keeps those values for GetProcess until the next
 * erase. Initialize must run before use to fill the board.
 */
using System;

namespace VelvaDex
{
    public class Puzzle
    {
        /// <summary>
        /// State shared by the recursive flood fill: current cell, number erased, value being
        /// matched, and depth in the eraseSearch stack.
        /// </summary>
        private struct EraseSearchPointer
        {
            public int x;
            public int y;
            public int erase;
            public int panel;
            public int nestLevel;
        }
        
        private struct EraseSearch
        {
            public int x;
            public int y;
        }
        
        private EraseSearchPointer eraseSearchPointer;
        

        private int width             = 0;
        private int height            = 0;
        private int length            = 0;
        private Random random         = new System.Random ();
        private int[] panel           = null;
        private int[] search          = null;
        private int[] process    = null;
        /// <summary>
        /// Return stack of positions, one per recursion level. A search path visits each cell at
        /// most once, so length entries are enough.
        /// </summary>
        private EraseSearch[] eraseSearch = null;

        public Puzzle (int width, int height)
        {
            this.width  = width;
            this.height = height;
            this.length = width * height;
            this.panel  = new int[this.length];
            this.search = new int[this.length];
            this.process = new int[this.length];
            this.eraseSearch = new EraseSearch[this.length];
        }

        public void Initialize ()
        {
            for (int i = 0; i < this.length; i++) {
                this.panel[i] = -1;
                this.search[i]  = 0;
                this.process[i] = 0;
            }
            
            this.PanelGenerate ();
        }
        
        public int GetPanel (int index)
        {
            return this.panel[index];
        }

        public int GetPanel (int x, int y)
        {
            return this.GetPanel (x + y * this.width);
        }
        
        public int GetProcess (int index)
        {
            return this.process[index];
        }

        public int PanelErase (int x, int y)
        {
            this.eraseSearchPointer.x        = x;
            this.eraseSearchPointer.y        = y;
            this.eraseSearchPointer.erase    = 0;
            // The tapped cell's value becomes the value every erased panel must match.
            this.eraseSearchPointer.panel    = this.panel[this.GetIndexFromPointer (x, y)];
            this.eraseSearchPointer.nestLevel = 0;
            for (int i = 0; i < this.length; i++) {
                this.search[i] = 0;
                this.process[i] = 0;
            }
            
            // Order matters here. The search marks cells -1, CreateProcess counts those marks,
            // PanelRefresh consumes them, and PanelGenerate fills the gaps they leave.
            this.PanelEraseSearch ();
            this.CreateProcess ();
            this.PanelRefresh ();
            this.PanelGenerate ();
            
            return this.eraseSearchPointer.erase;
        }

        /// <summary>
        /// Counts and marks the current cell, then recurses into each unvisited same-value
        /// neighbour in the order up, down, left, right. Before each recursion it pushes its own
        /// position, and the callee pops it on exit, so the pointer is back on this cell when the
        /// next direction is tested. A lone panel returns 1.
        /// </summary>
        private void PanelEraseSearch ()
        {
            this.eraseSearchPointer.erase++;
            this.search[this.GetIndexFromPointer (this.eraseSearchPointer.x, this.eraseSearchPointer.y)] = 1;
            this.process[this.GetIndexFromPointer (this.eraseSearchPointer.x, this.eraseSearchPointer.y)] = -1;
            
            if (this.eraseSearchPointer.y > 0) {
                if (this.CheckSearchPointer (0, -1) && this.CheckSearchPanel (0, -1)) {
                    this.eraseSearch[this.eraseSearchPointer.nestLevel].x = this.eraseSearchPointer.x;
                    this.eraseSearch[this.eraseSearchPointer.nestLevel].y = this.eraseSearchPointer.y;
                    this.eraseSearchPointer.y--;
                    this.eraseSearchPointer.nestLevel++;
                    this.PanelEraseSearch ();
                }
            }
            
            if (this.eraseSearchPointer.y < this.height - 1) {
                if (this.CheckSearchPointer (0, 1) && this.CheckSearchPanel (0, 1)) {
                    this.eraseSearch[this.eraseSearchPointer.nestLevel].x = this.eraseSearchPointer.x;
                    this.eraseSearch[this.eraseSearchPointer.nestLevel].y = this.eraseSearchPointer.y;
                    this.eraseSearchPointer.y++;
                    this.eraseSearchPointer.nestLevel++;
                    this.PanelEraseSearch ();
                }
            }
            
            if (this.eraseSearchPointer.x > 0) {
                if (this.CheckSearchPointer (-1, 0) && this.CheckSearchPanel (-1, 0)) {
                    this.eraseSearch[this.eraseSearchPointer.nestLevel].x = this.eraseSearchPointer.x;
                    this.eraseSearch[this.eraseSearchPointer.nestLevel].y = this.eraseSearchPointer.y;
                    this.eraseSearchPointer.x--;
                    this.eraseSearchPointer.nestLevel++;
                    this.PanelEraseSearch ();
                }
            }
            
            if (this.eraseSearchPointer.x < this.width - 1) {
                if (this.CheckSearchPointer (1, 0) && this.CheckSearchPanel (1, 0)) {
                    this.eraseSearch[this.eraseSearchPointer.nestLevel].x = this.eraseSearchPointer.x;
                    this.eraseSearch[this.eraseSearchPointer.nestLevel].y = this.eraseSearchPointer.y;
                    this.eraseSearchPointer.x++;
                    this.eraseSearchPointer.nestLevel++;
                    this.PanelEraseSearch ();
                }
            }

            // Restores the caller's position. The outermost call, at level 0, has nothing to
            // restore.
            if (this.eraseSearchPointer.nestLevel > 0) {
                this.eraseSearchPointer.nestLevel--;
                this.eraseSearchPointer.x = this.eraseSearch[this.eraseSearchPointer.nestLevel].x;
                this.eraseSearchPointer.y = this.eraseSearch[this.eraseSearchPointer.nestLevel].y;
            }
        }

        private Boolean CheckSearchPointer (int offsetX, int offsetY)
        {
            int index = this.GetIndexFromPointer (this.eraseSearchPointer.x + offsetX, this.eraseSearchPointer.y + offsetY);
            // A search value of 0 means the cell has not been visited by this erase.
            if (this.search[index] == 0) {
                return true;
            }
            
            return false;
        }
        
        private Boolean CheckSearchPanel (int offsetX, int offsetY)
        {
            int index = this.GetIndexFromPointer (this.eraseSearchPointer.x + offsetX, this.eraseSearchPointer.y + offsetY);
            
            if (this.eraseSearchPointer.panel == this.panel[index]) {
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Every surviving cell gets the number of erased cells at or below it in its column. For
        /// example, a column read top to bottom as A, erased, B, erased gives A 2 and B 1. Erased
        /// cells keep -1.
        /// </summary>
        private void CreateProcess ()
        {
            int index;
            for (int y = 0; y < this.height; y++) {
                for (int x = 0; x < this.width; x++) {
                    index = this.GetIndexFromPointer (x, y);
                    if (this.process[index] == 0) {
                        this.process[index] = this.GetEraseCount (x, y);
                    }
                }
            }
        }
        
        private int GetEraseCount (int x, int y)
        {
            int index;
            int eraseCount = 0;
            for (int yUp = y; yUp < this.height; yUp++) {
                index = this.GetIndexFromPointer (x, yUp);
                if (this.process[index] == -1) {
                    eraseCount ++;
                }
            }
            
            return eraseCount;
        }
        
        /// <summary>
        /// First clears erased cells to -1, then compacts each column toward the bottom row.
        /// </summary>
        private void PanelRefresh ()
        {
            int indexErase, indexBefore, indexAfter;
            for (int index = 0; index < this.length; index++) {
                if (this.process[index] == -1) {
                    this.panel[index] = -1;
                }
            }
            
            for (int x = 0; x < this.width; x ++) {
                // The next row to fill, starting at the bottom.
                int offset = this.height - 1;
                for (int yBefore = this.height - 1; yBefore >= 0; yBefore--) {
                    indexBefore = this.GetIndexFromPointer (x, yBefore);
                    indexAfter  = this.GetIndexFromPointer (x, offset);
                    // Each surviving panel is copied to the next free row. For example, a column
                    // top to bottom of 2, -1, 3 becomes -1, 2, 3.
                    if (this.panel[indexBefore] != -1) {
                        this.panel[indexAfter] = this.panel[indexBefore];
                        offset --;
                    }
                }
                
                // Every row above the last placed panel becomes empty.
                for (int yAfter = offset; yAfter >= 0; yAfter--) {
                    indexErase = this.GetIndexFromPointer (x, yAfter);
                    this.panel[indexErase] = -1;
                }
            }
        }
        
        private void PanelGenerate ()
        {
            for (int index = 0; index < this.length; index++) {
                if (this.panel[index] == -1) {
                    // Next(0, 4) yields 0–3. New panels are independent, so they can form fresh
                    // groups.
                    this.panel[index] = this.random.Next (0, 4);
                }
            }
        }

        private int GetIndexFromPointer (int x, int y)
        {
            return x + y * this.width;
        }
    }
}
