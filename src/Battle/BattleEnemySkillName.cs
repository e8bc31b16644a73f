/*
 * A UI panel showing an enemy's face icon and attack label, filled by SetData and toggled with
 * Show and Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using Core.Battle;

namespace Scenes.Battle
{
	public class BattleEnemySkillName : MonoBehaviour
	{
		[SerializeField]
		Image face;
		[SerializeField]
		Text skillName;
		public void SetData(EnemyUnit unit, SceneAssets assets)
		{
			// The icon is looked up in the scene assets by the unit's path.
			face.sprite = assets.Find<Sprite>(unit.face_icon_path);
			skillName.text = unit.name + "の攻撃";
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
