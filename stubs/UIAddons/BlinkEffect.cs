// Stand-in for UIAddons' BlinkEffect: while isBlinking, the Image on its object is switched off
// and on every half second; otherwise it stays shown.
using UnityEngine;
using UnityEngine.UI;

namespace UIAddons
{
    public class BlinkEffect : MonoBehaviour
    {
        public bool isBlinking;
        const float interval = 0.5f;
        float elapsed;

        void Update()
        {
            Image image = GetComponent<Image>();
            if (!isBlinking)
            {
                image.enabled = true;
                elapsed = 0;
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= interval)
            {
                elapsed -= interval;
                image.enabled = !image.enabled;
            }
        }
    }
}
