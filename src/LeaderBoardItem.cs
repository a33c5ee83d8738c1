/*
 * Fills one leaderboard row from a server object. setData copies the name, prefixed ID, amount and
 * level strings into the row's texts and hands the profile image key to DashboardView.loadImage.
 * setRank then picks the row's look from the rank number.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class LeaderBoardItem : MonoBehaviour {
    public Image itemBackground;
    public Image rankImage;
    public Text rankText;
    public Image profileImage;
    public Text nameText;
    public Text idText;
    public Text levelText;
    public Text amountText;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Expects the int key RANK and the string keys USER_NAME, USER_ID, AMOUNT, USER_LEVEL and
    /// PROFILE_IMAGE. The ID text gets an "ID: " prefix, so an ID of 42 shows as "ID: 42".
    /// </summary>
    public void setData(ISFSObject obj) {
        setRank(obj.GetInt("RANK"));
        nameText.text = obj.GetUtfString("USER_NAME");
        idText.text = "ID: " + obj.GetUtfString("USER_ID");
        amountText.text = obj.GetUtfString("AMOUNT");
        levelText.text = obj.GetUtfString("USER_LEVEL");

        DashboardView.loadImage(obj.GetUtfString("PROFILE_IMAGE"),
            profileImage, null);
    }

    /// <summary>
    /// Ranks 1 to 3 load a matching background and rank badge from Resources and hide the number
    /// text. Any other rank, including 0 or a negative one, uses background 4, hides the badge and
    /// shows the number, so rank 7 shows "7".
    /// </summary>
    private void setRank(int rank) {
        switch (rank) {
            case 1:
                itemBackground.sprite = Resources.Load<Sprite>("Leaderboard/Background/1");
                rankImage.sprite = Resources.Load<Sprite>("Leaderboard/Rank/1");
                rankImage.gameObject.SetActive(true);
                rankText.gameObject.SetActive(false);
                break;
            case 2:
                itemBackground.sprite = Resources.Load<Sprite>("Leaderboard/Background/2");
                rankImage.sprite = Resources.Load<Sprite>("Leaderboard/Rank/2");
                rankImage.gameObject.SetActive(true);
                rankText.gameObject.SetActive(false);
                break;
            case 3:
                itemBackground.sprite = Resources.Load<Sprite>("Leaderboard/Background/3");
                rankImage.sprite = Resources.Load<Sprite>("Leaderboard/Rank/3");
                rankImage.gameObject.SetActive(true);
                rankText.gameObject.SetActive(false);
                break;
            default:
                itemBackground.sprite = Resources.Load<Sprite>("Leaderboard/Background/4");

                rankImage.gameObject.SetActive(false);
                rankText.gameObject.SetActive(true);
                rankText.text = rank.ToString() ?? "";
                break;
        }
    }
}
