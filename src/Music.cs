/*
 * Plays one background track and derives rhythm and section data from its playback position.
 * Create loads the track and sets the tempo, the song length, a table of section start times in
 * seconds and a table of measures where the colour changes. Create must come before every other
 * call. Update must run each frame to refresh the position within a two-beat cycle and the current
 * measure, which IsBeat, GetBeat, GetColor and GetRate then read. GetActor and SetCamera read the
 * player time directly. Dispose nulls bgmPlayer, so any later call except Create throws.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

namespace VelvaDex
{
    public class Music
    {
        private GameCore gameCore   = GameCore.GetInstance ();
        
        /// <summary>
        /// Millisecond offset subtracted from the playback time before the beat arithmetic.
        /// </summary>
        private float adjustTick    = 0;
        /// <summary>
        /// Length of one beat in milliseconds.
        /// </summary>
        private float beatTick      = 0;
        /// <summary>
        /// Position in milliseconds within the current two-beat cycle.
        /// </summary>
        private float currentTick   = 0;
        
        private float bpm           = 0;
        private float duration      = 0;
        /// <summary>
        /// Section start times in seconds. The last entry is the end of the song and starts no
        /// section.
        /// </summary>
        private float[] timeTable   = null;
        
        private Bgm bgmMusic        = null;
        private BgmPlayer bgmPlayer = null;
        private int measure         = 0;
        private int color           = 0;
        private int colorMeasure    = 0;
        
        /// <summary>
        /// Measure numbers at which the colour changes. Entry i begins colour i % 4, which lasts
        /// until entry i+1.
        /// </summary>
        private int[] colorTable    = null;
        
        public Music ()
        {
        }

        public void Create (int musicNo)
        {
            // Only index 0 exists, so any other musicNo throws an IndexOutOfRangeException.
            string[] musicList =
            	    {
            	        "music1.mp3",
                    };
                    
                    bgmMusic  = gameCore.assetBgm.GetAsset (musicList[musicNo]); 
                    bgmPlayer = bgmMusic.CreatePlayer ();
                    
                    // Subtracted from every section time except the first entry, and from the
                    // duration.
                    float adjust   = 1.481f;
                    bpm      = 162.0f;
                    duration = 177.228f - adjust;
                    // At 162 BPM, 60/162 seconds gives about 370.37 ms per beat.
                    beatTick = 1000.0f * (60.0f / this.bpm);

                    timeTable  = new float[]
                    {
                        0.0f,
                        16.296f - adjust,
                        28.148f - adjust,
                        40.000f - adjust,
                        51.852f - adjust,
                        63.704f - adjust,
                        75.556f - adjust,
                        87.407f - adjust,
                        99.259f - adjust,
                        111.111f - adjust,
                        122.963f - adjust,
                        134.815f - adjust,
                        146.667f - adjust,
                        158.519f - adjust,
                        177.228f - adjust,
                    };
                    
                    colorTable = new int[]
                    {
                         0,  1,  2,  6, 10,
                        14, 18, 26, 34, 42,
                        50, 58, 62, 66, 70,
                        73, 74, 82, 90, 94,
                        98, 102, 105, 106, 112,
                        120
                    };
                    
                    currentTick   = 0;
                    measure       = 0;
                    color         = 0;
                    // Length of the first colour span: colorTable[1] - colorTable[0] = 1 measure.
                    colorMeasure  = this.colorTable[1] - this.colorTable[0];
        }

        public void Dispose ()
        {
            this.bgmPlayer.Dispose ();
            this.bgmPlayer = null;
            
            beatTick      = 0;
            currentTick   = 0;
            measure       = 0;
        }

        public void Update ()
        {
            float time;

            if (this.bgmPlayer.Status == BgmStatus.Stopped) {
                time = 0.0f;
            } else {
                // The player time is scaled by 1000 to milliseconds so it matches beatTick.
                time = (float)this.bgmPlayer.Time * 1000.0f;
            }

            // The result wraps every two beats (about 740.74 ms). For example, 1000 ms gives 1000
            // % 740.74 ≈ 259.26.
            this.currentTick = (time - this.adjustTick) % (this.beatTick * 2);
            // Whole beats divided by 4 gives the measure. For example, 5000 ms gives 13 beats,
            // which is measure 3.
            this.measure     = (int)((time - this.adjustTick) / this.beatTick) / 4;
            
            this.SwitchColor ();
        }

        public void Play ()
        {
            this.bgmPlayer.Loop = false;
            this.bgmPlayer.Volume = 1.0f;
            this.bgmPlayer.Play ();
        }

        public void Stop ()
        {
            this.bgmPlayer.Stop ();
        }

        public Boolean IsFinish ()
        {
            if (this.bgmPlayer.Status == BgmStatus.Stopped) {
                return true;
            }

            return false;
        }
        
        public Boolean IsBeat ()
        {
            // The tolerance is a quarter of a beat, about 92.6 ms, on each side of a beat.
            float tp = beatTick / 4.0f;
            
            // The three windows cover the start of the cycle, the middle beat, and the end of the
            // cycle just before it wraps. For example, currentTick 300 lies in the 277.8–462.96
            // window, so the answer is true.
            if (this.InRange (this.currentTick, 0, tp) ||
                this.InRange (this.currentTick, this.beatTick - tp, this.beatTick + tp) ||
                this.InRange (this.currentTick, this.beatTick * 2 - tp, this.beatTick * 2)) {
                return true;
            }

            return false;
        }

        public float GetBeat ()
        {
            // One sine period spans two beats. The value is +1 at half a beat and -1 at one and a
            // half beats.
            float time = this.currentTick / (this.beatTick * 2);
            return (float)Math.Sin (time * Math.PI * 2);
        }

        public float GetTime ()
        {
            float result;
            // A stopped player counts as the end and returns 1. This includes a player that has
            // not been started.
            if (this.bgmPlayer.Status == BgmStatus.Stopped) {
                result = 1;
            } else {
                // Fraction of the song played, clamped to the range 0–1.
                result = (float)(this.bgmPlayer.Time / this.duration);
                result = FMath.Clamp (result, 0, 1);
            }
            return result;
        }
        
        public int GetColor ()
        {
            return this.color;
        }
        
        /// <summary>
        /// Returns a percentage: 100 unless the panel matches the current colour. Shorter colour
        /// spans pay more: 1 measure pays 250, 2 pays 175, 3 or 4 pay 150, and longer spans pay
        /// 125.
        /// </summary>
        public int GetRate (int panel)
        {
            int point;
            if (this.colorMeasure == 1) {
                point = 250;
            } else if (this.colorMeasure == 2) {
                point = 175;
            } else if (this.colorMeasure == 3 || this.colorMeasure == 4) {
                point = 150;
            } else {
                point = 125;
            }
            
            if (this.color == panel) {
                return point;
            }
            
            return 100;
        }

        public int GetActor ()
        {
            float time;

            if (this.bgmPlayer.Status == BgmStatus.Stopped) {
                // When stopped, the end time is used, so the result is that of the final section.
                time = this.timeTable[this.timeTable.Length - 1];
            } else {
                time = (float)this.bgmPlayer.Time;
            }
                
            // Scans from the end for the last start time not after the current time, then cycles
            // the section index through 0–5. For example, 30 s lies between 26.667 and 38.519, so
            // i is 2 and the result is 2. The end entry maps to the section before it.
            for (int i = this.timeTable.Length - 1; i >= 0; i--) {
                if (time >= this.timeTable[i]) {
                    if (i == this.timeTable.Length - 1) {
                        return (i - 1) % 6;
                    }
                    return (i) % 6;
                }
            }
            
            // Reached only when the time is below timeTable[0], which means a negative time.
            return 0;
        }

        public void SetCamera (CameraMotion cameraMotion)
        {
            float time;

            if (this.bgmPlayer.Status == BgmStatus.Stopped) {
                time = this.timeTable[this.timeTable.Length - 1];
            } else {
                time = (float)this.bgmPlayer.Time;
            }
            
            int   cameraId     = 0;
            float cameraOffset = 1.0f;
            SwitchCamera (time, out cameraId, out cameraOffset);
            // The section index wraps by the number of available camera motions.
            cameraId = cameraId % cameraMotion.GetCameraCount ();
            cameraMotion.SetState (cameraId, cameraOffset);
        }
        
        private Boolean InRange (float param, float min, float max)
        {
            if (min <= param && param <= max) {
                return true;
            }
            return false;
        }
         
        private void SwitchColor ()
        {
            // The scan starts at Length - 2 because a match also reads colorTable[i + 1]. For
            // example, measure 8 fails at entry 10 and matches entry 6 at i = 3, giving colour 3
            // and a span of 4 measures.
            for (int i = this.colorTable.Length - 2; i >= 0; i--) {
                if (this.measure >= this.colorTable[i]) {
                    this.color = i % 4;
                    this.colorMeasure = this.colorTable[i + 1] - this.colorTable[i];
                    return;
                }
            }
            // Reached only for a negative measure.
            this.color = 0;
            this.colorMeasure = 0;
        }
        
        private void SwitchCamera (float time, out int cameraId, out float cameraOffset)
        {
            for (int i = this.timeTable.Length - 1; i >= 0; i--) {
                if (time >= this.timeTable[i]) {
                    if (i == this.timeTable.Length - 1) {
                        cameraId     = i - 1;
                        cameraOffset = 1;
                    } else {
                        cameraId     = i;
                        // Fraction 0–1 through the current section. For example, 20 s in the
                        // section from 14.815 to 26.667 gives (20 - 14.815) / 11.852 ≈ 0.437.
                        cameraOffset = (time - this.timeTable[cameraId]) / (this.timeTable[cameraId + 1]  - this.timeTable[cameraId]);
                    }
                 
                    return;
                }
            }
            // Only times before the first entry reach this line, and then the offset is negative.
            cameraId     = 0;
            cameraOffset = (time - this.timeTable[cameraId]) / (this.timeTable[cameraId + 1]  - this.timeTable[cameraId]);
        }
    }
}
