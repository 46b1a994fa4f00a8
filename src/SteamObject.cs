/*
 * Models one pipe segment: moveSteam sets this node's steam flag and recursively pushes it to each
 * output, and a closed valve forces the flag to false. A null entry in outputs is an open end: its
 * child "GameSteamSmall" particles play or stop, and it adds to openOutputsNum when steam reaches
 * it. Nodes register with their steam3DManager at Start, and resetState must run on every node
 * before each pass.
 */
using UnityEngine;

public class SteamObject: MonoBehaviour {
	
	public bool isValidOutput;
	
	public steam3DManager parent;
		
	private bool steamFloat;
	private bool cycleFlag;
	public GameObject [] inputs;
	public GameObject [] outputs;
	
	public bool valve;
	public bool valveOpen;
	bool initialValveOpenState;
	/// <summary>
	/// Shared by every SteamObject; steam3DManager zeroes it before each pass.
	/// </summary>
	public static int openOutputsNum=0;
	
	void Start (){
		initialValveOpenState = valveOpen;
		resetState();
		if(parent != null){
			parent.registerSteamObject(this);
		}
		if(valve){
			onValveAnimEnd();
		}
	}
	
	void Update (){
	
	}
	
	public void setSteamFloat(bool fl){
		steamFloat = fl;
	}
	
	public bool getSteamFloat(){
		return steamFloat;
	}
	
	public void resetState(){
		cycleFlag = false;
	}
	
	public void onGameReset(){
		
		if(valve){
			valveOpen = initialValveOpenState;
		}
		resetState();
		onValveAnimEnd();
	}
	
	public void moveSteam(bool steamFloated)
	{
		
		// cycleFlag stays set until resetState, so a node reached twice in one pass throws,
		// whether by a loop or by two paths; the outputs must form a tree.
		if(cycleFlag){
			throw new UnityException ("Pipes are in cycle!");
		}
		// Set before the outputs are pushed, so re-entering this node during its own pass throws.
		cycleFlag = true;
			
		steamFloat = steamFloated;
		
		if(valve){
			if(valveOpen == false){
				steamFloat = false;
			}
		}
		
		foreach(GameObject output in outputs){
			if(output != null){
				SteamObject so = output.GetComponent<SteamObject>();
				if(so == null){
					throw new UnityException ("Pipe "+ output.name + " has no component SteamObject");
				}
				so.moveSteam(steamFloat);
			}
			else{
				Transform obj = gameObject.transform.FindChild("GameSteamSmall");
				if(obj.gameObject.GetComponent<ParticleSystem>() != null){
					if(steamFloat){
						obj.gameObject.GetComponent<ParticleSystem>().Play();
					}else{
						obj.gameObject.GetComponent<ParticleSystem>().Stop();
					}
				}
				if(steamFloat){
					openOutputsNum += 1;
				}
			}
		}
	}
	
	public void toggleValve(){
		if(valve){
			valveOpen = !valveOpen;
			if(GetComponent<Animator>() != null){
				GetComponent<Animator>().enabled = true;
			}
			GameObject.Find("Main Camera").GetComponent<InputController>().resetUselessClicks();
		}
	}
	
	public void stopValveAnim()
	{
		if(valve){
			if(GetComponent<Animator>() != null){
				GetComponent<Animator>().enabled = false;
			}
		}
	}
	
	public void onValveAnimEnd()
	{
		if(valve){
			stopValveAnim();
			Transform diodeGroup = gameObject.transform.FindChild("diodeGroup");
			Transform greenDiode = diodeGroup.FindChild("greenDiode");
			Transform redDiode = diodeGroup.FindChild("redDiode");
			
			// Green shows an open valve and red a closed one; the object needs a diodeGroup child
			// that holds both.
			greenDiode.gameObject.SetActive(valveOpen);
			redDiode.gameObject.SetActive(!valveOpen);
		}
	}
}
