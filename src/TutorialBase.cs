using UnityEngine;

/// <summary>
/// A tutorial shown as its own object. Its completion is kept in PersistenceData by tutorialId; it is
/// working from StartTutorial until CompleteTutorial.
/// </summary>
public class TutorialBase : MonoBehaviour {
	public int tutorialId;

	bool isWorking;

	public bool IsWorking() {
		return isWorking;
	}

	public bool IsCompleted() {
		return MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(tutorialId);
	}

	public void StartTutorial() {
		isWorking = true;
		gameObject.SetActive(true);
	}

	public void CompleteTutorial() {
		isWorking = false;
		gameObject.SetActive(false);
		MonoBehaviourSingleton<PersistenceData>.Instance.SetTutorial(tutorialId, true);
	}
}
