using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.VO;
using Jalriren.Cri;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Gacha
{
  /// <summary>
  /// The gachas' pages; a page's draw button draws on the server, then the draw effect and an
  /// introduction per result play under the fade cover.
  /// </summary>
  public class GachaScene : BaseScene
  {
    [SerializeField] private GachaScrollView _scrollView;
    [SerializeField] private GachaFadeCover _fadeCover;
    [SerializeField] private GameObject _drawEffectPrefab;
    [SerializeField] private GachaRewardIntroducer _rewardIntroducer;
    [SerializeField] private Button _nextButton;
    [SerializeField] private Button _skipButton;

    public CriSoundPlayer jingle;

    private IEnumerator _drawing;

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

    private IEnumerator Init(GachaListVO vo, int code)
    {
      var sprites = vo.gachas.Select(g => g.TabPath()).Concat(vo.gachas.SelectMany(g => g.slide_paths)).ToList();
      yield return sceneAssets.Load(sprites, typeof(Sprite));
      _scrollView.Init(vo.gachas, sceneAssets);
      _scrollView.SetButtonClickListener(OnClickDrawButton);
      _skipButton.SetListener(OnClickSkipButton);
      _scrollView.Show();
      StartCoroutine(_scrollView.ChangeDesignationPage(code));
      App.layer.modal.HideLoading();
    }

    private void OnClickDrawButton(GachaVO gacha, GachaButtonVO button)
    {
      App.layer.modal.ShowLoading();
      App.proxy.Post<GachaResultListVO>("gacha/draw", "code", gacha.code, "num", button.num)
        .Done(vo =>
        {
          _drawing = Draw(vo.results);
          StartCoroutine(_drawing);
        })
        .Catch(ShowError);
    }

    /// <summary>
    /// Covers the pages, plays the draw effect until Next ends it, introduces each result, then
    /// uncovers the pages.
    /// </summary>
    private IEnumerator Draw(List<GachaResultVO> results)
    {
      yield return RewardVO.LoadAssets(sceneAssets, results.Select(r => r.GetRewardForView()).ToList());
      yield return sceneAssets.Load(results.Where(r => r.reward.content_type == RewardType.Unit)
        .Select(r => RewardVO.UnitSpritePath(r.reward.code, r.reward.avatar_code)).ToList(), typeof(Sprite));
      App.layer.modal.HideLoading();
      var covered = false;
      _fadeCover.FadeOut(() => covered = true);
      yield return new WaitUntil(() => covered);

      _nextButton.SetActive(true);
      var drawEffect = AddPrefab<GachaDrawEffect>(_drawEffectPrefab);
      drawEffect.Init(results, OnClickJingle);
      drawEffect.Show(_nextButton);
      yield return drawEffect.Wait();
      Destroy(drawEffect.gameObject);

      _skipButton.SetActive(true);
      yield return _rewardIntroducer.Show(results, _nextButton, sceneAssets, this);
      EndDraw();
    }

    /// <summary>
    /// A press of Next sounds a tap; opening a single draw's card sounds its jingle.
    /// </summary>
    private void OnClickJingle(bool open)
    {
      jingle.Play(open ? 6 : 1);
    }

    private void OnClickSkipButton()
    {
      StopCoroutine(_drawing);
      _rewardIntroducer.OnSkip();
      EndDraw();
    }

    private void EndDraw()
    {
      _nextButton.SetActive(false);
      _skipButton.SetActive(false);
      _fadeCover.FadeIn(_fadeCover.Hide);
    }
  }
}
