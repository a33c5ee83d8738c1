// Replaces ShinyEffectForUGUI (Coffee.UIExtensions, the project's variant): no mesh effect, Play records that it played.
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class ShinyEffectForUGUI : BaseMeshEffect
    {
        public bool play = true;
        public float playTime = 1;
        public float waitTime = 2;

        public int playCount { get; private set; }
        public float lastPlayDuration { get; private set; }

        public void Play(float duration)
        {
            playCount++;
            lastPlayDuration = duration;
        }

        public override void ModifyMesh(VertexHelper vh) { }
    }
}
