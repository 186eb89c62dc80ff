/*
 * Popup navigation kept on a stack. Each page is pushed as it opens, and the top of the stack is
 * the visible page. GoBack pops the top and re-shows the page below with isNew false. When the
 * stack empties, the whole window closes. Awake hides every child of the pages container and hands
 * each PopupPage a reference to this window, so pages can navigate through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
	public class PopupWindow : MonoBehaviour
	{
		[SerializeField] private Transform _pagesContainer;

		private readonly Stack<PopupPage> _pagesHistory = new Stack<PopupPage>(10);

		public PopupPage CurrentPage
		{
			get { return _pagesHistory.Count == 0
										   ? null
										   : _pagesHistory.Peek(); }
		}

		public bool Opened
		{
			get
			{
				return CurrentPage != null;
			}
		}

		private bool HasPrevPage
		{
			get
			{
				return _pagesHistory.Count > 1;
			}
		}

		public void OpenInitialPage(PopupPage page)
		{
			// Reopening the page already on top only resets history to that single page, without
			// hiding or showing it again.
			if (page == CurrentPage)
			{
				ClearHistory();
				_pagesHistory.Push(page);
				return;
			}

			if (CurrentPage != null)
			{
				CurrentPage.Hide();
			}

			ClearHistory();
			_pagesHistory.Push(page);
			// An exception from Show is logged, and history stays reset to the new page.
			try
			{
				CurrentPage.Show(true);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		public void OpenPage(PopupPage page)
		{
			if (page == CurrentPage) return;

			if (CurrentPage != null)
			{
				CurrentPage.Hide();
			}

			_pagesHistory.Push(page);
			CurrentPage.Show(true);
		}

		public void GoBack()
		{
			CurrentPage.Hide();

			_pagesHistory.Pop();
			if (CurrentPage != null)
			{
				CurrentPage.Show(false);
			}
			else
			{
				// empty history, close window
				CloseWindow();
			}
		}

		public void CloseWindow()
		{
			ClearHistory();
			HideAllPages();
		}

		private void Awake()
		{
			HideAllPages();

			foreach (Transform page in _pagesContainer)
			{
				PopupPage popupPage = page.GetComponent<PopupPage>();
				if (popupPage != null)
				{
					popupPage.SetParentWindow(this);
				}
			}
		}

		public void HideAllPages()
		{
			foreach (Transform page in _pagesContainer)
			{
				page.gameObject.SetActive(false);
			}
		}

		public void ClearHistory()
		{
			_pagesHistory.Clear();
		}
	}
}
