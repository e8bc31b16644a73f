using System.Collections;
using System.Linq;
using Core;
using Core.VO;
using Jalriren.Cri;
using UnityEngine;

namespace Scenes.Gacha
{
    public class GachaScene : BaseScene
    {
        [SerializeField] GachaScrollView scrollView;

        public CriSoundPlayer jingle;

        /// <summary>
        /// Opens the gachas at the page with the code.
        /// </summary>
        public static void LoadDesignationPage(int code)
        {
            App.layer.modal.ShowLoading();
            App.proxy.Post<GachaListVO>("gacha/list")
                .Done(vo => LoadScene("Gacha", baseScene =>
                {
                    var scene = baseScene as GachaScene;
                    scene.StartCoroutine(scene.Init(vo, code));
                }, SceneMode.RemoveAllScenes))
                .Catch(ShowError);
        }

        IEnumerator Init(GachaListVO vo, int code)
        {
            var sprites = vo.gachas.Select(g => g.TabPath()).Concat(vo.gachas.SelectMany(g => g.slide_paths)).ToList();
            yield return sceneAssets.Load(sprites, typeof(Sprite));
            scrollView.Init(vo.gachas, sceneAssets);
            scrollView.Show();
            StartCoroutine(scrollView.ChangeDesignationPage(code));
            App.layer.modal.HideLoading();
        }
    }
}
