/*
 * Ends the slow-motion jump early when the player's car enters. It restores sound, ground state,
 * normal time and play, and cancels the linked CameraInTrigger's pending BackupAction.
 */
using UnityEngine;

public class CameraOutTrigger : MonoBehaviour {

	public CameraInTrigger camerain;
	
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
		{
			if (GameSave.instance.sound)
			{
				Player.Instance().UnPauseSound();
			}
			Player.Instance().OverGroundState();
			
			Time.timeScale = 1f;
			camerain.CancelInvoke();

			Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GamePlaying;
		}
	}
}
