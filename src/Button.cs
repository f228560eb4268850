using UnityEngine;

public class Button : MonoBehaviour
{
	[SerializeField] bool dontPlayUISound;

	// Methods
	/// <summary>
	/// Override Marker: This method should be overrided by child classess
	/// </summary>
	public virtual void ClickButton()
	{
	}
	
	/// <summary>
	/// Common method to be called from prefabs to avoid excesive UISound created.
	/// </summary>
	public void OnClickButton() {
		// The sound plays before the subclass handler runs.
		PlayUISound ();
		ClickButton ();
	}

	public void PlayUISound () {
		if (!dontPlayUISound && AudioManager.Instance != null) {
			AudioManager.Instance.PlayOne(AudioManager.UI_Sounds.ButtonTap);
		}
	}
}
