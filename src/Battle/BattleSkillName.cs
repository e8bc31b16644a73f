/*
 * Shows a skill name during battle, either on an ally's card with that ally's face icon or as
 * plain text with the card hidden; Show and Hide switch the whole object on and off.
 */
using Core.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Battle
{

    public class BattleSkillName : MonoBehaviour
    {
        #region  field

        [SerializeField] GameObject card;
        [SerializeField] Image face;
        [SerializeField] Image frame;
        [SerializeField] Text skillName;

        #endregion

        #region function

        /// <summary>
        /// Finds the face sprite in sceneAssets by the unit's icon path, then turns the card on.
        /// </summary>
        public void SetData(AllyUnit unit, string skillName, SceneAssets sceneAssets, IconAssets iconAssets)
        {
            face.sprite = sceneAssets.Find<Sprite>(unit.face_icon_path);
            this.skillName.text = skillName;
            card.SetActive(true);
        }

        /// <summary>
        /// Text-only variant that hides the card and leaves the face sprite from any earlier call
        /// as it was.
        /// </summary>
        public void SetData(string str)
        {
            this.skillName.text = str;
            card.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        #endregion

    }

}
