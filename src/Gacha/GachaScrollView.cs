/*
 * Shows one page per gacha entry in a toggle-driven scroll view, with each toggle's tab image
 * taken from scene assets and tinted by whether it is on. Init clears and rebuilds the pages, then
 * sets isCreatedPages, which ChangeDesignationPage waits on before jumping to the page whose entry
 * code matches. Show and SetButtonClickListener forward to each page returned by GetAllPages.
 */
using Core;
using Core.VO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Gacha
{
  public class GachaScrollView : ToggledScrollView<GachaPage>
  {
    private List<GachaVO> _vos;
    private SceneAssets _sceneAssets;
    public bool isCreatedPages = false;

    public void Init(List<GachaVO> vos, SceneAssets sceneAssets)
    {
      isCreatedPages = false;
      _vos = vos;
      _sceneAssets = sceneAssets;
      ClearPages();
      CreatePages(vos, sceneAssets);
      onToggleValueChange += SetToggleImageColor;
    }

    public void Show()
    {
      GetAllPages().ForEach(page =>
      {
        page.StartSlideShow();
      });
    }

    public override void Dispose()
    {
      base.Dispose();
    }

    private void CreatePages(List<GachaVO> gachaVOs, SceneAssets sceneAssets)
    {
      Debug.LogWarning("CreatePage, " + gachaVOs.Count);
      for (var i = 0; i < gachaVOs.Count; i++)
      {
        var page = CreatePage(i);
        page.Init(gachaVOs[i], sceneAssets);
      }
      isCreatedPages = true;
    }

    /// <summary>
    /// The index reads into the list given to Init, so it must fall within that list; the tint is
    /// applied at once so the initial on or off state is shown.
    /// </summary>
    protected override void ConfigureToggle(int index, Toggle toggle)
    {
      var image = toggle.gameObject.FindDeep<Image>("Image");
      image.sprite = _sceneAssets.Find<Sprite>(_vos[index].TabPath());
      image.SetNativeSize();
      SetToggleImageColor(toggle);
    }

    public void SetButtonClickListener(Action<GachaVO, GachaButtonVO> onButtonClick)
    {
      GetAllPages().ForEach(page =>
      {
        page.SetButtonClickListener(onButtonClick);
      });
    }

    private void SetToggleImageColor(Toggle toggle)
    {
      Image img = toggle.gameObject.FindDeep<Image>("Image");
      if (img != null)
      {
        img.color = toggle.isOn ? 0xffffffffu.ToColor() : 0x7c7c7cffu.ToColor();
      }
    }

    public IEnumerator ChangeDesignationPage(int code)
    {
      yield return new WaitWhile(() => !isCreatedPages);
      yield return new WaitForEndOfFrame();
      ChangePage(GetPageIndexByCode(code));
    }

    private int GetPageIndexByCode(int code)
    {
      List<GachaPage> pages = GetAllPages();
      if (pages == null || !pages.Any())
      {
        // Returns -1 when there are no pages, the same value FindIndex gives when no page has the
        // code.
        return -1;
      }
      Debug.LogWarning("Index : " +pages.FindIndex(page => page.vo.code == code));
      return pages.FindIndex(page => page.vo.code == code);
    }
  }
}
