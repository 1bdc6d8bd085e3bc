/*
 * Plays one of ten assigned clips on this object's AudioSource, chosen by code 1–10; HF_soundutil
 * routes playSE here.
 */
using UnityEngine;

public class HF_soundbox : MonoBehaviour {
	
	public AudioClip SE01;
	public AudioClip SE02;
	public AudioClip SE03;
	public AudioClip SE04;
	public AudioClip SE05;
	public AudioClip SE06;
	public AudioClip SE07;
	public AudioClip SE08;
	public AudioClip SE09;
	public AudioClip SE10;
	
	
	public void playSE(int code)
	{
		// A code outside 1–10 leaves the current clip in place, and Play still replays it.
		switch(code)
		{
		case 1:
			audio.clip = SE01;
			break;
		case 2:
			audio.clip = SE02;
			break;
		case 3:
			audio.clip = SE03;
			break;
		case 4:
			audio.clip = SE04;
			break;
		case 5:
			audio.clip = SE05;
			break;
		case 6:
			audio.clip = SE06;
			break;
		case 7:
			audio.clip = SE07;
			break;
		case 8:
			audio.clip = SE08;
			break;
		case 9:
			audio.clip = SE09;
			break;
		case 10:
			audio.clip = SE10;
			break;
		}
		
		audio.Play();
	}
	
	public void StopSE()
	{
		audio.Stop();
	}
}
