using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class SGradient : BaseMeshEffect
{
    [SerializeField]
    Color32 topColor = Color.white;

    [SerializeField]
    Color32 bottomColor = Color.black;

    /// <summary>
    /// Needed in order for the gradient to be applied to UI Components
    /// </summary>
    /// <param name="vh"></param>
    public override void ModifyMesh(VertexHelper vh)
    {
        // An inactive effect leaves the mesh as it is.
        if (!IsActive())
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        ModifyVertices(vertexList);
        vh.Clear();
        // The stream from GetUIVertexStream is a triangle list, so it must be re-added as
        // triangles.
        vh.AddUIVertexTriangleStream(vertexList);
    }

    /// <summary>
    /// Needed in order for the gradient to be applied to UI Components
    /// </summary>
    /// <param name="vertexList"></param>
    public void ModifyVertices(List<UIVertex> vertexList)
    {
        // An empty list, e.g. an empty text's mesh, is left as it is. With bottom 0 and top 100, a
        // vertex at y 25 is 25% of the way from bottomColor to topColor.
        int count = vertexList.Count;
        if (count == 0)
        {
            return;
        }

        var bottomY = vertexList[0].position.y;
        var topY = vertexList[0].position.y;

        for (var i = 1; i < count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        var uiElementHeight = topY - bottomY;

        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];
            uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            vertexList[i] = uiVertex;
        }
    }
}
