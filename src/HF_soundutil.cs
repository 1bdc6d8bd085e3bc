/*
 * Plays one of seven BGM clips on its own AudioSource and forwards sound effects to two separate
 * sound boxes. _initialize must run before any SE call or stopBGM, since it finds both boxes by
 * object name. stopBGM also stops both boxes.
 */
using UnityEngine;

public class HF_soundutil : MonoBehaviour {
	
	private HF_soundbox _Sound;
	
	private HF_soundbox2 _Sound2;
	
	public AudioClip BGM01;
	public AudioClip BGM02;
	public AudioClip BGM03;
	public AudioClip BGM04;
	public AudioClip BGM05;
	public AudioClip BGM06;
	public AudioClip BGM07;
	
	public void _initialize()
	{
		_Sound = GameObject.Find("HF_soundbox").GetComponent("HF_soundbox") as HF_soundbox;
		_Sound2 = GameObject.Find("HF_soundbox2").GetComponent("HF_soundbox2") as HF_soundbox2;
		
	}
	
	public void playBGM(int code)
	{
		// A code outside 1–7 keeps the current clip, and Play replays it.
		switch(code)
		{
		case 1:
			audio.clip = BGM01;
			break;
		case 2:
			audio.clip = BGM02;
			break;
		case 3:
			audio.clip = BGM03;
			break;
		case 4:
			audio.clip = BGM04;
			break;
		case 5:
			audio.clip = BGM05;
			break;
		case 6:
			audio.clip = BGM06;
			break;
		case 7:
			audio.clip = BGM07;
			break;
		}
		
		audio.Play();
	}
	
	public void stopBGM()
	{
		audio.Stop();
		_Sound.StopSE();
		_Sound2.StopSE();
	}
	
	public void playSE(int code)
	{
		_Sound.playSE(code);
	}
	
	public void playSE_Loop(int code)
	{
		_Sound2.playSE(code);
	}
}
