/*
 * On each left click, restarts animationName1 on character1 from its first frame and plays
 * animationName2 on character2 deathTime seconds later. Every frame it also forces the global time
 * scale to the inspector value.
 */
using UnityEngine;
using Camelot.Entities;
using Camelot.Api;

  namespace Camelot.Controls {
    public class AnimationTester : MonoBehaviour {
        public float timeScale = 1f;
        public float deathTime = 0.5f;

        public Animator character1;
        public string animationName1;

        public Animator character2;
        public string animationName2;

        private void Update() {
            Time.timeScale = timeScale;
            if (Input.GetMouseButtonDown(0)) {
                if (character1) {
                    character1.Play(animationName1, -1, 0f);
                }
                if (character2) {
                    Invoke("Character2Play", deathTime);
                }
            }
        }

        private void Character2Play() {
            character2.Play(animationName2, -1, 0f);
        }
    
    }
}
