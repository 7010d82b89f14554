/*
 * Loads a bitmap font's glyph table from an XML file and draws or measures strings with it. The
 * constructor deserializes an array of FontElement records and indexes them by their key string.
 * Textures are added afterwards with SetTexture, and each glyph's textureId picks one by its
 * position in that list. GetTextWidth, GetTextHeight and Render all use the same per-character
 * lookup, so measurements match what is drawn, and characters with no entry are skipped by all
 * three. Render draws through the sprite effect of the GameCore singleton, tinted by the color set
 * with SetColor.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.Model;

using System.Xml.Serialization;

namespace VelvaDex
{
    public class FontDictionary
    {
        /// <summary>
        /// One glyph record as read from XML. vramX/vramY and sizeX/sizeY give its source rectangle
        /// in the texture, offsetX/offsetY place it relative to the pen position, and advanceX
        /// moves the pen for the next character.
        /// </summary>
        public class FontElement
        {
            public string key = "";
            public int textureId = 0;
            public int vramX = 0;
            public int vramY = 0;
            public int sizeX = 0;
            public int sizeY = 0;
            public int offsetX = 0;
            public int offsetY = 0;
            public int advanceX = 0;
            public int advanceY = 0;
        }
        
        private FontDictionary.FontElement[] fontElement;
        private Dictionary<string, FontElement> dictionaryFont;
        private List<Texture2D> listTexture2D;
        
        /// <summary>
        /// Tint applied to every glyph. It defaults to opaque white, so glyphs draw in their
        /// texture colors until SetColor is called.
        /// </summary>
        private Vector4 color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
    
        public FontDictionary (string filename)
        {
            XmlSerializer serializer = new XmlSerializer (typeof(FontDictionary.FontElement[]));
            System.IO.FileStream fs = new System.IO.FileStream (filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            fontElement = (FontDictionary.FontElement[])serializer.Deserialize (fs);
            fs.Close ();
            
            this.dictionaryFont = new Dictionary<string, FontElement>();
            foreach(FontElement fe in this.fontElement)
            {
                // An empty key is stored as a single space so that space characters in text find
                // this glyph. Dictionary.Add throws on a duplicate key, so the file must not hold
                // two glyphs with the same key, counting this mapping.
                if (fe.key == "")
                {
                    fe.key = " ";
                }
                this.dictionaryFont.Add(fe.key, fe);
            }
            
            this.listTexture2D = new List<Texture2D>();
        }
        /// <summary>
        /// Appends rather than replaces. The first texture added is textureId 0, the second is 1,
        /// and so on, so textures must be added in the order the XML ids expect.
        /// </summary>
        public void SetTexture(Texture2D texture)
        {
            this.listTexture2D.Add(texture);
        }
        public void SetColor(float r, float g, float b, float a)
        {
            color.X = r;
            color.Y = g;
            color.Z = b;
            color.W = a;
        }
        /// <summary>
        /// Sums advanceX over the known characters; for example, advances of 20 and 18 for "AB"
        /// give 38. An empty string gives 0.
        /// </summary>
        public int GetTextWidth(string text)
        {
            FontElement fe;
            int width = 0;
            for (int i=0; i<text.Length; i++)
            {
                if (this.dictionaryFont.TryGetValue(text[i].ToString(), out fe))
                {
                    width = width + fe.advanceX;
                }
            }
            return width;
        }
        /// <summary>
        /// Height is the largest offsetY + sizeY among the glyphs, measured from the y passed to
        /// Render; a glyph with offsetY 4 and sizeY 20 counts as 24. An empty string gives 0.
        /// </summary>
        public int GetTextHeight(string text)
        {
            FontElement fe;
            int height = 0;
            int tempHeight;
            for (int i=0; i<text.Length; i++)
            {
                if (this.dictionaryFont.TryGetValue(text[i].ToString(), out fe))
                {
                    tempHeight = fe.offsetY + fe.sizeY;
                    if (height < tempHeight)
                    {
                        height = tempHeight;
                    }
                }
            }
            return height;
        }
        public void Render (float x, float y, string text)
        {
            GameCore gameCore = GameCore.GetInstance();
            gameCore.effectSprite2D.Begin();
            
            float px0, py0, px1, py1;
            float vx0, vy0, vx1, vy1;
            
            FontElement fe;
            for (int i=0; i<text.Length; i++)
            {
                if (this.dictionaryFont.TryGetValue(text[i].ToString(), out fe))
                {
                    px0 = x + fe.offsetX;
                    py0 = y + fe.offsetY;
                    px1 = px0 + fe.sizeX;
                    py1 = py0 + fe.sizeY;
                    
                    vx0 = fe.vramX;
                    vy0 = fe.vramY;
                    vx1 = vx0 + fe.sizeX;
                    vy1 = vy0 + fe.sizeY;

                    // The screen rectangle is the pen position shifted by the glyph offset. The
                    // source rectangle is the glyph's area in its texture. Both span sizeX by
                    // sizeY.
                    gameCore.effectSprite2D.Render(
                        EffectSprite2D.BlendMode.Normal,
                        this.listTexture2D[fe.textureId],
                        px0, py0, px1, py1,
                        vx0, vy0, vx1, vy1,
                        color.X, color.Y, color.Z, color.W);

                    // Only x advances and y stays fixed, so each string draws on a single line.
                    x += fe.advanceX;
                }
            }
            
            gameCore.effectSprite2D.End();
        }
    }
}
