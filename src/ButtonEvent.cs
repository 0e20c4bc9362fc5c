/*
 * Forwards a click on this object to the screen handler for the current Data.YouxiZhuangTai,
 * passing the GameObject's name so the handler can tell buttons apart. It plays the button sound
 * in every handled state except GAME_PLAY.
 */
using UnityEngine;

public class ButtonEvent : MonoBehaviour {

	void OnClick () {
		switch(Data.YouxiZhuangTai){
		case Data.GState.GAME_PLAY:
			UIGameIn.instance.GameInBtnClick(this.gameObject.name);
			break;
		case Data.GState.GAME_MENU:
			Messenger<string>.Broadcast("MenuBtnResponse",gameObject.name);
			AudioManager.instance.BtnClickAudio();
			break;
		case Data.GState.GAME_SELECTWEAPON:
		case Data.GState.GAME_SETTING:
		case Data.GState.GAME_SHOP:
		case Data.GState.GAME_MAP:
		case Data.GState.GAME_SELECTMAP:
			// These five states share one branch, so the map handler and both broadcasts each
			// receive the name of every click.
			UIMapSelect._instance.MapUIBtnClick(gameObject.name);
			Messenger<string>.Broadcast("ResponseStoreBtn",gameObject.name);
			Messenger<string>.Broadcast("ResponseWeaponsBtn",gameObject.name);
			AudioManager.instance.BtnClickAudio();
			break;
		case Data.GState.GAME_OVER:
			Messenger<string>.Broadcast("ResponseGameOverBtn",gameObject.name);
			AudioManager.instance.BtnClickAudio();
			break;
		case Data.GState.GAME_PAUSE:
			UIGamePause.instance.PauseUIBtnClick(this.gameObject.name);
			AudioManager.instance.BtnClickAudio();
			break;	
		case Data.GState.GAME_EXIT:
			UIGameExit.instance.ExitUIBtnClick(this.gameObject.name);
			AudioManager.instance.BtnClickAudio();
			break;			
		}
	}
}
