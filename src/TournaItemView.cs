using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fields only; values are set from outside, and tableView is hidden from the Inspector so it is
/// assigned in code.
/// </summary>
public class TournaItemView : MonoBehaviour {
    public Text subHeaderText;
    public Text entry;
    public Text date;
    public Text time;
    public Text seat;
    public Text status;
    public Text winners;
    public Text prize;
    public Text regStatus;
    public Text levels;
    public Text desc;
    public Button joinButton;
    public GameRecord gr;
    [HideInInspector]
    public TableView tableView;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
