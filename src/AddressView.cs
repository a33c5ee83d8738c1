/*
 * Loads and edits the user's postal address through ServerManager requests and the events that
 * answer them. The address reply fills the state drop-down, selects the stored state and requests
 * that state's cities. The city reply fills the city drop-down and selects the city kept in
 * preCityName. updateAddress checks the inputs and sends the chosen state and city names; the
 * server's reply message is shown in error. Drop-down positions index straight into stateISFSArr
 * and cityISFSArr, so each list must match its array's order.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class AddressView : MonoBehaviour
{
    public Text error;
    public InputField address;
    public DropDownSearch stateDropDownSearch, cityDropDownSearch;
    /// <summary>
    /// Last lists received from the server; drop-down index i refers to element i of the matching
    /// array.
    /// </summary>
    ISFSArray stateISFSArr, cityISFSArr;
    /// <summary>
    /// City from the last address reply, kept because the city list arrives later in a separate
    /// event.
    /// </summary>
    string preCityName;



    // Start is called before the first frame update
    void Start()
    {
        ServerManager.UserAddresssEventer += userAddresssEvent;
        ServerManager.StateCityListEventer += stateCityListEvent;
        ServerManager.UpdateAddressEventer += updateAddressEvent;

        stateDropDownSearch.onChange += onStateChanged;

        // The error check decides whether the address is requested at all; Unity calls OnEnable
        // before Start, so on first activation the request below also runs from OnEnable.
        if (error != null)
        {
            ServerManager.Instance.getUserAddressRequest(new SFSObject());
            error.text = "";
        }
        
    }

    private void OnEnable()
    {
        if (error != null)
        {
            ServerManager.Instance.getUserAddressRequest(new SFSObject());
            error.text = "";
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The events are static, so without removing these handlers they would keep a reference to
    /// this destroyed view.
    /// </summary>
    void OnDestroy()
    {
        ServerManager.UserAddresssEventer -= userAddresssEvent;
        ServerManager.StateCityListEventer -= stateCityListEvent;
        ServerManager.UpdateAddressEventer -= updateAddressEvent;

        stateDropDownSearch.onChange -= onStateChanged;
    }

    
    /// <summary>
    /// Clears the cities first so a city from the previous state can't stay selected while the new
    /// state's list is requested.
    /// </summary>
    public void onStateChanged(int index)
    {
        cityDropDownSearch.clear();

        string stateID = stateISFSArr.GetSFSObject(index).GetUtfString("ID");

        getCityList(stateID);
    }

    private void userAddresssEvent(ISFSObject param)
    {
        Debug.Log("userAddresssEvent=" + param.GetDump());
        address.text = param.GetUtfString("ADDRESS");

        List<string> mList = new List<string>();

        stateISFSArr = param.GetSFSArray("STATE_LIST");
        string stateName = param.GetUtfString("STATE");
        int indexState=-1;

        // Names are compared exactly and the loop doesn't stop at a match, so with duplicates the
        // last one wins. For names A, B, C and STATE "B", indexState ends at 1; with no match it
        // stays at -1, nothing is selected and no city list is requested.
        for (int i = 0; i < stateISFSArr.Count; i++)
        {
            ISFSObject item = stateISFSArr.GetSFSObject(i);
            mList.Add(stateISFSArr.GetSFSObject(i).GetUtfString("NAME"));
            if (stateName == item.GetUtfString("NAME"))
            {
                indexState = i;
            }
        }

        stateDropDownSearch.setList(mList);

        if (indexState > -1)
        {
            stateDropDownSearch.select(indexState);
        }

        // Must be set before stateCityListEvent runs, since that handler reads it to preselect the
        // city.
        preCityName = param.GetUtfString("CITY");
        Debug.Log("index=" + indexState);
        if (indexState > -1)
        {
            string stateID = stateISFSArr.GetSFSObject(indexState).GetUtfString("ID");
            getCityList(stateID);
        }
        
    }


    private void getCityList(string id)
    {
        ISFSObject obj = new SFSObject();
        obj.PutUtfString("ID", id);
        ServerManager.Instance.getCityListRequest(obj);
    }


    private void stateCityListEvent(ISFSObject param)
    {
        Debug.Log("stateCityListEvent)))))))))))))))))))");
        List<string> mList = new List<string>();

        cityISFSArr = param.GetSFSArray("DATA");
        Debug.Log("stateCityListEvent)))))))))))))))))))" + cityISFSArr.Count);

        int selectIndex = -1;

        // Same matching as for states: an exact name match selects the city, and without one the
        // city drop-down is left unselected.
        for (int i = 0; i < cityISFSArr.Count; i++)
        {
            ISFSObject item = cityISFSArr.GetSFSObject(i);
            mList.Add(item.GetUtfString("NAME"));

            if (preCityName == item.GetUtfString("NAME"))
            {
                selectIndex = i;
            }
        }

        cityDropDownSearch.setList(mList);

        Debug.Log("stateCityListEvent)))))))))))))))))))mList="+mList.Count);
        if (selectIndex > -1)
        {
            cityDropDownSearch.select(selectIndex);
        }
        
    }


    /// <summary>
    /// Checks run in order and stop at the first failure. Trim makes a whitespace-only address
    /// fail, but the untrimmed text is sent. Names, not IDs, are sent, looked up through the
    /// selected indexes.
    /// </summary>
    public void updateAddress()
    {
        error.text = "";
        if (address.text.Trim() == "")
        {
            error.text = "Please enter address.";
            return;
        }
        else if (stateDropDownSearch.getSelectedIndex()==-1)
        {
            error.text = "Please select state.";
            return;
        }
        else if (cityDropDownSearch.getSelectedIndex() == -1)
        {
            error.text = "Please select city.";
            return;
        } 
        var param = new SFSObject();
        param.PutUtfString("ADDRESS", address.text);
        param.PutUtfString("STATE", stateISFSArr.GetSFSObject(stateDropDownSearch.getSelectedIndex()).GetUtfString("NAME"));
        param.PutUtfString("CITY",cityISFSArr.GetSFSObject(cityDropDownSearch.getSelectedIndex()).GetUtfString("NAME"));
        ServerManager.Instance.getUpdateAddressRequest(param);
    }


    /// <summary>
    /// Shows the server's MESSAGE whatever the outcome.
    /// </summary>
    private void updateAddressEvent(ISFSObject param)
    {
        error.text = param.GetUtfString("MESSAGE");
    }

}
