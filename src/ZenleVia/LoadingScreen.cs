using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZenleVia
{
    /// <summary>
    /// Stays active under SceneLoader so it can be found; only its panel shows and hides.
    /// </summary>
    public class LoadingScreen : MonoBehaviour
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private TMP_Text tipText;
        [SerializeField] private Image progressFill;
        [SerializeField] private TipsSO tips;

        public void Show()
        {
            panel.SetActive(true);
            tipText.text = tips.GetRandomTip();
        }

        public void Hide()
        {
            panel.SetActive(false);
        }

        public void SetProgress(float progress)
        {
            progressFill.fillAmount = progress;
        }
    }
}
