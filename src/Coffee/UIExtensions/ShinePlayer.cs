/*
 * Replays a ShinyEffectForUGUI on the same GameObject in a loop. A coroutine waits playTime plus
 * waitTime, then plays the effect again. It keeps looping while the effect's play flag is true.
 */
using UnityEngine;
using System.Collections;
namespace Coffee.UIExtensions
{
    /// <summary>
    /// Shine player.
    /// </summary>
    public class ShinePlayer : MonoBehaviour
    {
        ShinyEffectForUGUI shinyEffectForUGUI;
        Coroutine coroutine;

        void Start()
        {
            shinyEffectForUGUI = GetComponent<ShinyEffectForUGUI>();
            coroutine = StartCoroutine(player());

        }

        private void Update()
        {
        }


        IEnumerator player()
        {
            // The wait is built once, so later changes to playTime or waitTime only apply after
            // restart.
            var wfs = new WaitForSeconds(shinyEffectForUGUI.playTime + shinyEffectForUGUI.waitTime);
            // The play flag is checked before each wait; once it is false the loop ends for good
            // until restart is called.
            while (shinyEffectForUGUI.play)
            {
                yield return wfs;
                shinyEffectForUGUI.Play(shinyEffectForUGUI.playTime);
            }
        }


        void OnDestroy()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }

        /// <summary>
        /// Stopping the old coroutine first keeps a single loop running.
        /// </summary>
        public void restart()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(player());
        }
    }
}
