/*
 * A pop-up settings form for music and sound volume and for the language. While the form is open,
 * Update pushes the slider values to the audio system every frame as a live preview. OK saves the
 * values to PlayerData and Close restores the saved ones. Volumes are stored as ints from 0 to 100
 * and the sliders use 0 to 1, so values are scaled by 100 in each direction. Language buttons only
 * change a pending choice. That choice is saved on OK, and a changed language reloads scene 2
 * instead of closing the form.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : BaseUIForm {

	/// <summary>
	/// Pending language choice. OnEnable resets it to the saved language each time the form opens.
	/// </summary>
	private Enum_Language language_selet = new Enum_Language ();

	public Transform MusicVolume;
	public Transform SoundVolume;
    /// <summary>
    /// Sound slider value at the last 30-frame check, used to detect movement.
    /// </summary>
    private float lastSound;
    int frames;

    void Awake()
    {
		CurrentUIType.UIForms_Type = UIFormType.PopUp;
		CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
		CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
		Tools.AllBulitText (this.gameObject, null);

		RigisterButtonObjectEvent ("btn_Closed", p => 
			{	
				// Update has been applying unsaved slider values, so closing without OK restores
				// the stored volumes.
				Singleton<Game>.Instance.Audio.SetMusicVolume( Singleton<Game>.Instance.PlayerData.MusicVolume/100f);
				Singleton<Game>.Instance.Audio.SetSoundVolume( Singleton<Game>.Instance.PlayerData.SoundVolume/100f);
                UIManager.GetInstanes().CloseUIForms("UISetting");
                Singleton<Game>.Instance.Audio.PlaySound("button");
            });

		RigisterButtonObjectEvent ("btn_OK", p => {		
			// The slider value is scaled to 0 to 100 and truncated, so 0.557 is saved as 55.
			Singleton<Game>.Instance.PlayerData.MusicVolume =(int)(MusicVolume.GetComponent<Slider>().value*100);
			Singleton<Game>.Instance.PlayerData.SoundVolume =(int)(SoundVolume.GetComponent<Slider>().value*100);
			Singleton<Game>.Instance.Audio.SetMusicVolume( MusicVolume.GetComponent<Slider>().value);
			Singleton<Game>.Instance.Audio.SetSoundVolume( SoundVolume.GetComponent<Slider>().value);
			// A changed language is saved and scene 2 is loaded instead of closing the form. An
			// unchanged language only closes it.
			if(language_selet!= Singleton<Game>.Instance.PlayerData.Language)
			{
				Singleton<Game>.Instance.PlayerData.Language = language_selet;
				Singleton<Game>.Instance.LoadScene(2);
			}
			else
			{
				UIManager.GetInstanes().CloseUIForms("UISetting");
			}
			Singleton<Game>.Instance.Audio.PlaySound("button");

		});

		// Language buttons only set the pending choice. Nothing is saved until OK.
		RigisterButtonObjectEvent ("btn_cn", p => language_selet = Enum_Language.cn);
		RigisterButtonObjectEvent ("btn_en", p => language_selet = Enum_Language.en);
		RigisterButtonObjectEvent ("btn_tw", p => language_selet = Enum_Language.tw);
		RigisterButtonObjectEvent ("btn_es", p => language_selet = Enum_Language.es);
		RigisterButtonObjectEvent ("btn_de", p => language_selet = Enum_Language.de);
		RigisterButtonObjectEvent ("btn_fr", p => language_selet = Enum_Language.fr);
		RigisterButtonObjectEvent ("btn_pt", p => language_selet = Enum_Language.pt);
		RigisterButtonObjectEvent ("btn_kp", p => language_selet = Enum_Language.kp);
		RigisterButtonObjectEvent ("btn_jp", p => language_selet = Enum_Language.jp);
		RigisterButtonObjectEvent ("btn_ru", p => language_selet = Enum_Language.ru);
		RigisterButtonObjectEvent ("btn_ae", p => language_selet = Enum_Language.ae);
		RigisterButtonObjectEvent ("btn_it", p => language_selet = Enum_Language.it);
    }

    void OnEnable()
    {
		// Loads the saved volumes into the sliders before lastSound takes its snapshot, so
		// reopening the form does not trigger the preview sound.
		MusicVolume.GetComponent<Slider>().value=Singleton<Game>.Instance.PlayerData.MusicVolume/100f;
		SoundVolume.GetComponent<Slider>().value=Singleton<Game>.Instance.PlayerData.SoundVolume/100f;

        lastSound = SoundVolume.GetComponent<Slider>().value;

		language_selet = Singleton<Game>.Instance.PlayerData.Language;

		// Turns on the toggle that matches the saved language. A value with no case leaves the
		// toggles as they are.
		switch (language_selet) 
		{
		case Enum_Language.cn: UnityHelps.FindTheChild (this.gameObject, "btn_cn").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.en: UnityHelps.FindTheChild (this.gameObject, "btn_en").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.tw: UnityHelps.FindTheChild (this.gameObject, "btn_tw").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.es: UnityHelps.FindTheChild (this.gameObject, "btn_es").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.de: UnityHelps.FindTheChild (this.gameObject, "btn_de").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.fr: UnityHelps.FindTheChild (this.gameObject, "btn_fr").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.pt: UnityHelps.FindTheChild (this.gameObject, "btn_pt").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.kp: UnityHelps.FindTheChild (this.gameObject, "btn_kp").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.jp: UnityHelps.FindTheChild (this.gameObject, "btn_jp").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.ru: UnityHelps.FindTheChild (this.gameObject, "btn_ru").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.ae: UnityHelps.FindTheChild (this.gameObject, "btn_ae").GetComponent<Toggle> ().isOn = true;
			break;
		case Enum_Language.it: UnityHelps.FindTheChild (this.gameObject, "btn_it").GetComponent<Toggle> ().isOn = true;
			break;
		default:
			break;
		}
    }

    void Update()
    {
        frames++;

        // Every 30 frames, a sound slider move of more than 0.05 since the last check plays the
        // "Undo" sound as a sample of the new volume.
        if (frames >= 30)
        {
            frames = 0;
            if (Mathf.Abs(SoundVolume.GetComponent<Slider>().value - lastSound)>0.05)
            {
                Singleton<Game>.Instance.Audio.PlaySound("Undo");
            }
            lastSound = SoundVolume.GetComponent<Slider>().value;
        }
		// Applies both slider values every frame. These stay unsaved until OK, and Close reverts
		// them.
		Singleton<Game>.Instance.Audio.SetMusicVolume( MusicVolume.GetComponent<Slider>().value);
		Singleton<Game>.Instance.Audio.SetSoundVolume( SoundVolume.GetComponent<Slider>().value);
    }
}
