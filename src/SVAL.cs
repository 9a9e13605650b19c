/*
 * Keeps the game's settings in static fields for other scripts to read. Awake loads each setting
 * from PlayerPrefs, or from the inspector default when no key is saved, and pushes the volumes
 * into the AudioMixer's exposed parameters. Start then copies the values onto the canvas sliders
 * and toggles. The public methods store each change in PlayerPrefs and save it at once, and Miu
 * switches TCamUI's buttons between its L and R sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SVAL : MonoBehaviour
{
	/// <summary>
	/// Because these are static, one value is shared by every instance and survives scene loads.
	/// </summary>
	public static float sens;
	public static float musVol;
	public static float souVol;
	public static bool fpsV;
	public static bool miu;
	
	public float sensDef = 1;
	public float musVolDef = -40;
	public float souVolDef;
	public bool fpsVdef;
	public bool miudef;
	
	public GameObject canvas;
	
	public AudioMixer am;

	/// <summary>
	/// Awake runs before any Start, so the statics are filled by the time Start copies them into
	/// the UI.
	/// </summary>
	void Awake()
	{
		if (PlayerPrefs.HasKey ("Sense")) 
		{
			sens = PlayerPrefs.GetFloat("Sense");
		} else
		{
			sens = sensDef;
		}

		if (PlayerPrefs.HasKey ("SoundVol")) 
		{
			souVol = PlayerPrefs.GetFloat("SoundVol");
			am.SetFloat("SoundVol", souVol);
			// The SoundVol and MsoundVol parameters always get the same value.
			am.SetFloat("MsoundVol", souVol);
		} else
		{
			souVol = souVolDef;
			am.SetFloat("SoundVol", souVolDef);
			am.SetFloat("MsoundVol", souVolDef);
		}

		if (PlayerPrefs.HasKey ("MusicVol")) 
		{
			musVol = PlayerPrefs.GetFloat("MusicVol");
			am.SetFloat("MusicVol", musVol);
			
		} else
		{
			musVol = musVolDef;
			am.SetFloat("MusicVol", musVolDef);
		}

		if (PlayerPrefs.HasKey ("FPS")) 
		{
			// A stored 1 means true, and any other integer reads as false.
			if(PlayerPrefs.GetInt("FPS") == 1)
			{
				fpsV = true;
			}
			else
			{
				fpsV = false;
			}

		} else
		{
			fpsV = fpsVdef;
		}

		if (PlayerPrefs.HasKey ("MIU")) 
			{
				if(PlayerPrefs.GetInt("MIU") == 1)
				{
					miu = true;
				}
				else
				{
					miu = false;
				}
			}
		else
			{
				miu = miudef;
			}
	}
	void Start()
	{
		// All five child names must exist under canvas; the check guards only against a missing
		// component.
		if(canvas.transform.FindChild("SenseS").GetComponent<Slider>())
			canvas.transform.FindChild("SenseS").GetComponent<Slider>().value = sens;

		if(canvas.transform.FindChild("SoundS").GetComponent<Slider>())
			canvas.transform.FindChild("SoundS").GetComponent<Slider>().value = souVol;

		if(canvas.transform.FindChild("MusicS").GetComponent<Slider>())
			canvas.transform.FindChild("MusicS").GetComponent<Slider>().value = musVol;

		if(canvas.transform.FindChild("ToggleFPS").GetComponent<Toggle>())
			canvas.transform.FindChild("ToggleFPS").GetComponent<Toggle>().isOn = fpsV;

		if(canvas.transform.FindChild("MirrorUI").GetComponent<Toggle>())
			canvas.transform.FindChild("MirrorUI").GetComponent<Toggle>().isOn = miu;
	}

	public void Miu()
	{
		if(miu)
		{
			// When miu is true, the L fields of the TCamUI on this same object become the active
			// set; otherwise the R fields do.
			gameObject.GetComponent<TCamUI>().menuB = gameObject.GetComponent<TCamUI>().menuBL;
			gameObject.GetComponent<TCamUI>().slomoB = gameObject.GetComponent<TCamUI>().slomoBL;
			gameObject.GetComponent<TCamUI>().fireB = gameObject.GetComponent<TCamUI>().fireBL;
			gameObject.GetComponent<TCamUI>().img = gameObject.GetComponent<TCamUI>().imgL;
		}
		else
		{
			gameObject.GetComponent<TCamUI>().menuB = gameObject.GetComponent<TCamUI>().menuBR;
			gameObject.GetComponent<TCamUI>().slomoB = gameObject.GetComponent<TCamUI>().slomoBR;
			gameObject.GetComponent<TCamUI>().fireB = gameObject.GetComponent<TCamUI>().fireBR;
			gameObject.GetComponent<TCamUI>().img = gameObject.GetComponent<TCamUI>().imgR;
		}
	}


	public void Sens(float izm)
	{
		sens = izm;
		PlayerPrefs.SetFloat ("Sense", sens);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Only the mixer and PlayerPrefs change here, so souVol keeps the value Awake loaded.
	/// </summary>
	public void Sound(float edit)
	{
		am.SetFloat("SoundVol", edit);
		am.SetFloat("MsoundVol", edit);
		PlayerPrefs.SetFloat ("SoundVol", edit);
		PlayerPrefs.Save ();
	}

	public void Music(float edi)
	{
		am.SetFloat("MusicVol", edi);
		PlayerPrefs.SetFloat ("MusicVol", edi);
		PlayerPrefs.Save ();
	}

	public void FpsVis(bool vis)
	{
		// The setting is stored as 1 or 0, which matches how Awake reads the key back.
		if (vis) 
		{
			PlayerPrefs.SetInt ("FPS", 1);
			fpsV = vis;
		}
		else
		{
			PlayerPrefs.SetInt ("FPS", 0);
			fpsV = vis;
		}
		PlayerPrefs.Save ();
	}

	public void MirrorUI(bool mir)
	{
		if (mir) 
		{
			PlayerPrefs.SetInt ("MIU", 1);
			miu = mir;
		}
		else
		{
			PlayerPrefs.SetInt ("MIU", 0);
			miu = mir;
		}
		PlayerPrefs.Save ();
	}
}
