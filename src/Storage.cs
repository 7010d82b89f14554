using System;
using System.IO;

namespace VelvaDex
{
    /// <summary>
    /// Save data: a fixed number of ints kept in /Documents/save.dat.
    /// </summary>
    public class Storage
    {
        private string fileName = "/Documents/save.dat";
        private int[] data = null;

        public Storage (int count)
        {
            this.data = new int[count];
        }

        public void SetData (int index, int value)
        {
            this.data[index] = value;
        }

        public int GetData (int index)
        {
            return this.data[index];
        }

        /// <summary>
        /// Keeps the current values when no file has been written yet.
        /// </summary>
        public void Read ()
        {
            if (File.Exists (this.fileName)) {
                byte[] bytes = File.ReadAllBytes (this.fileName);
                Buffer.BlockCopy (bytes, 0, this.data, 0, Math.Min (bytes.Length, this.data.Length * sizeof (int)));
            }
        }

        public void Write ()
        {
            byte[] bytes = new byte[this.data.Length * sizeof (int)];
            Buffer.BlockCopy (this.data, 0, bytes, 0, bytes.Length);
            File.WriteAllBytes (this.fileName, bytes);
        }
    }
}
