using UnityEngine;

/// <summary>
/// Holds an avatar's url and name for a dashboard item.
/// </summary>
public class AvatarItem : MonoBehaviour
{
	public string url;
	public string name;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
