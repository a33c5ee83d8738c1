/*
 * Shows a tournament's entry, level title, rebuy and bet strings from a server object. It also
 * joins the minimum chips for the next game and the next level with a slash on one line, so 100
 * and 500 end the line with "100/500".
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class TournaDetailDialog : MonoBehaviour {
    public GameObject gamePlay;

    public Text entryText;
    public Text levelText;
    public Text rebuyText;
    public Text betText;
    public Text nextGameLevelChips;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void setData(ISFSObject data){
        entryText.text = data.GetUtfString("TOURNAMENT_ENTRY");
        levelText.text = data.GetUtfString("TOURNAMENT_LEVEL_TITLE");
        rebuyText.text = data.GetUtfString("TOURNAMENT_LEVEL_REBUY");
        betText.text = data.GetUtfString("TOURNAMENT_LEVEL_BET");
        
        nextGameLevelChips.text="Min Cash for next Game/Level  "+data.GetUtfString("TOURNAMENT_MIN_CHIPS_FOR_NEXT_GAME")+
        "/"+data.GetUtfString("TOURNAMENT_MIN_CHIPS_FOR_NEXT_LEVEL");
    }
}
