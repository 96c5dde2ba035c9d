/*
 * Pauses and resumes the game with Escape by toggling the menu panel and Time.timeScale, and keeps
 * every tagged sound source in step with two volume sliders. Start loads the stored volumes from
 * the "InGame Music" object's Music component into the sliders and collects the audio sources
 * once. Each Update then writes the slider values back to Music and onto those sources.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {

    /// <summary>
    /// Static, so the paused state outlives this component, and Start reapplies it when a new
    /// instance starts.
    /// </summary>
    public static bool GameIsPaused;
    public GameObject pauseMenuUI;
    public GameObject[] sfxGO = new GameObject[0];
    public AudioSource[] sfx = new AudioSource[0];
    public GameObject[] MusicGO = new GameObject[0];
    public AudioSource[] MusicSource = new AudioSource[0];
    public Music music;
    public Slider MusicSlider;
    public Slider SfxSlider;

    void Start(){
         music = GameObject.Find("InGame Music").GetComponent<Music>();
        if(GameIsPaused)
        {
        Pause();
        }
        else
        {
        Resume();
        }

        // The sliders are seeded from Music before Update starts copying slider values back, so
        // saved volumes are not overwritten.
        SfxSlider.value = music.sfxVolumeFloat;
        MusicSlider.value = music.musicVolumeFloat;

        
        sfxGO = GameObject.FindGameObjectsWithTag("AudioSFX");
        MusicGO = GameObject.FindGameObjectsWithTag("Music");

        // The arrays are sized to the tagged objects found here, so sources created after Start
        // are never adjusted.
        System.Array.Resize(ref sfx, sfxGO.Length);
        System.Array.Resize(ref MusicSource, MusicGO.Length);

        for (int i = 0; i < sfxGO.Length; i++) {
            sfx[i] = sfxGO[i].GetComponent<AudioSource>();
        }

        for (int i = 0; i < MusicGO.Length; i++) {
            MusicSource[i] = MusicGO[i].GetComponent<AudioSource>();
        }
    }
    
   
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

        Debug.Log("sfxVolumeFloat: " + music.sfxVolumeFloat);
        Debug.Log("musicVolumeFloat: " + music.musicVolumeFloat);

        music.sfxVolumeFloat=SfxSlider.value;
        music.musicVolumeFloat=MusicSlider.value;




        for (int i = 0; i < sfx.Length; i++) {
            sfx[i].volume = music.sfxVolumeFloat;
        }

        for (int i = 0; i < MusicSource.Length; i++) {
            MusicSource[i].volume = music.musicVolumeFloat;
        }
    }
        public void Resume()
        {
            pauseMenuUI.SetActive(false);
            Time.timeScale=1f;
            GameIsPaused = false;
            Debug.Log("Resuming game...");
        }



          
        void Pause()
        {
                pauseMenuUI.SetActive(true);
                // A timeScale of 0 freezes time-scaled motion but not Update, so Escape still
                // resumes.
                Time.timeScale=0f;
                GameIsPaused = true;
        }


         public void QuitGame ()
         {
        Debug.Log ("Qutting game...");
        // Has no effect when running inside the editor.
        Application.Quit();
         }
}
