/*
 * Keeps a single persistent SoundManager: Awake destroys any later copy and keeps the first alive
 * across scene loads, and Instance returns it. Start finds seven child objects by name and takes
 * each one's AudioSource. Each play method plays one of those sources, so the play methods must
 * not be called before Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    public static SoundManager Instance
    {
        get
        {
            return _instance;
        }
    }
    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // Destroying the whole GameObject also removes the copy's child audio objects, and
            // return keeps it from replacing _instance.
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
    AudioSource cardMoveAudio, bellAudio, beepAudio, errorAudio, winAudio, declareGameAudio, distributeAndResufflingAudio;
    // Start is called before the first frame update
    void Start()
    {
		cardMoveAudio = GameUtil.findGameObject(gameObject, "CardMoveAudio").GetComponent<AudioSource>() ;
		beepAudio = GameUtil.findGameObject(gameObject, "BeepAudio").GetComponent<AudioSource>() ;
		bellAudio = GameUtil.findGameObject(gameObject, "BellAudio").GetComponent<AudioSource>() ;
		winAudio = GameUtil.findGameObject(gameObject, "WinAudio").GetComponent<AudioSource>() ;
		errorAudio = GameUtil.findGameObject(gameObject, "ErrorAudio").GetComponent<AudioSource>() ;
		declareGameAudio = GameUtil.findGameObject(gameObject, "DeclareGameAudio").GetComponent<AudioSource>() ;
		// The dealing and reshuffling sound comes from the child named DistributeCardAudio.
		distributeAndResufflingAudio = GameUtil.findGameObject(gameObject, "DistributeCardAudio").GetComponent<AudioSource>() ;
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void playCardMoveAudio()
    {
        cardMoveAudio.Play();
    }

    public void playDeclareGameAudio()
    {
        declareGameAudio.Play();
    }

    public void playDistributeAndResufflingAudio()
    {
        distributeAndResufflingAudio.Play();
    }


    public void playBeepAudio()
    {
        beepAudio.Play();
    }

    public void playBellAudio()
    {
        bellAudio.Play();
    }

    public void playWinAudio()
    {
        winAudio.Play();
    }

    public void playErrorAudio()
    {
        errorAudio.Play();
    }
}
