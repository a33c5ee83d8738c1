/*
 * Holds references to a profile view, a selected image and a grid container for choosing an
 * avatar; its lifecycle, grid update and done methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

public class AvatarPikerView : MonoBehaviour
{
    public ProfileView profileView;
    public Image selectedImage;
    public GridLayoutGroup container;
    
    // Use this for initialization
	void Start ()
    {
	}

    void Update()
    {
    }

    public void updateGrid()
    {
    }
    public void done() {
    }

}
