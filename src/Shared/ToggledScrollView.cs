/*
 * Makes pages from pageBase under content, each paired with a toggle from toggleBase under
 * toggleContent, and tracks the current page so that only its toggle is on. CreatePage adds a
 * pair, ChangePage moves the current page, and ClearPages destroys every pair and goes back to
 * page 0. Every toggle change reaches onToggleValueChange, including the changes that ChangePage
 * makes.
 */
using System;
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Shared
{
    /// <summary>
    /// Pages side by side with a toggle for each; the toggle of the current page is on.
    /// </summary>
    public class ToggledScrollView<T> : BaseScript where T : Component
    {
        [SerializeField] T pageBase;
        [SerializeField] Toggle toggleBase;
        [SerializeField] RectTransform content;
        [SerializeField] RectTransform toggleContent;

        readonly List<T> pages = new List<T>();
        readonly List<Toggle> toggles = new List<Toggle>();
        /// <summary>
        /// Index into pages and toggles, which grow together one pair at a time.
        /// </summary>
        int currentPage;

        /// <summary>
        /// Told of every change of a page toggle.
        /// </summary>
        protected Action<Toggle> onToggleValueChange;

        protected void ClearPages()
        {
            foreach (var page in pages) Destroy(page.gameObject);
            foreach (var toggle in toggles) Destroy(toggle.gameObject);
            pages.Clear();
            toggles.Clear();
            // Reset so that the next CreatePage(0) turns its toggle on.
            currentPage = 0;
        }

        protected List<T> GetAllPages()
        {
            return pages;
        }

        protected T CreatePage(int index)
        {
            // The templates stay hidden so that only the copies show, and each copy is turned on
            // by itself.
            pageBase.gameObject.SetActive(false);
            toggleBase.gameObject.SetActive(false);
            var page = content.gameObject.AddPrefab<T>(pageBase.gameObject);
            page.gameObject.SetActive(true);
            var toggle = toggleContent.gameObject.AddPrefab<Toggle>(toggleBase.gameObject);
            toggle.gameObject.SetActive(true);
            toggle.onValueChanged.AddListener(on =>
            {
                if (onToggleValueChange != null) onToggleValueChange(toggle);
            });
            pages.Add(page);
            toggles.Add(toggle);
            // Runs after the listener is added, so a change made here already reaches
            // onToggleValueChange. With currentPage 0, CreatePage(0) is on and CreatePage(1) is
            // off.
            ConfigureToggle(index, toggle);
            return page;
        }

        protected virtual void ConfigureToggle(int index, Toggle toggle)
        {
            toggle.isOn = index == currentPage;
        }

        /// <summary>
        /// Makes the page the current one; an index out of range changes nothing.
        /// </summary>
        protected void ChangePage(int index)
        {
            if (index < 0 || index >= pages.Count) return;
            currentPage = index;
            // A toggle whose value actually changes notifies its listener, so a page switch can
            // fire twice: the old toggle turning off and the new one turning on.
            for (var i = 0; i < toggles.Count; i++) toggles[i].isOn = i == index;
        }

        protected int GetCurrentPagePosition()
        {
            return currentPage;
        }
    }
}
