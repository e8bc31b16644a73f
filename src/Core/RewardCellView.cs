/*
 * Builds a reward cell in two steps: Init sets the icon and hides every extra, then the Show
 * methods turn on only the extras a screen needs.
 */
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    /// <summary>
    /// The icon of a reward, with its background, frame and count shown on demand.
    /// </summary>
    public class RewardCellView : BaseScript
    {
        [SerializeField] Image icon;
        [SerializeField] GameObject bg;
        [SerializeField] GameObject frame;
        [SerializeField] Text number;

        public void Init(RewardVO vo, Sprite icon)
        {
            this.icon.sprite = icon;
            // Each Init hides the extras, so a reused cell starts bare.
            bg.SetActive(false);
            frame.SetActive(false);
            number.SetActive(false);
        }

        public void Show()
        {
            // Turns on the cell's own GameObject; the background, frame and number keep their
            // state.
            SetActive(true);
        }

        public void ShowBg()
        {
            bg.SetActive(true);
        }

        public void ShowFrame()
        {
            frame.SetActive(true);
        }

        public void ShowNumber(int num, bool withMark)
        {
            // With the mark, 3 shows as ×3; without it, it shows as just 3.
            number.text = withMark ? "×" + num : num.ToString();
            number.SetActive(true);
        }
    }
}
