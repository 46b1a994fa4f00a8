/*
 * A mini-game won when every switch's SwitchItem reports isOn. updateGame checks this each active
 * frame, then disables all switch colliders and ends with success; firstInitialize enables them,
 * and eventFired forwards touches to onTouch.
 */
using UnityEngine;

public class SwitchesManager: miniGameManager
{
	public GameObject [] switches;
	protected override void internalAwake()
	{
		_wasinitialized = false;
	}
	
	protected override void updateGame()
	{
		if(_active){
			bool allOn = true;
			for(int i=0; i<switches.Length; i++){
				if(switches[i].GetComponent<SwitchItem>().isOn == false){
					allOn = false;
				}
			}
			
			if(allOn)
			{
				for(int i=0; i<switches.Length; i++){
					switches[i].GetComponent<ItemInfo>().setColliderActive(false);
				}
				
				endGame(true);
			}
		}
	}
	
	protected override void firstInitialize()
	{	
		base.firstInitialize();
		for(int i=0; i<switches.Length; i++){
			switches[i].GetComponent<ItemInfo>().setColliderActive(true);
		}
	}
	
	public override void eventFired(GameObject eventObject){
		base.eventFired(eventObject);

		if(eventObject.GetComponent<SwitchItem>() != null){
			eventObject.GetComponent<SwitchItem>().onTouch();
		}		
	}
}
