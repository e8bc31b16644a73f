/*
 * Shows the tutorial's title choices in a fixed set of cells, keeps one focused selection and
 * returns the chosen TitleVO through the callback given to Init.
 */
using System;
using System.Collections.Generic;
using Core;
using Core.VO;
using Scenes.Profile;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes.Tutorial
{
    public class TutorialTitleSelectView : BaseScript
    {
        [SerializeField] private Button backButton;
        [SerializeField] private Button decideButton;
        [SerializeField] private List<TitleListCellView> titleCells;

        private TitleListCellView selectedTitleCell;
        private string inputName;
        private SceneAssets _assets;

        public void Init(Action<TitleVO> onClick, List<TitleVO> titles, SceneAssets assets)
        {
            _assets = assets;
            // Cells and titles pair up by index: with 5 cells and 3 titles the last 2 cells are
            // hidden, and with 3 cells and 5 titles the last 2 titles are not shown.
            for (int i = 0; i < titleCells.Count; i++)
            {
                if (titles.Count > i)
                {
                    titleCells[i].Init(SelectTitle);
                    titleCells[i].SetData(titles[i], _assets.Find<Sprite>(titles[i].icon_path), -1, -1);
                    titleCells[i].SetActive(true);
                }
                else
                {
                    titleCells[i].SetActive(false);
                }
            }
            // Decide stays disabled until a cell is picked, so its listener always has a
            // selectedTitleCell to read.
            decideButton.SetInteractable(false);
            decideButton.SetListener(() =>
            {
                onClick(selectedTitleCell.vo);
            });
            backButton.SetListener(() =>
            {
                Hide();
            });
        }

        public void Show()
        {
            SetActive(true);
        }

        private void SelectTitle(TitleListCellView cell)
        {
            decideButton.SetInteractable(true);
            // Only one cell is focused at a time: the previous pick is unfocused before the new
            // one is focused.
            if (selectedTitleCell != null)
            {
                selectedTitleCell.Unfocus();
            }
            selectedTitleCell = cell;
            selectedTitleCell.Focus();
        }


        public void Hide()
        {
            SetActive(false);
        }
    }
}
