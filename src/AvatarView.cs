/*
 * Shows the avatar list from the server and sends the chosen avatar as the user's new profile
 * picture. Start subscribes to ServerManager's static avatar-list event and then requests the
 * list. The handler rebuilds one item per entry and marks the user's current picture. clickImage
 * moves the selection and save posts it. An item's selection marker is always its first child.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using UnityEngine.EventSystems;
public class AvatarView : MonoBehaviour
{
	public GameObject itemPrefab;
	public GameObject container;
	AvatarItem selectedAvatar;
	void Start()
	{
		// Subscribing before sending the request means a fast reply is not missed.
		ServerManager.AvatarListEventer += AvatarListEventer;
		ServerManager.Instance.avatarListRequest();
	}

	void OnDestroy()
	{
		// The event is static, so without this it would keep calling into a destroyed view.
		ServerManager.AvatarListEventer -= AvatarListEventer;
	}

	// Update is called once per frame
	void Update()
	{

	}


	void AvatarListEventer(ISFSObject sfsObject)
	{
		Debug.Log("AvatarListEventer:" + sfsObject.GetDump());
		avatarListUpdate(sfsObject.GetSFSArray("AVATAR_LIST"));
	}
	public void avatarListUpdate(ISFSArray arr)
	{
		// Existing items are removed first, so a repeated response does not duplicate the list.
		GameUtil.Clear(container.transform);
		for (int i = 0; i < arr.Count; i++)
		{
			GameObject itemObj = Instantiate(itemPrefab, container.transform.position, container.transform.rotation);
			itemObj.transform.SetParent(container.transform);
			itemObj.SetActive(true);
			itemObj.transform.localScale = container.transform.localScale;
			AvatarItem avatar = itemObj.GetComponent<AvatarItem>();
			ISFSObject arrObj = arr.GetSFSObject(i);
			avatar.url = arrObj.GetUtfString("AVATAR_FULL_URL");
			// Setting name on the component renames the item's GameObject. save later sends this
			// short AVATAR_URL, while url holds the full address used for loading and matching.
			avatar.name = arrObj.GetUtfString("AVATAR_URL");
			Debug.Log("Main=" + DashboardController.getUserStatic().profilePic);
			// An item starts out selected only if its full URL equals the user's current picture.
			if (avatar.url == DashboardController.getUserStatic().profilePic)
			{
				selectedAvatar = avatar;
				selectedAvatar.transform.GetChild(0).gameObject.SetActive(true);
			}
			DashboardView.loadImage(avatar.url, itemObj.GetComponent<Image>(), null);
			Debug.Log("ai.url=" + avatar.url);
		}
	}


	public void clickImage()
	{
		if (selectedAvatar != null)
		{
			selectedAvatar.transform.GetChild(0).gameObject.SetActive(false);
		}
		// The clicked item is read from the EventSystem's current selection, so this must be wired
		// to an avatar item's button.
		selectedAvatar = EventSystem.current.currentSelectedGameObject.GetComponent<AvatarItem>();
		selectedAvatar.transform.GetChild(0).gameObject.SetActive(true);
	}


	public void save()
	{
		// The view hides even when nothing was chosen, and then no request is sent.
		gameObject.SetActive(false);
		if (selectedAvatar == null)
		{
			return;
		}
		ISFSObject sfso = new SFSObject();
		sfso.PutUtfString("IMAGE_URL", selectedAvatar.name);
		sfso.PutUtfString("USER_FULL_NAME", DashboardController.getUserStatic().fullName);
		ServerManager.Instance.userProfileUpdate(sfso);
	}
}
