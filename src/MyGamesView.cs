/*
 * Lists the game tables open in GameWindowsController, with one row per table showing its bet,
 * player count and room name. Each row's Join button switches to that table's tab and hides this
 * list. The list is rebuilt on Start and every time the object is enabled again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyGamesView : MonoBehaviour
{
    public GameObject itemPrefab, container;
    public Text emptyText;

    private void Start()
    {

        updateTables();
    }

    private void OnEnable()
    {
       
        // Rebuilds only when container is assigned.
        if (container != null) {

            updateTables();
        }

    }
    void Update()
    {

    }

   public void updateTables()
   {

        List<string> arr = GameWindowsController.getTablesIds();

        Debug.Log("arr=" + arr.Count);

        // The empty-state text shows only when no table is open.
        if (arr.Count == 0) {
          emptyText.gameObject.SetActive(true);
        } else {
          emptyText.gameObject.SetActive(false);
        }

        // Old rows are removed first so rows do not pile up across rebuilds.
        GameUtil.Clear(container.transform);


        for (int i = 0; i < arr.Count; i++)
            {

                GameObject row = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);


                row.transform.SetParent(container.transform);
                row.SetActive(true);
                row.transform.localScale = new Vector3(container.transform.localScale.x, container.transform.localScale.y, 1);

               GameRecord gameRecord = GameWindowsController.getWindow(arr[i]).GetComponent<GameBoardController>().getGameRecord();

                GameUtil.findChildGameObject(row, "EntryFees").GetComponent<Text>().text = "₹ " + gameRecord.bet;

                GameUtil.findChildGameObject(row, "Players").GetComponent<Text>().text = gameRecord.maxPlayer;

                GameUtil.findChildGameObject(row, "RoomName").GetComponent<Text>().text = gameRecord.roomName;

                Button button = GameUtil.findChildGameObject(row, "Join").GetComponent<Button>();

                button.onClick.RemoveAllListeners();
                // Copied into a local so each listener keeps its own room id; a lambda reading
                // arr[i] would see the final value of i.
                string roomName = arr[i];
                button.onClick.AddListener(() => {

                    GameWindowsController.openTab(roomName);
                    this.gameObject.SetActive(false);

                });

            }





    }
}
