/*
 * Writes the three amounts of a currency value object into serialized UI text labels, and shows or
 * hides the view by switching its game object on or off.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;
using Core.VO;

namespace Scenes.Weapon
{
    public class WeaponEnhanceCurrencyView : BaseScript
    {
        [SerializeField]
        private Text gold;
        [SerializeField]
        private Text silver;
        [SerializeField]
        private Text bronze;

        /// <summary>
        /// Each amount is shown with plain ToString, so labels get raw numbers with no separators
        /// or formatting.
        /// </summary>
        public void Init(CurrencyVO vo)
        {
            this.gold.text = vo.gold.ToString();
            this.bronze.text = vo.bronze.ToString();
            this.silver.text = vo.silver.ToString();
        }

        /// <summary>
        /// 표시.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 숨김.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
