/*
 * Holds the game's shared state as a process-wide singleton: the graphics context and letterboxed
 * viewport, per-step input, shader effects, asset stores, fonts, task objects and save storage.
 * Initialize must run before anything reads these fields, since they start null. Terminate tears
 * down the assets and effects. Update runs a fixed 16 ms logic step, repeating it when frames fall
 * behind and sleeping when they run early, while Render hands drawing to the task manager.
 * GetPointer maps touch input into the 960x544 virtual space.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.Model;
using Sce.PlayStation.HighLevel.Sound;

namespace VelvaDex
{
    public class GameCore
    {
        public GraphicsContext graphics;
        public ImageRect viewport;
        public GamePadData gamePadData;
        public List<TouchData> touchDataList;

        /// <summary>
        /// Logical resolution. The viewport keeps this aspect ratio, and GetPointer reports
        /// coordinates in this space.
        /// </summary>
        public const int virtualScreenWidth = 960;
        public const int virtualScreenHeight = 544;
        /// <summary>
        /// Length of one logic step, in milliseconds of System.Environment.TickCount.
        /// </summary>
        private const int tickPerFrame = 16;

        /// <summary>
        /// Tick counts bracketing the last measured interval. When both are zero, timing has not
        /// started, and GetProcessTime treats the call as the first frame.
        /// </summary>
        private int tickBefore = 0;
        private int tickCurrent = 0;

        public Pointer pointer = new Pointer();

        public EffectColor2D effectColor2D = null;
        public EffectSprite2D effectSprite2D = null;
        public BasicProgram effectConstant = null;

        public AssetTexture2D assetTexture2D = null;
        public AssetModel assetModel = null;
        public AssetSound assetSound = null;
        public AssetBgm assetBgm = null;

        public UserInterfaceSet uiTitle = null;
        public CameraMotion cameraMotion = null;

        public TaskAssetCreate taskAssetCreate = null;
        public TaskTitle taskTitle = null;
        public TaskMusicPuzzle taskMusicPuzzle = null;
        public TaskManager taskManager = null;

        public FontDictionary fontDictionary = null;
        public FontDictionary fontDictionaryUi = null;
        public Dictionary<string, FontDictionary> fontSet = null;

        public GameObjectSet gameObjectSet = null;
        public Storage storage = null;

        private GameCore()
        {
        }

        public void Initialize(GraphicsContext graphics)
        {
            this.graphics = graphics;
            
            // Fits the 960:544 aspect ratio into the screen, first trying full width and centring
            // vertically. On a 1024x768 screen the height is 1024*544/960 = 580 (integer
            // division), and Y = (768-580)/2 = 94.
            this.viewport.Width = graphics.Screen.Rectangle.Width;
            this.viewport.Height = graphics.Screen.Rectangle.Width * virtualScreenHeight / virtualScreenWidth;
            this.viewport.X = 0;
            this.viewport.Y = (graphics.Screen.Rectangle.Height - this.viewport.Height) / 2;
            // The full-width fit is too tall, so use full height and centre horizontally instead.
            // On 854x480 the first try gives 483 rows, so width becomes 480*960/544 = 847 and X =
            // (854-847)/2 = 3.
            if (this.viewport.Height > graphics.Screen.Rectangle.Height)
            {
                this.viewport.Width = graphics.Screen.Rectangle.Height * virtualScreenWidth / virtualScreenHeight;
                this.viewport.Height = graphics.Screen.Rectangle.Height;
                this.viewport.X = (graphics.Screen.Rectangle.Width - this.viewport.Width) / 2;
                this.viewport.Y = 0;
            }

            this.effectColor2D = new EffectColor2D();
            this.effectSprite2D = new EffectSprite2D();
            this.effectConstant = new BasicProgram ("/Application/shaders/EffectConstant.cgx", null, null);

            this.assetTexture2D = new AssetTexture2D();
            this.assetModel = new AssetModel();
            this.assetSound = new AssetSound();
            this.assetBgm = new AssetBgm();

            this.cameraMotion = new CameraMotion("/Application/resources/scene/background.xml");
            this.uiTitle = null;

            // The effects and asset stores are constructed above and initialized here. The sprite
            // effect must be ready before any FontDictionary.Render or effect Draw call uses it.
            this.assetTexture2D.Initialize();
            this.assetModel.Initialize();
            this.assetSound.Initialize();
            this.assetBgm.Initialize();
            this.effectColor2D.Initialize(graphics, "/Application/shaders/EffectColor2D.cgx");
            this.effectSprite2D.Initialize(graphics, "/Application/shaders/EffectSprite2D.cgx");

            Texture2D fontTexture = new Texture2D ("/Application/resources/font/font_00.png", false);
            this.fontDictionary = new FontDictionary ("/Application/resources/font/font.xml");
            this.fontDictionary.SetTexture (fontTexture);

            fontTexture = new Texture2D ("/Application/resources/font/font_ui_00.png", false);
            this.fontDictionaryUi = new FontDictionary ("/Application/resources/font/font_ui.xml");
            this.fontDictionaryUi.SetTexture (fontTexture);

            // Fonts can also be looked up by name. Both entries refer to the same objects as the
            // fontDictionary fields.
            this.fontSet = new Dictionary<string, FontDictionary> ();
            this.fontSet.Add ("default", this.fontDictionary);
            this.fontSet.Add ("ui", this.fontDictionaryUi);

            this.taskAssetCreate = new TaskAssetCreate();
            this.taskTitle = new TaskTitle();
            this.taskMusicPuzzle = new TaskMusicPuzzle();
            this.taskManager = new TaskManager(this.taskAssetCreate, 30);

            this.gameObjectSet = new GameObjectSet();
            this.storage = new Storage (tickPerFrame);
            this.storage.SetData (8, 0);
            this.storage.Read ();
        }

        /// <summary>
        /// Calls Terminate on the asset stores and effects and disposes the constant shader
        /// program, then drops the references. Update and Render use taskManager, so Initialize
        /// must run again before either is called.
        /// </summary>
        public void Terminate()
        {
            this.assetTexture2D.Terminate();
            this.assetModel.Terminate();
            this.assetSound.Terminate();
            this.assetBgm.Terminate();
            this.effectColor2D.Terminate();
            this.effectSprite2D.Terminate();
            this.effectConstant.Dispose();

            this.effectColor2D = null;
            this.effectSprite2D = null;
            this.effectConstant = null;

            this.assetTexture2D = null;
            this.assetModel = null;
            this.assetSound = null;
            this.assetBgm = null;

            this.taskManager = null;
            this.taskAssetCreate = null;
            this.taskTitle = null;
            this.taskMusicPuzzle = null;

            this.gameObjectSet = null;
            this.storage = null;
        }

        /// <summary>
        /// Runs as many fixed steps as GetProcessTime reports. Before the last step the tick
        /// baseline is reset to now, so the next frame measures from that point and the remainder
        /// of the integer division is not carried forward. For example, 50 ms since the last frame
        /// gives 50/16 = 3 steps, and the 2 ms remainder is dropped.
        /// </summary>
        public void Update()
        {
            int processTime = GetProcessTime ();
            
            for (int i=0; i<processTime; i++)
            {
                if (i == (processTime - 1))
                {
                    ResetProcessTime();
                }
                _Update();
            }
        }
        
        public void Render()
        {
            this.taskManager.Render();
        }
        
        public void SetViewport(GraphicsContext graphics)
        {
            graphics.SetViewport(viewport);
        }

        /// <summary>
        /// Converts touch coordinates in the range -0.5..0.5 of the screen into viewport pixels,
        /// clamps them to the viewport, then scales them to the 960x544 virtual space.
        /// </summary>
        public void GetPointer(float touchX, float touchY, out int pointerX, out int pointerY)
        {
            pointerX = (int)((touchX + 0.5f) * graphics.Screen.Rectangle.Width) - viewport.X;
            pointerY = (int)((touchY + 0.5f) * graphics.Screen.Rectangle.Height) - viewport.Y;

            if (pointerX < 0)
            {
                pointerX = 0;
            }
            if (pointerX > viewport.Width-1)
            {
                pointerX = viewport.Width-1;
            }

            if (pointerY < 0)
            {
                pointerY = 0;
            }
            if (pointerY > viewport.Height-1)
            {
                pointerY = viewport.Height-1;
            }
            
            // Example on a full 960x544 viewport: a touch at (0, 0) maps to (480, 272). The clamp
            // keeps values at most Width-1 and Height-1 before scaling, so results stay below 960
            // and 544.
            pointerX = pointerX * virtualScreenWidth / viewport.Width;
            pointerY = pointerY * virtualScreenHeight / viewport.Height;
        }

        /// <summary>
        /// Zeroing both counters makes the next GetProcessTime restart timing and return a single
        /// step.
        /// </summary>
        public void ClearProcessTime()
        {
            tickBefore = 0;
            tickCurrent = 0;
        }
        private void ResetProcessTime()
        {
            tickBefore = System.Environment.TickCount;
            tickCurrent = tickBefore;
        }
        /// <summary>
        /// Returns how many 16 ms steps to run this frame, always at least 1. A frame longer than
        /// 16 ms yields the whole number of elapsed steps (40 ms gives 2). A shorter frame sleeps
        /// for the remainder (10 ms sleeps 6 ms) and yields 1.
        /// </summary>
        private int GetProcessTime()
        {
            int processTime;
            
            if (tickBefore == 0 && tickCurrent == 0)
            {
                ResetProcessTime();
                
                processTime = 1;
            }
            else
            {
                // tickCurrent still holds the tick stored by the last ResetProcessTime, so the
                // difference covers the time since then.
                tickBefore = tickCurrent;
                tickCurrent = System.Environment.TickCount;
                int tickDifference = tickCurrent - tickBefore;
                int tickSleep = tickPerFrame - tickDifference;
                
                if (tickDifference > tickPerFrame)
                {
                    processTime = tickDifference / tickPerFrame;
                }
                else
                {
                    if (tickSleep > 0)
                    {
                        System.Threading.Thread.Sleep(tickSleep);
                    }
                    
                    processTime = 1;
                }
            }
            
            return processTime;
        }

        /// <summary>
        /// One logic step. Gamepad and touch input are polled afresh on every step, before the
        /// pointer and the task manager update.
        /// </summary>
        private void _Update()
        {
            this.gamePadData = GamePad.GetData (0);
            this.touchDataList = Touch.GetData (0);
            this.pointer.Update();
            
            TaskManagerReturnVal tmRet = this.taskManager.Update();
            if (tmRet == TaskManagerReturnVal.Exit)
            {
            }
        }

        /// <summary>
        /// Created when the type is initialized. The private constructor makes this the only
        /// instance, and its fields stay null until Initialize is called.
        /// </summary>
        private static GameCore singleton = new GameCore();
        public static GameCore GetInstance()
        {
            return singleton;
        }
    }
}
