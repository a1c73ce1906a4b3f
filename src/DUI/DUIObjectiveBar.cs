// DUIObjectiveBar: one objective: its description, reward and progress (end-of-run list, info list, pause menu).
// Layout (children of the bar):
//   name_text (Text)                        the objective's description
//   reward_text (Text)                      its reward in gems
//   progress_dUIProgressBar (DUIProgressBar) its progress out of its total (see DUIProgressBar for the bar's children)
//   state_dUIToggle (DUIToggle)             `toggle`: on for the objective being checked / a current one
//   check_image (Image)                     the check box, shown when the objective is done
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIObjectiveBar : MonoBehaviour
	{
		Text nameText;
		Text rewardText;
		GameObject checkBox;
		ObjectivesMenu menu;

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		public Objective objective { get; private set; }

		public DUIToggle toggle { get; private set; }

		public DUIProgressBar progressBar { get; private set; }

		public void Init()
		{
			nameText = transform.FindChild("name_text").GetComponent<Text>();
			rewardText = transform.FindChild("reward_text").GetComponent<Text>();
			progressBar = transform.FindChild("progress_dUIProgressBar").GetComponent<DUIProgressBar>();
			toggle = transform.FindChild("state_dUIToggle").GetComponent<DUIToggle>();
			checkBox = transform.FindChild("check_image").gameObject;

			progressBar.Init();

			// The end-of-run list that completes this bar's objectives (none for the info and pause lists).
			menu = GetComponentInParent<ObjectivesMenu>();
		}

		// The objective that Animate will check: shown with its progress so far, not checked yet.
		public void Prepare(Objective objective)
		{
			Show(objective, Progress(objective));
			ShowCheckBox(false, false);
		}

		// A current objective (info list): its progress, checked when done.
		public void SetCurrent(Objective objective)
		{
			Show(objective, Progress(objective));
			ShowCheckBox(objective.IsReady(), false);
		}

		// A completed objective (info list): full and checked.
		public void SetComplete(Objective objective)
		{
			Show(objective, objective.total);
			ShowCheckBox(true, false);
		}

		// A current objective seen from the pause menu, during a run.
		public void SetPreview(Objective objective)
		{
			SetCurrent(objective);
		}

		public void ShowCheckBox(bool show, bool animate)
		{
			checkBox.SetActive(show);
		}

		// Moves the bar to the objective's progress; when the objective is done, checks it, pays its reward and has the
		// objectives menu complete it (which replaces it), then calls onComplete. ObjectivesMenu.SkipAnimating drops a
		// pending move with progressBar.RemoveListeners.
		public void Animate(CoroutineAction onComplete)
		{
			Objective animated = objective;
			progressBar.RemoveListeners();
			progressBar.AddProgressListener(delegate
			{
				if (animated.IsReady())
				{
					ShowCheckBox(true, true);
					Game.Player.Reward(animated.reward, rectTransform);
					menu.CompleteObjective(animated, onComplete);
				}
				else if (onComplete != null)
				{
					onComplete();
				}
			});
			// A one-run objective counts from zero each run; a continuous one goes on from what the bar shows.
			if (!animated.continuous)
				progressBar.SetProgressImmediate(0f);
			progressBar.SetProgress(Progress(animated));
		}

		void Show(Objective objective, int progress)
		{
			this.objective = objective;
			nameText.text = objective.description;
			rewardText.text = objective.reward.ToString("N0", UIManager.SPACE_FORMAT_INFO);
			progressBar.total = objective.total;
			progressBar.SetProgressImmediate(progress);
		}

		static int Progress(Objective objective)
		{
			int progress = objective.GetProgress();
			return progress < 0 ? 0 : progress > objective.total ? objective.total : progress;
		}
	}
}
