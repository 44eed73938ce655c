/*
 * Holds tire effect state: the last marks renderer and particle emitter used, with -1 meaning no
 * mark index or particle time yet.
 */
using UnityEngine;

namespace EVP
{
    public class TireFxData
    {
        public TireMarksRenderer    lastRenderer;
        public int                  lastMarksIndex = -1;
        public float                marksDelta;
        public TireParticleEmitter  lastEmitter;
        public float                lastParticleTime = -1f;
        public float                slipTime;
    }
}
