/*
 * When the player's car enters, this puts the game in its jump state and sets the follow camera to
 * its off-road distance. If a camera position is set, it moves the view there, pauses sound and
 * slows time. BackupAction, or a linked CameraOutTrigger, restores sound, ground state, speed and
 * play.
 */
using UnityEngine;

public class CameraInTrigger : MonoBehaviour {

	public Transform cameraPosition;
	// Use this for initialization
	void Start () {
	
	}
	
	
	void OnTriggerEnter(Collider other){
		if (other.gameObject.layer == LayerMask.NameToLayer("PlayerCar"))
		{
			if(cameraPosition)
			{
				Player.Instance().SetGroundPos(cameraPosition);

				//stop music
				if (GameSave.instance.sound)
				{
					Player.Instance().PauseSound();
				}
				
				// The game runs at a fifth of normal speed. The Invoke delay that follows is 5 *
				// 0.2 = 1 scaled second, which lasts about five real seconds.
				Time.timeScale = 0.2f;
				//触发慢镜头
				Invoke("BackupAction",5*Time.timeScale);
			}
			Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GameJump;
            Player.Instance().FollowCamera.bOnRoad = false;
            Player.Instance().FollowCamera.Distance = Player.Instance().FollowCamera.offRoadDis;
		}
	}
	
	void BackupAction()
	{
		Debug.Log("BackupAaction");
		//go back to normal
		
		if (GameSave.instance.sound)
		{
			Player.Instance().UnPauseSound();
		}
		Player.Instance().OverGroundState();

		Time.timeScale = 1f;
		Singleton<GameStateManager>.instance.gameState = GameStateManager.GameState.GamePlaying;
	}
}
