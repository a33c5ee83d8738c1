/*
 * Builds, at runtime, a vertical scrolling list on the object's own RectTransform and fills it
 * from an adapter. Start creates a Viewport with a Mask, a Content child sized by a
 * ContentSizeFitter and stacked by a VerticalLayoutGroup, and a vertical Scrollbar on the right,
 * then wires all three into an added ScrollRect. setAdapter and notifyDataSetChanged start the
 * drawList coroutine, which waits for Content to exist, clears it and parents one GameObject per
 * adapter position under it. Rows come only from ListAdapter.getGameObject, which subclasses
 * implement over the adapter's ArrayList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ListView : MonoBehaviour
{
    private ListAdapter listAdapter;
    /// <summary>
    /// First adapter position drawn; nothing in the shown code assigns it, so it stays 0.
    /// </summary>
    private int startPosition;
    /// <summary>
    /// Inclusive upper bound on drawn positions, set to the item count by setAdapter; the loop also
    /// stops at count - 1, so with 3 items positions 0, 1 and 2 are drawn.
    /// </summary>
    private int endPosition;

    /// <summary>
    /// Bare template that each child below is cloned from; it is destroyed once the hierarchy is
    /// built.
    /// </summary>
    private GameObject emptyTemp;
    private GameObject viewPort;
    private GameObject content;
    private GameObject scrollBarVertical;
    private GameObject slidingArea;
    private GameObject handle;

	// Use this for initialization
	void Start ()
    {
        // The list's own size is read here and later copied into the viewport's sizeDelta.
        RectTransform selfTransform = this.gameObject.GetComponent<RectTransform>();
        float width = selfTransform.rect.width;
        float height = selfTransform.rect.height;

        ScrollRect scrollRect = this.gameObject.AddComponent<ScrollRect>();
        emptyTemp = new GameObject();
        
        //ViewPort
        viewPort = Instantiate(emptyTemp, this.gameObject.transform.position, this.gameObject.transform.rotation);
        viewPort.transform.SetParent(this.gameObject.transform);
        viewPort.AddComponent<Mask>();
        // Mask needs a Graphic on the same object to define the clipped area, which the Image
        // supplies; the Image also brings the RectTransform read a few lines later.
        viewPort.AddComponent<Image>();
        viewPort.name = "Viewport";
        viewPort.SetActive(true);
        RectTransform viewPortRectTransform = viewPort.GetComponent<RectTransform>();
        viewPortRectTransform.sizeDelta = new Vector2(width, height);
        // The object's x and y scale are carried into the viewport; z stays 1.
        viewPort.transform.localScale = new Vector3(this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.y, 1f);


        //content
        content = Instantiate(emptyTemp, this.gameObject.transform.position, this.gameObject.transform.rotation);
        content.transform.SetParent(viewPort.transform);
        content.AddComponent<ContentSizeFitter>();
        content.AddComponent<VerticalLayoutGroup>();
        content.name = "Content";
        content.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        content.transform.localScale = new Vector3(1, 1, 1);
        RectTransform contentRectTransform = content.GetComponent<RectTransform>();
        // Pivot at top-left, with anchors spanning the top edge and zero offsets, keeps Content as
        // wide as the viewport and pinned to its top. The ContentSizeFitter then sets its height
        // from the rows, so it grows downward.
        contentRectTransform.pivot = new Vector2(0, 1);
        contentRectTransform.anchorMin = new Vector2(0, 1);
        contentRectTransform.anchorMax = new Vector2(1, 1);
        contentRectTransform.offsetMin = new Vector2(0, 0);
        contentRectTransform.offsetMax = new Vector2(0, 0);

        scrollBarVertical = Instantiate(emptyTemp, this.gameObject.transform.position, this.gameObject.transform.rotation);
        scrollBarVertical.transform.SetParent(this.gameObject.transform);
        scrollBarVertical.AddComponent<Image>();
        scrollBarVertical.AddComponent<Scrollbar>();
        scrollBarVertical.name = "Scrollbar Vertical";
        scrollBarVertical.transform.localScale = new Vector3(1, 1, 1);
        RectTransform scrollBarVerticalRectTransform = scrollBarVertical.GetComponent<RectTransform>();
        // Anchored from bottom-right to top-right with a top-right pivot, the bar runs the full
        // height along the right edge; sizeDelta then gives it a width of 11.
        scrollBarVerticalRectTransform.pivot = new Vector2(1, 1);
        scrollBarVerticalRectTransform.anchorMin = new Vector2(1, 0);
        scrollBarVerticalRectTransform.anchorMax = new Vector2(1, 1);
        scrollBarVerticalRectTransform.offsetMin = new Vector2(0, 0);
        scrollBarVerticalRectTransform.offsetMax = new Vector2(0, 0);
        scrollBarVerticalRectTransform.sizeDelta = new Vector2(11, 0);       

        //ScrollBar Handle
        slidingArea = Instantiate(emptyTemp, scrollBarVertical.transform.position, scrollBarVertical.transform.rotation);
        slidingArea.AddComponent<RectTransform>();
        slidingArea.transform.SetParent(scrollBarVertical.transform);
        slidingArea.name = "Sliding Area";
        slidingArea.transform.localScale = new Vector3(1, 1, 1);
        RectTransform slidingAreaRectTransform = slidingArea.GetComponent<RectTransform>();
        slidingAreaRectTransform.pivot = new Vector2(0.5f, 0.5f);
        slidingAreaRectTransform.anchorMin = new Vector2(0, 0);
        slidingAreaRectTransform.anchorMax = new Vector2(1, 1);
        // The sliding area is inset by 10 on every side and the handle below is outset by 10, so
        // the handle's edges line up with the scrollbar's.
        slidingAreaRectTransform.offsetMin = new Vector2(10, 10);
        slidingAreaRectTransform.offsetMax = new Vector2(-10, -10);

        handle = Instantiate(emptyTemp, slidingArea.transform.position, slidingArea.transform.rotation);
        handle.transform.SetParent(slidingArea.transform);
        handle.AddComponent<Image>();
        handle.name = "Handle";
        handle.transform.localScale = new Vector3(1, 1, 1);
        RectTransform handleRectTranform = handle.GetComponent<RectTransform>();
        handleRectTranform.pivot = new Vector2(0.5f, 0.5f);
        handleRectTranform.anchorMin = new Vector2(0, 0);
        handleRectTranform.anchorMax = new Vector2(1, 1);
        handleRectTranform.offsetMin = new Vector2(-10, -10);
        handleRectTranform.offsetMax = new Vector2(10, 10);

        scrollRect.content = contentRectTransform;
        scrollRect.viewport = viewPortRectTransform;
        scrollRect.verticalScrollbar = scrollBarVertical.GetComponent<Scrollbar>();

        // Only the template is destroyed; the clones keep living under this object.
        Destroy(emptyTemp);


    }


    void Update() {
    }

    /// <summary>
    /// Stores the adapter, records its count at this moment as the end bound, and redraws.
    /// </summary>
    public void setAdapter(ListAdapter listAdapter)
    {
        this.listAdapter = listAdapter;
        endPosition = listAdapter.getItemCount();
        this.notifyDataSetChanged();
    }

    public ListAdapter getAdapter()
    {
        return listAdapter;
    }

    /// <summary>
    /// Each call removes the earlier rows and adds every item again.
    /// </summary>
    public void notifyDataSetChanged()
    {
        // Runs as a coroutine so that a call made before Start has built Content can wait for it.
        StartCoroutine(drawList());
    }

    IEnumerator drawList()
    {
        Debug.Log("Now outer first content=" + content);

        // Polls once a second; if setAdapter is called before this object's Start runs, the first
        // redraw waits here.
        while (content == null)
        {
            Debug.Log("Now content=" + content);
            yield return new WaitForSeconds(1f);
        }

        Debug.Log("Now outer content=" + content);
        // Destroy is deferred until the end of the frame, so removing children while iterating the
        // transform does not disturb the loop; the old rows still exist during this frame.
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = startPosition; i < listAdapter.getItemCount() && i <= endPosition; i++)
        {
            // The adapter always receives null as its first argument, so each call has to supply a
            // row on its own.
            GameObject item = listAdapter.getGameObject(null, i);

            if (item == null)
            {
                // Throwing ends the coroutine; rows already parented stay, and later positions are
                // not drawn.
                throw new System.NullReferenceException("List Item GameObject is Null");
            }
            Debug.Log("Now GameObject=" + item + "   content=" + content);


            // Parenting under Content hands placement to the VerticalLayoutGroup. Scale is reset
            // because SetParent keeps the world scale, which changes the local scale.
            item.transform.SetParent(content.transform);
            item.transform.localScale = new Vector3(1, 1, 1);
        }

        yield return new WaitForSeconds(0f);
    }


    /// <summary>
    /// Base class that subclasses extend to turn each list entry into a row GameObject; it keeps a
    /// reference to the list it is given.
    /// </summary>
    public abstract class ListAdapter
    {
        private GameObject itemGameObject;
        private System.Collections.ArrayList itemList;
        
        public ListAdapter(GameObject itemGameObject, System.Collections.ArrayList list)
        {
            this.itemGameObject = itemGameObject;
            itemList = list;
            
        }

        public object getItemAtPosition(int position)
        {
            // ArrayList indexing throws ArgumentOutOfRangeException for a position outside 0 to
            // Count - 1.
            return itemList[position];
        }

        public int getItemCount()
        {
            return itemList.Count;
        }

        public abstract GameObject getGameObject(GameObject go, int position);
        
        
    }
}
