/*
 * A switch whose green and red diodes under signalDiode mirror isOn; touching it toggles every
 * switch listed in switchesDependncy rather than itself.
 */
using UnityEngine;
public class SwitchItem: MonoBehaviour
{
	public bool isOn;
	public GameObject signalDiode;
	
	public GameObject [] switchesDependncy;
	
	void Start ()
	{
		refreshDiodes();
	}
	
	void Update ()
	{	
	}
	
	public void onTouch()
	{
		if(switchesDependncy != null)
		{
			foreach(GameObject sw in switchesDependncy){
				sw.GetComponent<SwitchItem>().Toggle();
			}
		}
	}
	
	public void Toggle()
	{
		isOn = !isOn;
		refreshDiodes();
	}
	
	void refreshDiodes()
	{
		Transform greenDiode = signalDiode.transform.FindChild("greenDiode");
		Transform redDiode = signalDiode.transform.FindChild("redDiode");
		greenDiode.gameObject.SetActive(isOn);
		redDiode.gameObject.SetActive(!isOn);	
	}
}
