using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Home
{
    /// <summary>
    /// One day of a login bonus board: the reward, and the stamp once received.
    /// </summary>
    public class LoginBonusRewardCell : BaseScript
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text day;
        [SerializeField]
        private GameObject stamp;

        Animator Anim
        {
            get { return GetComponent<Animator>(); }
        }

        public void Init(int day, Sprite icon, bool received)
        {
            this.day.text = day.ToString();
            this.icon.sprite = icon;
            stamp.SetActive(received);
        }

        public void PressStamp()
        {
            stamp.SetActive(true);
            Anim.Play("Stamp");
        }
    }
}
