/*
 * Fills three text labels with gold, silver and bronze amounts from a CurrencyVO, either as plain
 * values or as a cost checked against a current balance, and shows or hides the view by switching
 * its own GameObject on or off.
 */
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI ;

namespace Scenes.Unit
{
    public class UnitCustomCurrencyView : BaseScript
    {
       [SerializeField] private Text gold ;
       [SerializeField] private Text silver;
       [SerializeField] private Text bronze;
        
        public void Init(CurrencyVO vo)
        {
            gold.text = vo.gold.ToString() ;
            bronze.text = vo.bronze.ToString() ;
            silver.text = vo.silver.ToString() ;
        }
        /// <summary>
        /// Shows the required amounts; a label gets the 0xF13333FF color only when the current
        /// amount is below the required one (5 held, 8 needed), while an equal amount counts as
        /// enough.
        /// </summary>
        public void Init(CurrencyVO required,CurrencyVO current)
        {
            gold.text = required.gold.ToString() ;
            gold.color = current.gold < required.gold ? 0xF13333FFu.ToColor():0x323232FFu.ToColor();
            silver.text = required.silver.ToString() ;
            silver.color = current.silver < required.silver ? 0xF13333FFu.ToColor():0x323232FFu.ToColor();
            bronze.text = required.bronze.ToString() ;
            bronze.color = current.bronze < required.bronze ? 0xF13333FFu.ToColor():0x323232FFu.ToColor();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
