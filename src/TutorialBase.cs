using UnityEngine;

/// <summary>
/// A tutorial shown as a sequence of step objects. Its completion is kept in PersistenceData by
/// tutorialId; it is working from StartTutorial until the last step is passed.
/// </summary>
public class TutorialBase : MonoBehaviour {
	public int tutorialId;
	public GameObject[] steps = new GameObject[0];

	bool isWorking;
	int stepIndex;

	public bool IsWorking() {
		return isWorking;
	}

	public bool IsCompleted() {
		return MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(tutorialId);
	}

	public virtual void StartTutorial() {
		isWorking = true;
		gameObject.SetActive(true);
		ShowStep(0);
	}

	/// <summary>
	/// Shows the next step; passing the last one completes the tutorial.
	/// </summary>
	public virtual void NextStep() {
		if (stepIndex + 1 < steps.Length) {
			ShowStep(stepIndex + 1);
		} else {
			CompleteTutorial();
		}
	}

	public virtual void CompleteTutorial() {
		isWorking = false;
		ShowStep(-1);
		gameObject.SetActive(false);
		MonoBehaviourSingleton<PersistenceData>.Instance.SetTutorial(tutorialId, true);
	}

	void ShowStep(int index) {
		stepIndex = index;
		for (int i = 0; i < steps.Length; i++) {
			steps[i].SetActive(i == index);
		}
	}
}
