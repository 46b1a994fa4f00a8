/*
 * Runs the pipe puzzle. Each SteamObject registers at Start: the one whose only input is null
 * becomes the source, and the one flagged isValidOutput becomes the goal. A valve click re-runs
 * the flow from the source; zero open outputs loses, and exactly one open output with steam at the
 * goal wins. A loss reaches restartGame, which restores the valves' start states and
 * re-propagates.
 */
using UnityEngine;
using System.Collections;

public class steam3DManager: miniGameManager {

	ArrayList _children;
	SteamObject _inputPipe;
	SteamObject _goodOutputPipe;
	protected override void internalAwake()
	{
		_children = new ArrayList();
		_wasinitialized = false;
		_inputPipe = null;
		_goodOutputPipe = null;
	}
	
	void onClickStart(){
	}

	protected override void firstInitialize()
	{	
		initializePipes();
		base.firstInitialize();
	}
	protected override void updateGame()
	{
		if(_active){
			if(Input.GetMouseButtonDown(0)){
				// Clicks over GUI elements are ignored.
				if(!gm.getGUIManager().findIfMouseInterfereWithGUI(Input.mousePosition)){
					
					RaycastHit hit;
					Ray ray;				    
					ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if(Physics.Raycast (ray, out hit, 100)){
					    if(hit.collider != null){
						    if(hit.collider.GetComponent<SteamObject>() != null){
								SteamObject so = hit.collider.GetComponent<SteamObject>();
								MainConsts.DebugLog("valve hit");
								
								if(so.valve){
									so.toggleValve();
									initializePipes();
									if(SteamObject.openOutputsNum == 0){
										gameOver(false);
									}
									// With two open ends carrying steam, neither check fires and
									// play continues.
									if(SteamObject.openOutputsNum == 1 && _goodOutputPipe.getSteamFloat()){
										gameOver(true);
									}
								}	
							}
					    }
					}
				}
			}
		}
	}
	public void registerSteamObject(SteamObject so){
		_children.Add(so);
		if(so.inputs.Length == 1 && so.inputs[0] == null)
		{
			_inputPipe = so;
		}
		if(so.isValidOutput){
			_goodOutputPipe = so;
		}
	}
	
	void initializePipes()
	{
		MainConsts.DebugLog("initializePipes");
		foreach(SteamObject so in _children){
			so.resetState();
		}
		
		// The counter is static, so it is zeroed here to count only this pass's open ends.
		SteamObject.openOutputsNum = 0;
		
		if(_inputPipe == null){
			throw new UnityException ("Where is the input pipe?");
		}

		_inputPipe.moveSteam(true);
	}
	
	void gameOver(bool state)
	{
		_active = false;
		if(state == true){
			endGame(true);	
		}else{
			endGame(false);
		}
	}
	
	protected override void restartGame()
	{
		
		foreach(SteamObject so in _children){
			so.onGameReset();
		}
		
		initializePipes();
		_active = true;
	}
}
