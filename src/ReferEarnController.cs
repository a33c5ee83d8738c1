/*
 * Collects up to 25 invite addresses, sends them to the server as one comma-joined string and
 * reacts to the reply.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
public class ReferEarnController : MonoBehaviour
{
	private ArrayList emailids = new ArrayList();

	public int addEmail(string emailid)
	{
		// At 25 the address is dropped and the count is returned unchanged. Duplicates are not
		// checked.
		if (emailids.Count == 25)
		{
			return emailids.Count;
		}
		emailids.Add(emailid);
		foreach (string email in emailids)
		{
			Debug.Log(email);
		}
		return emailids.Count;
	}

	public void clearEmails()
	{
		emailids.Clear();
	}

	public int deleteEmails(string email)
	{
		emailids.Remove(email);
		return emailids.Count;
	}

	public void sendInvite()
	{
		if (emailids.Count == 0)
		{
			return;
		}
		ISFSObject param = new SFSObject();
		param.PutUtfString("EMAIL", string.Join(",", (string[])emailids.ToArray(typeof(string))));
		// The handler is added on each send and removes itself on the first reply.
		ServerManager.OnGetInviteHistoryEvent += inviteEvent;
		ServerManager.Instance.getInviteRequest(param);
	}

	private void inviteEvent(ISFSObject param)
	{
		ServerManager.OnGetInviteHistoryEvent -= inviteEvent;
		// The list is cleared only on OPCODE "200"; the server message is shown either way.
		if (param.GetUtfString("OPCODE") == "200")
		{
			GetComponent<ReferEarnView>().clearEmails();
		}
		DashboardView.Instance.openSimpleMessageDialog(param.GetUtfString("RESULT_MESSAGE"), true, false);
	}
}
