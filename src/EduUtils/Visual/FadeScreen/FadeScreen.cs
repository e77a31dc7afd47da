using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Visual.FadeScreen
{
    /// <summary>
    /// A full-screen cover in the given sorting layer. FadeInOut covers the screen, then uncovers
    /// it, raising FadeEvent once per state: FADE_IN and VISIBLE when covered, FADE_OUT when
    /// uncovering starts, INVISIBLE at the end.
    /// </summary>
    public class FadeScreen : MonoBehaviour
    {
        public event UnityAction<FadeScreen, FadeState> FadeEvent;

        private SpriteRenderer cover;

        public static FadeScreen CreateFadeScreen(FadeState initial, string layerName = "fadeScreen")
        {
            GameObject holder = new GameObject("FadeScreen");
            Camera cam = Camera.main;
            if (cam != null)
            {
                holder.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, 0f);
            }

            FadeScreen fadeScreen = holder.AddComponent<FadeScreen>();
            fadeScreen.cover = holder.AddComponent<SpriteRenderer>();
            fadeScreen.cover.sortingLayerName = layerName;
            fadeScreen.cover.color = new Color(0f, 0f, 0f, initial == FadeState.INVISIBLE ? 0f : 1f);
            return fadeScreen;
        }

        public void FadeInOut()
        {
            FadeInOut(0.7f, 0.5f);
        }

        public void FadeInOut(float fadeIn, float fadeOut)
        {
            cover.DOKill();
            cover.DOFade(1f, fadeIn).SetEase(Ease.Linear).OnComplete(() =>
            {
                FadeEvent?.Invoke(this, FadeState.FADE_IN);
                FadeEvent?.Invoke(this, FadeState.VISIBLE);
                FadeEvent?.Invoke(this, FadeState.FADE_OUT);
                cover.DOFade(0f, fadeOut).SetEase(Ease.Linear).OnComplete(() =>
                {
                    FadeEvent?.Invoke(this, FadeState.INVISIBLE);
                });
            });
        }
    }
}
