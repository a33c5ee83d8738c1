using UnityEngine;

/// <summary>
/// Holds the address shown on one invite row so its delete button can find it.
/// </summary>
public class EmailId : MonoBehaviour
{
    public string emailId;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
