/*
 * Animates a UILabel's number counting up from zero to the value it held when enabled, reaching it
 * in about one second.
 */
using UnityEngine;

public class NumberBeat : MonoBehaviour {
	
	private float number;
	
	private float BeatNumber;
	
	private float speedBeat;
	
	void Start () {
	
	}
	
	void OnEnable(){
		BeatNumber = 0;
		number =  float.Parse(GetComponent<UILabel>().text);
		speedBeat = number / 1;
	}
	
	void Update () {
		if(BeatNumber < number){
			BeatNumber += speedBeat * Time.deltaTime;
			GetComponent<UILabel>().text= ""+System.Math.Round(BeatNumber);
		}else{
			GetComponent<UILabel>().text = "" + number;
		}
		
	}
}
