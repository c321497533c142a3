/*
 * Base for popups that stack on a shared static PopList. Each shown popup gets a UIPanel whose
 * render queue and depth sit 10 above the popup shown before it, so newer popups draw on top. Show
 * and Close keep GameRoot's current layer and current popup in step with the end of that list, and
 * Escape closes only the popup GameRoot holds as current. Initialize must run before Show, because
 * Showup uses the list and the Panel that Initialize creates.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Assets.Scripts.Component.Popup
{
	public abstract class Pop : MonoBehaviour
	{
		/// <summary>
		/// Shared by every popup type and created by the first Initialize call.
		/// </summary>
		public static List<Pop> PopList;
		public bool _autoClose = true;
		public bool IsInitialize;
		public UIPanel Panel;
		public CloseDelegate DoCloseDelegate;

		protected Pop()
		{
		}

		/// <summary>
		/// The IsInitialize guard turns repeat calls into no-ops, so only one UIPanel is ever
		/// added.
		/// </summary>
		public virtual void Initialize()
		{
			if (IsInitialize)
			{
				return;
			}
			IsInitialize = true;

			if (PopList == null)
			{
				PopList = new List<Pop>();
			}

			Panel = gameObject.AddComponent<UIPanel>();
			Panel.renderQueue = UIPanel.RenderQueue.StartAt;
			Panel.startingRenderQueue = 6000;
			Panel.depth = 10;
		}

		public virtual void Show(bool autoClose = true)
		{
			_autoClose = autoClose;
			Showup(autoClose);
		}

		public virtual void Showup(bool autoClose = true)
		{
			_autoClose = autoClose;

			// With autoClose, every listed popup is closed, walking from the end, because each
			// Close removes its popup from the list during the loop.
			if (_autoClose && PopList != null && PopList.Count > 0)
			{
				for (int i = PopList.Count - 1; i >= 0; i--)
				{
					Pop pop = PopList[i];
					pop.Close();
				}
			}

			// Removing this popup first lets one that is shown again move to the top instead of
			// being listed twice.
			if (PopList.Contains(this))
			{
				PopList.Remove(this);
			}

			if (PopList.Count > 0)
			{
				// Example: over a popup at render queue 6000 and depth 10, this popup gets 6010
				// and 20.
				Panel.startingRenderQueue = PopList[PopList.Count - 1].Panel.startingRenderQueue + 10;
				Panel.depth = PopList[PopList.Count - 1].Panel.depth + 10;
				PopList.Add(this);
			}
			else
			{
				Panel.startingRenderQueue = 6000;
				Panel.depth = 10;
				PopList.Add(this);
			}

			gameObject.SetActive(true);

			GameRoot.Instance.CurLayer = "POP";
			GameRoot.Instance.CurPop = this;

			// Any close callback left from a previous showing is dropped, so DoCloseDelegate has
			// to be assigned after Show.
			DoCloseDelegate = null;
		}

		public virtual void Close()
		{
			if (PopList.Contains(this))
			{
				PopList.Remove(this);
			}

			gameObject.SetActive(false);

			// The callback runs after the popup is hidden and unlisted, but before the current
			// popup is recomputed.
			if (DoCloseDelegate != null)
			{
				DoCloseDelegate();
			}

			// Focus falls back to the most recently shown popup that is still open, or to the UI
			// layer when none remain.
			if (PopList.Count > 0)
			{
				GameRoot.Instance.CurLayer = "POP";
				GameRoot.Instance.CurPop = PopList[PopList.Count - 1];
			}
			else
			{
				GameRoot.Instance.CurLayer = "UI";
				GameRoot.Instance.CurPop = null;
			}
		}

		protected virtual void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance.CurPop == this)
			{
				Close();
			}
		}

		public delegate void CloseDelegate();
	}
}
